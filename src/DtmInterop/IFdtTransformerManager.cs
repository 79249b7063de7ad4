using System;
using System.Collections.Generic;
using Fdt.Dtm;
using Fdt.Transformers;

namespace OEMFDTContainer.DtmInterop
{
    /// <summary>
    /// Gives the FDT2 transformers of the bus protocols whose transformer manifests are registered.
    /// </summary>
    public interface IFdtTransformerManager
    {
        /// <summary>
        /// Bus protocols of the registered transformer manifests.
        /// </summary>
        IReadOnlyCollection<BusProtocol> SupportedProtocols { get; }

        /// <summary>
        /// Creates the DTM parameter transformer of a protocol.
        /// </summary>
        /// <param name="protocol">Protocol identifier</param>
        /// <returns>The transformer</returns>
        DtmParameterSchemaTransformer GetDtmParameterSchemaTransformer(Guid protocol);

        /// <summary>
        /// Reads the device type from DTM parameter XML.
        /// </summary>
        /// <param name="parametersXml">XML content of parameter data</param>
        /// <returns>The device type</returns>
        DeviceTypeInfo CreateDeviceTypeInfo(string parametersXml);

        /// <summary>
        /// Creates the channel parameter transformer of a protocol.
        /// </summary>
        /// <param name="protocol">Protocol identifier</param>
        /// <returns>The transformer</returns>
        FdtChannelParameterSchemaTransformer GetFdtChannelParameterSchemaTransformer(Guid protocol);

        /// <summary>
        /// Creates the communication transformer of a protocol.
        /// </summary>
        /// <param name="protocol">Protocol identifier</param>
        /// <returns>The transformer</returns>
        FdtCommunicationSchemaTransformer GetFdtCommunicationSchemaTransformer(Guid protocol);

        /// <summary>
        /// Creates the scan transformer of a protocol.
        /// </summary>
        /// <param name="protocol">Protocol identifier</param>
        /// <returns>The transformer</returns>
        FdtScanSchemaTransformer2 GetFdtScanSchemaTransformer2(Guid protocol);

        /// <summary>
        /// Tells whether a transformer is registered for a protocol.
        /// </summary>
        /// <param name="protocolId">Protocol identifier</param>
        /// <returns>true if a transformer is registered, false otherwise</returns>
        bool IsProtocolSupported(Guid protocolId);

        /// <summary>
        /// Tells whether two protocols are served by the same transformer assembly.
        /// </summary>
        /// <param name="protocol">Protocol identifier</param>
        /// <param name="subprotocol">Other protocol identifier</param>
        /// <returns>true if one assembly serves both, false otherwise</returns>
        bool IsSameTransformer(Guid protocol, Guid subprotocol);
    }
}
