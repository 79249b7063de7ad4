// Stand-in for the FDT Group's FDT2 transformer base types (namespace Fdt.Transformers), which no registry serves.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Fdt.Deployment;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace Fdt.Transformers
{
    /// <summary>
    /// Registers a protocol transformer assembly for one protocol (the content of a *.transformer file).
    /// </summary>
    [DataContract(Namespace = "")]
    public class TransformerManifest
    {
        /// <summary>
        /// The transformer assembly.
        /// </summary>
        [DataMember]
        public AssemblyInfo AssemblyInfo { get; set; }

        /// <summary>
        /// The protocol the assembly transforms.
        /// </summary>
        [DataMember]
        public Guid ProtocolId { get; set; }
    }

    /// <summary>
    /// Names the transformer types of a protocol transformer assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class TransformerTypeAttribute : Attribute
    {
        /// <summary>
        /// Names the four transformer types.
        /// </summary>
        public TransformerTypeAttribute(Type dtmParameterSchemaTransformerType, Type fdtChannelParameterSchemaTransformerType,
            Type fdtCommunicationSchemaTransformerType, Type fdtScanSchemaTransformerType)
        {
            DtmParameterSchemaTransformerType = dtmParameterSchemaTransformerType;
            FdtChannelParameterSchemaTransformerType = fdtChannelParameterSchemaTransformerType;
            FdtCommunicationSchemaTransformerType = fdtCommunicationSchemaTransformerType;
            FdtScanSchemaTransformerType = fdtScanSchemaTransformerType;
        }

        /// <summary>
        /// Type of the DTM parameter transformer.
        /// </summary>
        public Type DtmParameterSchemaTransformerType { get; }

        /// <summary>
        /// Type of the channel parameter transformer.
        /// </summary>
        public Type FdtChannelParameterSchemaTransformerType { get; }

        /// <summary>
        /// Type of the communication transformer.
        /// </summary>
        public Type FdtCommunicationSchemaTransformerType { get; }

        /// <summary>
        /// Type of the scan transformer.
        /// </summary>
        public Type FdtScanSchemaTransformerType { get; }
    }

    /// <summary>
    /// Transforms a protocol's DTM parameter XML to FDT2 data types and back.
    /// </summary>
    public abstract class DtmParameterSchemaTransformer
    {
        /// <summary>
        /// Reads FDT2 data types from DTM parameter XML.
        /// </summary>
        public abstract void CreateDatatypesFromParameterXml(String parametersXml, out DeviceTypeInfo deviceTypeInfo, out bool transformationResult,
            out ModificationInDtm modificationInDtm, out ModificationInDevice? modificationInDevice, ref NetworkDataInfo networkDataInfo,
            ref AddressInfo addressInfo, out List<Guid> activeProtocols);

        /// <summary>
        /// Writes DTM parameter XML from FDT2 data types.
        /// </summary>
        public abstract String CreateParameterXml(DeviceTypeInfo deviceTypeInfo, ModificationInDtm modificationInDtm, ModificationInDevice? modificationInDevice,
            ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo, NetworkDataInfo networkDataInfo, AddressInfo addressInfo,
            String systemGuiLabel, List<Guid> activeProtocols);
    }

    /// <summary>
    /// Transforms a protocol's channel parameter XML.
    /// </summary>
    public abstract class FdtChannelParameterSchemaTransformer
    {
    }

    /// <summary>
    /// Transforms a protocol's communication XML.
    /// </summary>
    public abstract class FdtCommunicationSchemaTransformer
    {
    }

    /// <summary>
    /// Transforms a protocol's scan XML.
    /// </summary>
    public abstract class FdtScanSchemaTransformer2
    {
    }

    /// <summary>
    /// Reads the device type from DTM parameter XML.
    /// </summary>
    public class DtmTypeTransformer
    {
        /// <summary>
        /// Reads the DeviceType element of DTM parameter XML.
        /// </summary>
        /// <param name="parametersXml">XML content of parameter data</param>
        /// <returns>The device type</returns>
        public DeviceTypeInfo CreateDeviceTypeInfo(String parametersXml)
        {
            XElement deviceType;
            try
            {
                deviceType = XDocument.Parse(parametersXml).Root.Element("DeviceType");
            }
            catch (XmlException ex)
            {
                throw new FdtXmlTransformationException(ex.Message, ex);
            }
            if (deviceType == null)
            {
                throw new FdtXmlTransformationException("The parameter XML has no DeviceType element.", null);
            }
            return new DeviceTypeInfo
            {
                Name = (String)deviceType.Attribute("name"),
                Vendor = (String)deviceType.Attribute("vendor"),
                Version = (String)deviceType.Attribute("version")
            };
        }
    }

    /// <summary>
    /// Error raised when an FDT XML cannot be transformed.
    /// </summary>
    public class FdtXmlTransformationException : Exception
    {
        /// <summary>
        /// Creates the exception.
        /// </summary>
        public FdtXmlTransformationException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
