/*
 * Tests how transformers are registered from manifest files read at a static registration path.
 * Each test writes manifests into its own temporary folder, points the path there, and then
 * resolves the manager from a freshly registered container. The tests check the reported
 * protocols, the grouping by assembly, loading from a manifest Path, the failure cases and device
 * type parsing. Dispose restores the path and removes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Fdt.Dtm;
using OEMFDTContainer.DtmInterop;
using OEMFDTContainer.DtmInterop.Utilities;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Utilities.Fdt2;
using StandIn.FdtTransformers;
using Xunit;

// The registration path is a static setting: tests that change it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OEMFDTContainer.DtmInteropUtilities.Tests
{
    public sealed class TransformerManagerTests : IDisposable
    {
        /// <summary>
        /// A second protocol Id that the manifests pair with the FFH1 one.
        /// </summary>
        internal static readonly Guid OtherProtocolId = new Guid("7c1a9e52-4b0d-4f3e-8a61-2d5c9b7e0f34");
        /// <summary>
        /// Read when the instance is built, before a test changes the static path, so Dispose can
        /// put it back.
        /// </summary>
        private readonly String _defaultPath = DeploymentAndRegistryFdt2.TransformerRegistrationPath;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own empty
        /// folder.
        /// </summary>
        private readonly String _folder = Directory.CreateTempSubdirectory("transformers").FullName;

        public void Dispose()
        {
            DeploymentAndRegistryFdt2.TransformerRegistrationPath = _defaultPath;
            // A recursive delete also removes the manifest files the test wrote.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Every call registers into a new BaseAspects, so a manager reflects the registration path
        /// set before the call.
        /// </summary>
        internal static IFdtTransformerManager Register()
        {
            var baseAspects = new BaseAspects();
            DtmInteropUtilitiesFactory.RegisterTypeInModule(baseAspects);
            return baseAspects.IocContainer.Resolve<IFdtTransformerManager>();
        }

        /// <summary>
        /// pathElement is inserted between Name and PublicKeyToken: an empty string adds no Path
        /// element, while "&lt;Path&gt;…&lt;/Path&gt;" tells where to load the assembly from.
        /// </summary>
        private void WriteManifest(String fileName, String assemblyName, String pathElement, Guid protocolId)
        {
            File.WriteAllText(Path.Combine(_folder, fileName), String.Format(CultureInfo.InvariantCulture,
                "<TransformerManifest><AssemblyInfo><Name>{0}</Name>{1}<PublicKeyToken>null</PublicKeyToken><Version>1.0.0.0</Version></AssemblyInfo>" +
                "<ProtocolId>{2}</ProtocolId></TransformerManifest>", assemblyName, pathElement, protocolId));
        }

        [Fact]
        public void RegisterTypeInModule_RegistersOneTransformerPerAssemblyAndSkipsUnreadableManifests()
        {
            WriteManifest("ffh1.transformer", "Vendor.Transformers", "", FFOperations.FFH1ProtocolId);
            WriteManifest("other.transformer", "Vendor.Transformers", "", OtherProtocolId);
            // An unclosed root element makes this manifest unreadable XML.
            File.WriteAllText(Path.Combine(_folder, "broken.transformer"), "<TransformerManifest>");
            DeploymentAndRegistryFdt2.TransformerRegistrationPath = _folder;

            IFdtTransformerManager manager = Register();

            // The sort key is false for FFH1 and true for any other Id, and false sorts first, so
            // the expected order holds whatever order the manager returns.
            Assert.Equal(new[] { FFOperations.FFH1ProtocolId, OtherProtocolId }, manager.SupportedProtocols.Select(p => p.Id).OrderBy(id => id != FFOperations.FFH1ProtocolId));
            // Both manifests name the same assembly, so the two protocols share one transformer.
            Assert.True(manager.IsSameTransformer(FFOperations.FFH1ProtocolId, OtherProtocolId));
            Assert.Throws<ArgumentNullException>(() => DtmInteropUtilitiesFactory.RegisterTypeInModule(null));
        }

        [Fact]
        public void GetTransformers_CreateTheTransformersOfTheAssemblyTheBuildRegistered()
        {
            // No manifest is written and the default path is kept, so this relies on that path
            // mapping both protocols to the assembly holding these transformer types.
            IFdtTransformerManager manager = Register();

            Assert.True(manager.IsProtocolSupported(FFOperations.FFH1ProtocolId));
            Assert.False(manager.IsProtocolSupported(Guid.NewGuid()));
            Assert.IsType<DtmParameterTransformer>(manager.GetDtmParameterSchemaTransformer(FFOperations.FFH1ProtocolId));
            Assert.IsType<ChannelParameterTransformer>(manager.GetFdtChannelParameterSchemaTransformer(FFOperations.FFH1ProtocolId));
            Assert.IsType<CommunicationTransformer>(manager.GetFdtCommunicationSchemaTransformer(OtherProtocolId));
            Assert.IsType<ScanTransformer>(manager.GetFdtScanSchemaTransformer2(OtherProtocolId));
        }

        [Fact]
        public void GetDtmParameterSchemaTransformer_LoadsTheAssemblyFromTheManifestFilePath()
        {
            String dllFolder = Path.GetDirectoryName(typeof(DtmParameterTransformer).Assembly.Location);
            // The directory of the loaded transformer assembly, given as a file URI, becomes the
            // manifest's Path.
            WriteManifest("ffh1.transformer", "StandIn.FdtTransformers", "<Path>" + new Uri(dllFolder).AbsoluteUri + "</Path>", FFOperations.FFH1ProtocolId);
            DeploymentAndRegistryFdt2.TransformerRegistrationPath = _folder;

            Assert.IsType<DtmParameterTransformer>(Register().GetDtmParameterSchemaTransformer(FFOperations.FFH1ProtocolId));
        }

        [Fact]
        public void GetTransformer_FailsForAnUnknownProtocolAMissingDllAndAnAssemblyWithoutTransformerType()
        {
            // The Path points at the temporary folder, which holds no assembly.
            WriteManifest("missing.transformer", "StandIn.FdtTransformers", "<Path>" + new Uri(_folder).AbsoluteUri + "</Path>", FFOperations.FFH1ProtocolId);
            WriteManifest("plain.transformer", "Fdt", "", OtherProtocolId);
            DeploymentAndRegistryFdt2.TransformerRegistrationPath = _folder;
            IFdtTransformerManager manager = Register();

            // The manifests name different assemblies, so the protocols are not served by the same
            // transformer.
            Assert.False(manager.IsSameTransformer(FFOperations.FFH1ProtocolId, OtherProtocolId));
            // Unknown protocol, missing assembly file, and an assembly without a transformer type
            // each raise FdtInteropException.
            Assert.Throws<FdtInteropException>(() => manager.GetDtmParameterSchemaTransformer(Guid.NewGuid()));
            Assert.Throws<FdtInteropException>(() => manager.GetDtmParameterSchemaTransformer(FFOperations.FFH1ProtocolId));
            Assert.Throws<FdtInteropException>(() => manager.GetDtmParameterSchemaTransformer(OtherProtocolId));
        }

        [Fact]
        public void CreateDeviceTypeInfo_ReadsTheDeviceTypeAndRejectsMalformedXml()
        {
            IFdtTransformerManager manager = Register();

            DeviceTypeInfo deviceType = manager.CreateDeviceTypeInfo(DtmParameterDataTests.ParametersXml);

            Assert.Equal(("TT302", "Smar", "2.1"), (deviceType.Name, deviceType.Vendor, deviceType.Version));
            // An unclosed element is malformed XML and raises RuntimeFrameException.
            Assert.Throws<RuntimeFrameException>(() => manager.CreateDeviceTypeInfo("<DtmParameter>"));
        }
    }
}
