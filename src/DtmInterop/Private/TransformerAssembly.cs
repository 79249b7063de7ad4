/*
 * Wraps one transformer assembly described by a manifest, together with every protocol id routed
 * to it, and creates schema transformer instances from it on demand. Nothing is loaded at
 * construction. Each Create method first calls Load, which loads the assembly once, either from a
 * file path or by strong name, and reads its TransformerTypeAttribute. That attribute names the
 * concrete type for each transformer kind, and the Create method instantiates it through
 * Activator. Failures along this path are rethrown as FdtInteropException with a formatted message
 * and, where one exists, the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization; 
using System.IO;
using System.Linq;
using System.Reflection;

using Fdt.Deployment;
using Fdt.Transformers;

using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;
using static InteropUtilitiesResources;

internal sealed class TransformerAssembly : InteropModuleAspectsProvider
{
    private Assembly _assembly;
    private TransformerTypeAttribute _transformerTypeAttribute;
    private readonly List<Guid> _protocols;
    private readonly AssemblyInfo _assemblyInfo;
     
    public TransformerAssembly(IBaseAspects baseAspects, TransformerManifest transformerManifest)
        : base(baseAspects)
    {
        _assemblyInfo = transformerManifest.AssemblyInfo;
        // The list starts with the manifest's protocol id. TransformerManager adds more through
        // AddProtocolId when further manifests name the same assembly.
        _protocols = new List<Guid> { transformerManifest.ProtocolId };
    }

    public AssemblyInfo GetAssemblyInfo()
    {
        return _assemblyInfo;
    }

    public IEnumerable<Guid> GetProtocolIds()
    {
        return _protocols;
    }

    public void AddProtocolId(Guid protocolId)
    {
        _protocols.Add(protocolId);
    }

    private void Load()
    {
        // Both fields must be set for loading to be skipped. If reading the attribute failed
        // earlier, _assembly is already set, but the assembly is loaded again on the next call.
        if (_assembly != null && _transformerTypeAttribute != null)
        {
            //content has already been loaded
            return;
        }

        string assemblyPath;
        // Only an absolute file URI is treated as a path to load from. A null, relative or
        // non-file Path falls back to loading by strong name.
        if (this.GetAssemblyInfo().Path != null && this.GetAssemblyInfo().Path.IsAbsoluteUri && this.GetAssemblyInfo().Path.IsFile)
        {
            //load assembly from file
            assemblyPath = GetAssemblyFilename(this.GetAssemblyInfo());
            try
            {
                _assembly = Assembly.LoadFrom(assemblyPath);
            }
            catch (Exception ex)
            {
                String msg = String.Format(CultureInfo.InvariantCulture, FailedToLoadFdt2Assembly, assemblyPath);
                throw new FdtInteropException(this, msg, ex);
            }
        }
        else
        {
            //Load from GAC
            assemblyPath = String.Format(CultureInfo.InvariantCulture, "{0}, Version={1}, Culture=neutral, PublicKeyToken={2}",
                this.GetAssemblyInfo().Name, this.GetAssemblyInfo().Version.ToString(4), this.GetAssemblyInfo().PublicKeyToken);
            // The display name is built from Name, the four-part Version and PublicKeyToken with
            // neutral culture, and the same string appears in the error message.
            try
            {
                _assembly = Assembly.Load(assemblyPath);
            }
            catch (Exception ex)
            {
                String msg = String.Format(CultureInfo.InvariantCulture, FailedToLoadAssemblyWtihFullyQualifiedName, assemblyPath);
                throw new FdtInteropException(this, msg, ex);
            }
        }

        //get transformer type type attribute
        try
        {
            // Only the first TransformerTypeAttribute is used; an assembly without one is rejected
            // below.
            _transformerTypeAttribute = _assembly.GetCustomAttributes(typeof(TransformerTypeAttribute), false).FirstOrDefault() as TransformerTypeAttribute;
        }
        catch (Exception ex)
        {
            String msg = String.Format(CultureInfo.InvariantCulture, FailedToGetCustomAttributeOfTransformerTypeFromAssembly, assemblyPath);
            throw new FdtInteropException(this, msg, ex);
        }

        if (_transformerTypeAttribute == null)
        {
            String msg = String.Format(CultureInfo.InvariantCulture, FailedToGetCustomAttributeOfTransformerTypeFromAssemblyBecauseItWasNull, assemblyPath);
            throw new FdtInteropException(this, msg);
        }
    }

    public DtmParameterSchemaTransformer CreateDtmParameterSchemaTransformer()
    {
        this.Load();

        //create an instance of the class
        try
        {
            // A null type in the attribute, or a type not derived from
            // DtmParameterSchemaTransformer, makes this throw inside the try. The catch then
            // reports the type name, or the word null, together with the assembly's CodeBase. Each
            // call returns a new instance.
            return (DtmParameterSchemaTransformer)Activator.CreateInstance(_transformerTypeAttribute.DtmParameterSchemaTransformerType);
        }
        catch (Exception ex)
        {
            string transformerName = _transformerTypeAttribute.DtmParameterSchemaTransformerType != null ? _transformerTypeAttribute.DtmParameterSchemaTransformerType.FullName : "null";
            string msg = String.Format(CultureInfo.InvariantCulture, FailedToCreateDtmParameterTransformerFromDllPath, _assembly.CodeBase, transformerName);
            throw new FdtInteropException(this, msg, ex);
        }
    }

    public FdtChannelParameterSchemaTransformer CreateFdtChannelParameterSchemaTransformer()
    {
        this.Load();

        //create an instance of the class
        try
        {
            // Follows the same pattern as above, for the channel parameter transformer type.
            return (FdtChannelParameterSchemaTransformer)Activator.CreateInstance(_transformerTypeAttribute.FdtChannelParameterSchemaTransformerType);
        }
        catch (Exception ex)
        {
            string transformerName = _transformerTypeAttribute.FdtChannelParameterSchemaTransformerType != null ? _transformerTypeAttribute.FdtChannelParameterSchemaTransformerType.FullName : "null";
            string msg = String.Format(CultureInfo.InvariantCulture, FailedToCreateChannelParameterTransformerFromDllPath, _assembly.CodeBase, transformerName);
            throw new FdtInteropException(this, msg, ex);
        }
    }

    public FdtCommunicationSchemaTransformer CreateFdtCommunicationSchemaTransformer()
    {
        this.Load();

        //create an instance of the class
        try
        {
            // Follows the same pattern, for the communication transformer type.
            return (FdtCommunicationSchemaTransformer)Activator.CreateInstance(_transformerTypeAttribute.FdtCommunicationSchemaTransformerType);
        }
        catch (Exception ex)
        {
            string transformerName = _transformerTypeAttribute.FdtCommunicationSchemaTransformerType != null ? _transformerTypeAttribute.FdtCommunicationSchemaTransformerType.FullName : "null";
            string msg = String.Format(CultureInfo.InvariantCulture, FailedToCreateCommunicationTransformerFromDllPath, _assembly.CodeBase, transformerName);
            throw new FdtInteropException(this, msg, ex);
        }
    }

    public FdtScanSchemaTransformer2 CreateFdtScanSchemaTransformer2()
    {
        this.Load();

        //create an instance of the class
        try
        {
            // The scan transformer type from the attribute is cast to FdtScanSchemaTransformer2;
            // failures are reported the same way as in the other Create methods.
            return (FdtScanSchemaTransformer2)Activator.CreateInstance(_transformerTypeAttribute.FdtScanSchemaTransformerType);
        }
        catch (Exception ex)
        {
            string transformerName = _transformerTypeAttribute.FdtScanSchemaTransformerType != null ? _transformerTypeAttribute.FdtScanSchemaTransformerType.FullName : "null";
            string msg = String.Format(CultureInfo.InvariantCulture, FailedToCreateScanTransformerFromDllPath, _assembly.CodeBase, transformerName);
            throw new FdtInteropException(this, msg, ex);
        }
    }

    /// <summary>
    /// Return FDT transformer's physical path (&amp; dll file name)
    /// </summary>
    /// <param name="assemblyInfo">Transformer assembly info</param>
    /// <returns>Physical path for the dll</returns>
    private string GetAssemblyFilename(AssemblyInfo assemblyInfo)
    {
        // For example, a LocalPath of C:\T and a Name of Foo.Transformer give
        // C:\T\Foo.Transformer. Its extension is not .dll, so C:\T\Foo.Transformer.dll is used. A
        // Name ending in .DLL is kept as it is, because the comparison ignores case.
        string physicalPath = assemblyInfo.Path.LocalPath;
        string dllFilename = assemblyInfo.Name;

        string assemblyPath = Path.Combine(physicalPath, dllFilename);
        if (String.Compare(Path.GetExtension(assemblyPath), ".dll", true, CultureInfo.InvariantCulture) != 0)
        {
            assemblyPath += ".dll";
        }

        // This exception is raised outside Load's try block, so it reaches the caller as is,
        // without the FailedToLoadFdt2Assembly wrapping.
        if (!File.Exists(assemblyPath))
        {
            string msg = String.Format(CultureInfo.InvariantCulture, AssemblyIsNotFound, assemblyPath);
            throw new FdtInteropException(this, msg);
        }

        return assemblyPath;
    }

}
