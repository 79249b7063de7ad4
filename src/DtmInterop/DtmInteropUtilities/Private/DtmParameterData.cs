using System;
using System.Diagnostics;
using System.Collections.Generic;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Transformers;
using Fdt.Dtm.Channels;

namespace OEMFDTContainer.DtmInterop.Utilities
{
    /// <summary>
    /// Container for DTM parameter data.
    /// </summary>
    public class DtmParameterData
    {
        private bool _transformationResult;
        private DeviceTypeInfo _deviceTypeInfo;
        private ModificationInDtm _modificationInDtm;
        private ModificationInDevice? _modificationInDevice;
        private ProcessDataInfo _processDataInfo;
        private CommunicationChannelInfo _channelInfo;
        private NetworkDataInfo _networkDataInfo;
        private AddressInfo _addressInfo;
        private List<Guid> _activeProtocols;

        /// <summary>
        /// Used only by CreateFromXml, where the transformer fills the fields through out and ref
        /// arguments.
        /// </summary>
        private DtmParameterData()
        {
        }

        /// <summary>
        /// Creates parameter data with the given active protocols.
        /// </summary>
        /// <param name="activeProtocols"></param>
        public DtmParameterData(IEnumerable<Guid> activeProtocols)
        {
            // Copies the sequence, so later changes to the caller's collection do not reach this
            // instance; a null sequence throws ArgumentNullException.
            this._activeProtocols = new List<Guid>(activeProtocols);
        }

        /// <summary>
        /// DTM type info.
        /// </summary>
        public DeviceTypeInfo DeviceTypeInfo
        {
            get { return _deviceTypeInfo; }
            set { _deviceTypeInfo = value; }
        }

        /// <summary>
        /// Active modification state.
        /// </summary>
        public ModificationInDtm ModificationInDtm
        {
            get { return _modificationInDtm; }
            set { _modificationInDtm = value; }
        }

        /// <summary>
        /// Disked modification state.
        /// </summary>
        public ModificationInDevice? ModificationInDevice
        {
            get { return _modificationInDevice; }
            set { _modificationInDevice = value; }
        }

        /// <summary>
        /// Cyclic DTM Process Data.
        /// </summary>
        public ProcessDataInfo ProcessDataInfo
        {
            get { return _processDataInfo; }
            set { _processDataInfo = value; }
        }

        /// <summary>
        /// FDT Communication channels and their assignment.
        /// </summary>
        public CommunicationChannelInfo ChannelInfo
        {
            get { return _channelInfo; }
            set { _channelInfo = value; }
        }

        /// <summary>
        /// DTM network parameters.
        /// </summary>
        public NetworkDataInfo NetworkDataInfo
        {
            get { return _networkDataInfo; }
            set { _networkDataInfo = value; }
        }

        /// <summary>
        /// Communication address data.
        /// </summary>
        public AddressInfo AddressInfo
        {
            get { return _addressInfo; }
            set { _addressInfo = value; }
        }

        /// <summary>
        /// Active network identifiers.
        /// </summary>
        public List<Guid> ActiveProtocols
        {
            // Returns the live list, not a copy, so changes made by callers show up in the XML
            // that CreateXml writes.
            get { return _activeProtocols; }
        }

        /// <summary>
        /// Create parameters from a source XML file, using the specified transformer instance
        /// </summary>
        /// <param name="transformer">FDT2 Transformer assemblies and their collection of protocol identities</param>
        /// <param name="parametersXml">XML Content of parameter data</param>
        /// <returns>An instance of DtmParameterData</returns>
        public static DtmParameterData CreateFromXml(DtmParameterSchemaTransformer transformer, string parametersXml)  
        {
            DtmParameterData parameterData = new DtmParameterData();
            // The network and address fields go in by ref with the defaults of a fresh instance.
            // ProcessDataInfo and ChannelInfo are not filled here and keep their defaults until a
            // caller sets them. The out argument replaces the active protocol list.
            transformer.CreateDatatypesFromParameterXml(parametersXml, out parameterData._deviceTypeInfo, out parameterData._transformationResult, out parameterData._modificationInDtm,
                out parameterData._modificationInDevice, ref parameterData._networkDataInfo, ref parameterData._addressInfo, out parameterData._activeProtocols);
                    
            return parameterData;
        }

        /// <summary>
        /// Parameter data XML will be defined by supplied transformer instance, from the current instance of DtmParameterData
        /// </summary>
        /// <param name="transformer">FDT2 Transformer assemblies and their collection of protocol identities</param>
        /// <param name="systemGuiLabel">Protocol name would be included <c>Unknown</c></param>
        /// <returns>An XML content represents the DtmParameterData</returns>
        public string CreateXml(DtmParameterSchemaTransformer transformer, String systemGuiLabel)
        {
            // Takes the values from the public properties, so values set through them after
            // creation are written out.
            return transformer.CreateParameterXml(DeviceTypeInfo, ModificationInDtm, ModificationInDevice, ProcessDataInfo, ChannelInfo, NetworkDataInfo, AddressInfo, systemGuiLabel, ActiveProtocols);
        }

    }
}
