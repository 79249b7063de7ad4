/*
 * Finds FDT2 transformer manifests on disk once, at construction, and hands out schema
 * transformers for bus protocol ids from them. The constructor runs InitializeTransformer, which
 * reads every *.transformer manifest and merges manifests naming the same assembly into one
 * TransformerAssembly holding several protocol ids. It also records one BusProtocol per manifest.
 * Later lookups go through GetTransformer, which picks the first TransformerAssembly listing the
 * protocol. The Get methods throw when no assembly lists it, while IsProtocolSupported and
 * IsSameTransformer just report false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Collections.ObjectModel;
using Fdt.Dtm;
using Fdt.Transformers;
using OEMFDTContainer.DtmInterop;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Utilities;
using OEMFDTContainer.Runtime.Utilities.Fdt2;
using static InteropUtilitiesResources;

internal sealed class TransformerManager : InteropModuleAspectsProvider, IFdtTransformerManager
{
    private List<TransformerAssembly> _transformers;
    private readonly IReadOnlyCollection<BusProtocol> _busProtocols;

    public TransformerManager(IBaseAspects baseAspects)
        : base(baseAspects)
    {
        // InitializeTransformer also assigns _transformers, so every later lookup depends on this
        // call having finished in the constructor.
        _busProtocols = InitializeTransformer();
    }

    #region IFdtTransformerManager Members

    public IReadOnlyCollection<BusProtocol> SupportedProtocols
    {
        get { return _busProtocols; }
    }

    public DtmParameterSchemaTransformer GetDtmParameterSchemaTransformer(Guid protocol)
    {
        TransformerAssembly transformerAssembly = this.GetTransformer(protocol, true);
        // Each call returns a new transformer instance; the underlying assembly is loaded only on
        // first use.
        return transformerAssembly.CreateDtmParameterSchemaTransformer();
    }

    public DeviceTypeInfo CreateDeviceTypeInfo(string parametersXml)
    {
        // No transformer assembly is involved here. Only FdtXmlTransformationException is wrapped
        // into a RuntimeFrameException; any other exception passes through unchanged.
        DtmTypeTransformer transformer = new DtmTypeTransformer();
        try
        {
            return transformer.CreateDeviceTypeInfo(parametersXml);
        }
        catch (FdtXmlTransformationException fdtX)
        {
            throw new RuntimeFrameException(this, TransformationExceptionOccurred, fdtX);
        }
    }

    public FdtChannelParameterSchemaTransformer GetFdtChannelParameterSchemaTransformer(Guid protocol)
    {
        TransformerAssembly transformerAssembly = this.GetTransformer(protocol, true);
        return transformerAssembly.CreateFdtChannelParameterSchemaTransformer();
    }

    public FdtCommunicationSchemaTransformer GetFdtCommunicationSchemaTransformer(Guid protocol)
    {
        TransformerAssembly transformerAssembly = this.GetTransformer(protocol, true);
        return transformerAssembly.CreateFdtCommunicationSchemaTransformer();
    }

    public FdtScanSchemaTransformer2 GetFdtScanSchemaTransformer2(Guid protocol)
    {
        TransformerAssembly transformerAssembly = this.GetTransformer(protocol, true);
        return transformerAssembly.CreateFdtScanSchemaTransformer2();
    }

    public bool IsProtocolSupported(Guid protocolId)
    {
        return this.GetTransformer(protocolId, false) != null;
    }

    public bool IsSameTransformer(Guid protocol, Guid subprotocol)
    {
        TransformerAssembly transformerAssembly = this.GetTransformer(protocol, false);
        // True only when both ids are served by the same TransformerAssembly. For example, two
        // manifests for one assembly with protocols P1 and P2 make IsSameTransformer(P1, P2) true.
        // An unknown protocol gives false rather than an exception.
        return transformerAssembly != null ? transformerAssembly.GetProtocolIds().Contains(subprotocol) : false;
    }

    #endregion

    /// <summary>
    /// Get all FDT2 transformer manifests from the disk
    /// </summary>
    /// <returns>List of FDT2 transformer manifests</returns>
    private ReadOnlyCollection<TransformerManifest> LoadFdt2TransformerManifests()
    {
        List<TransformerManifest> result = new List<TransformerManifest>();

        var directory = new DirectoryInfo(DeploymentAndRegistryFdt2.TransformerRegistrationPath);
        String msg = String.Format(CultureInfo.InvariantCulture, FDT2_TransformerManager_LookAroundTransformers, directory.FullName);
        LogEvent(LogEventTypeEnum.Info, msg);
        // A missing registration directory is not an error: the search is logged and an empty list
        // is returned, so no protocol is supported.
        if (directory.Exists)
        {
            var fileInfos = directory.GetFiles("*.transformer");
            foreach (FileInfo currentFile in fileInfos)
            {
                msg = String.Format(CultureInfo.InvariantCulture, FDT2_TransformerManager_FoundTransformerManifestFromDisk, currentFile.Name);
                LogEvent(LogEventTypeEnum.Info, msg);
                // A manifest that fails to read or deserialize is logged and skipped, so one bad
                // file does not stop the others from loading.
                try
                {
                    using (StreamReader currentFileReader = new StreamReader(currentFile.FullName))
                    {
                        //read the file content
                        string currentFileContent = currentFileReader.ReadToEnd();

                        // use the serializer to load the object from file
                        var transformerManifest = DataContractHelper.Deserialize<TransformerManifest>(currentFileContent);
                        result.Add(transformerManifest);
                    }
                }
                catch (Exception ex)
                {
                    LogEvent(LogEventTypeEnum.Error, ex.Message);
                    msg = String.Format(CultureInfo.InvariantCulture, FailedToLoadTransformerManifestFromDisk, currentFile.FullName);
                    LogEvent(LogEventTypeEnum.Info, msg, ex);
                }
            }
        }
        return result.AsReadOnly();
    }

    /// <summary>
    /// Initialize the channel's transformer with the FDT2 transformer manifests (if availible)
    /// </summary>
    /// <returns>List of supported bus protocolws</returns>
    private IReadOnlyCollection<BusProtocol> InitializeTransformer()
    {
        _transformers = new List<TransformerAssembly>();
        List<BusProtocol> result = new List<BusProtocol>();
        foreach (var currentTransformerManifest in this.LoadFdt2TransformerManifests())
        {
            //Reference to usable transformer
            TransformerAssembly transformer = _transformers.FirstOrDefault(i => i.GetAssemblyInfo().EqualsTo(currentTransformerManifest.AssemblyInfo));
            if (transformer != null)
            {
                transformer.AddProtocolId(currentTransformerManifest.ProtocolId);
            }
            else
            {
                //transformer did not exist yet, create it.
                _transformers.Add(new TransformerAssembly(this, currentTransformerManifest));
            }

            // One entry is added per manifest, whether or not its assembly was already known.
            result.Add(new BusProtocol(currentTransformerManifest.ProtocolId, null));
        }

        return result.AsReadOnly();
    }

    /// <summary>
    /// Get an instance of TransformerAssembly which supports desired protocol
    /// </summary>
    /// <param name="protocol">Protocol Id of desired transformer</param>
    /// <param name="throwIfNotExists">Specifies, wheater an exception must be thrown if transformer is not found</param>
    /// <returns>An instance of TransformerAssembly if transformer is found, otherwise <value>Null</value>.</returns>
    private TransformerAssembly GetTransformer(Guid protocol, bool throwIfNotExists)
    {
        // Only the first TransformerAssembly whose ids contain the protocol is returned, in the
        // order the manifests were read.
        TransformerAssembly transformerAssembly = _transformers.FirstOrDefault(k => k.GetProtocolIds().Contains(protocol));
        // With throwIfNotExists false, the caller gets null and must check for it.
        if (transformerAssembly == null && throwIfNotExists)
        {
            String msg = String.Format(CultureInfo.InvariantCulture, TransformerIsNotFound, protocol);
            throw new FdtInteropException(this, msg);
        }
        return transformerAssembly;
    }
}
