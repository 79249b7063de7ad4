/*
 * Builds the runtime's base aspects, lets the interop utilities register into its IoC container,
 * then resolves the transformer manager and prints its protocols. It reads the single XML file
 * argument, builds device type info from it, then parses it into parameter data with the FF H1
 * schema transformer and writes it back as XML. Registration must come before Resolve, because
 * Resolve reads the dictionary directly and throws KeyNotFoundException for an unregistered type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using Fdt.Transformers;
using OEMFDTContainer.DtmInterop.Utilities;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmInterop.Example
{
    /// <summary>
    /// Does the container's part: creates the runtime's aspects, registers the module and uses it on a parameter file.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Entry point.
        /// </summary>
        /// <param name="args">The parameter XML file</param>
        /// <returns>0 on success, 1 when the file cannot be read or transformed, 2 without a file</returns>
        public static int Main(String[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <parameters.xml>");
                return 2;
            }

            // Lets the Trace messages from InteropModuleAspectsProvider.LogEvent appear on the
            // console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            var baseAspects = new BaseAspects();
            DtmInteropUtilitiesFactory.RegisterTypeInModule(baseAspects);
            // This runs outside the try, so a failed resolve ends the program with an exception
            // rather than exit code 1.
            IFdtTransformerManager manager = baseAspects.IocContainer.Resolve<IFdtTransformerManager>();
            Console.WriteLine("Supported protocols: {0}", String.Join(", ", manager.SupportedProtocols.Select(protocol => protocol.Id)));
            Console.WriteLine("FF H1 supported: {0}", manager.IsProtocolSupported(FFOperations.FFH1ProtocolId));

            // Any failure in reading, parsing or transforming is printed to stderr and gives exit
            // code 1.
            try
            {
                String xml = File.ReadAllText(args[0]);
                DeviceTypeInfo deviceType = manager.CreateDeviceTypeInfo(xml);
                Console.WriteLine("Device type: {0} {1} {2}", deviceType.Vendor, deviceType.Name, deviceType.Version);

                DtmParameterSchemaTransformer transformer = manager.GetDtmParameterSchemaTransformer(FFOperations.FFH1ProtocolId);
                DtmParameterData data = DtmParameterData.CreateFromXml(transformer, xml);
                Console.WriteLine("Parameter data device type: {0} {1} {2}", data.DeviceTypeInfo.Vendor, data.DeviceTypeInfo.Name, data.DeviceTypeInfo.Version);
                Console.WriteLine("Modification in DTM: {0}, in device: {1}", data.ModificationInDtm, data.ModificationInDevice?.ToString() ?? "none");
                Console.WriteLine("Active protocols: {0}", String.Join(", ", data.ActiveProtocols));
                // A null NetworkDataInfo becomes an empty list, so this line then prints no tags.
                Console.WriteLine("Network data tags: {0}", String.Join(", ", Tags(data.NetworkDataInfo?.NetworkDataItems ?? new Fdt.FdtList<NetworkDataItem>())));
                Console.WriteLine(data.CreateXml(transformer, "FF H1"));
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Flattens depth-first: groups [A, group[B], C] yield "A, B, C".
        /// </summary>
        private static IEnumerable<String> Tags(IEnumerable<NetworkDataItem> items)
        {
            // Any item that is not a group is cast to NetworkData, so another item type throws
            // InvalidCastException, which the catch turns into exit code 1.
            return items.SelectMany(item => item is NetworkDataGroup group ? Tags(group.NetworkDataItems) : new[] { ((NetworkData)item).Tag });
        }
    }
}
