// Stand-in for a vendor's FDT2 protocol transformer assembly (FF H1 and a second protocol), which no registry serves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Transformers;

[assembly: TransformerType(typeof(StandIn.FdtTransformers.DtmParameterTransformer), typeof(StandIn.FdtTransformers.ChannelParameterTransformer),
    typeof(StandIn.FdtTransformers.CommunicationTransformer), typeof(StandIn.FdtTransformers.ScanTransformer))]

namespace StandIn.FdtTransformers
{
    /// <summary>
    /// Reads and writes the DTM parameter XML of this transformer.
    /// </summary>
    public class DtmParameterTransformer : DtmParameterSchemaTransformer
    {
        /// <summary>
        /// Reads FDT2 data types from DTM parameter XML.
        /// </summary>
        public override void CreateDatatypesFromParameterXml(String parametersXml, out DeviceTypeInfo deviceTypeInfo, out bool transformationResult,
            out ModificationInDtm modificationInDtm, out ModificationInDevice? modificationInDevice, ref NetworkDataInfo networkDataInfo,
            ref AddressInfo addressInfo, out List<Guid> activeProtocols)
        {
            deviceTypeInfo = new DtmTypeTransformer().CreateDeviceTypeInfo(parametersXml);
            XElement root = XDocument.Parse(parametersXml).Root;
            XElement modification = root.Element("Modification");
            String inDtm = (String)modification?.Attribute("inDtm");
            String inDevice = (String)modification?.Attribute("inDevice");
            modificationInDtm = inDtm == null ? ModificationInDtm.NotModified : Enum.Parse<ModificationInDtm>(inDtm);
            modificationInDevice = inDevice == null ? null : Enum.Parse<ModificationInDevice>(inDevice);
            activeProtocols = root.Elements("ActiveProtocol").Select(protocol => (Guid)protocol.Attribute("id")).ToList();
            XElement address = root.Element("Address");
            if (address != null)
            {
                addressInfo = new AddressInfo { Address = (String)address.Attribute("value") };
            }
            XElement networkData = root.Element("NetworkData");
            if (networkData != null)
            {
                networkDataInfo = new NetworkDataInfo { NetworkDataItems = ReadItems(networkData) };
            }
            transformationResult = true;
        }

        /// <summary>
        /// Writes DTM parameter XML from FDT2 data types.
        /// </summary>
        public override String CreateParameterXml(DeviceTypeInfo deviceTypeInfo, ModificationInDtm modificationInDtm, ModificationInDevice? modificationInDevice,
            ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo, NetworkDataInfo networkDataInfo, AddressInfo addressInfo,
            String systemGuiLabel, List<Guid> activeProtocols)
        {
            return new XElement("DtmParameter", Attribute("systemGuiLabel", systemGuiLabel ?? "Unknown"),
                deviceTypeInfo == null ? null : new XElement("DeviceType", Attribute("name", deviceTypeInfo.Name),
                    Attribute("vendor", deviceTypeInfo.Vendor), Attribute("version", deviceTypeInfo.Version)),
                new XElement("Modification", Attribute("inDtm", modificationInDtm), Attribute("inDevice", modificationInDevice)),
                activeProtocols?.Select(id => new XElement("ActiveProtocol", Attribute("id", id))),
                addressInfo == null ? null : new XElement("Address", Attribute("value", addressInfo.Address)),
                networkDataInfo == null ? null : new XElement("NetworkData", WriteItems(networkDataInfo.NetworkDataItems))).ToString();
        }

        private static FdtList<NetworkDataItem> ReadItems(XElement parent)
        {
            var items = new FdtList<NetworkDataItem>();
            foreach (XElement element in parent.Elements())
            {
                if (element.Name == "Group")
                {
                    items.Add(new NetworkDataGroup { NetworkDataItems = ReadItems(element) });
                }
                else
                {
                    items.Add(new NetworkData { Id = (String)element.Attribute("id"), Tag = (String)element.Attribute("tag") });
                }
            }
            return items;
        }

        private static IEnumerable<XElement> WriteItems(FdtList<NetworkDataItem> items)
        {
            foreach (NetworkDataItem item in items)
            {
                NetworkData data = item as NetworkData;
                yield return data != null
                    ? new XElement("Data", Attribute("id", data.Id), Attribute("tag", data.Tag))
                    : new XElement("Group", WriteItems(((NetworkDataGroup)item).NetworkDataItems));
            }
        }

        private static XAttribute Attribute(String name, Object value)
        {
            return value == null ? null : new XAttribute(name, value);
        }
    }

    /// <summary>
    /// Channel parameter transformer of this assembly.
    /// </summary>
    public class ChannelParameterTransformer : FdtChannelParameterSchemaTransformer
    {
    }

    /// <summary>
    /// Communication transformer of this assembly.
    /// </summary>
    public class CommunicationTransformer : FdtCommunicationSchemaTransformer
    {
    }

    /// <summary>
    /// Scan transformer of this assembly.
    /// </summary>
    public class ScanTransformer : FdtScanSchemaTransformer2
    {
    }
}
