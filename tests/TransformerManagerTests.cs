using System;
using System.Globalization;
using System.IO;
using System.Linq;
using OEMFDTContainer.DtmInterop;
using OEMFDTContainer.DtmInterop.Utilities;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Utilities.Fdt2;
using Xunit;

// The registration path is a static setting: tests that change it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OEMFDTContainer.DtmInteropUtilities.Tests
{
    public sealed class TransformerManagerTests : IDisposable
    {
        private static readonly Guid OtherProtocolId = new Guid("0b8b4e8a-3f2c-4a5e-9a57-2f0a6c1d7e11");
        private readonly String _defaultPath = DeploymentAndRegistryFdt2.TransformerRegistrationPath;
        private readonly String _folder = Directory.CreateTempSubdirectory("transformers").FullName;

        public void Dispose()
        {
            DeploymentAndRegistryFdt2.TransformerRegistrationPath = _defaultPath;
            Directory.Delete(_folder, true);
        }

        private static IFdtTransformerManager Register()
        {
            var baseAspects = new BaseAspects();
            DtmInteropUtilitiesFactory.RegisterTypeInModule(baseAspects);
            return baseAspects.IocContainer.Resolve<IFdtTransformerManager>();
        }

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
            File.WriteAllText(Path.Combine(_folder, "broken.transformer"), "<TransformerManifest>");
            DeploymentAndRegistryFdt2.TransformerRegistrationPath = _folder;

            IFdtTransformerManager manager = Register();

            Assert.Equal(new[] { FFOperations.FFH1ProtocolId, OtherProtocolId }, manager.SupportedProtocols.Select(p => p.Id).OrderBy(id => id != FFOperations.FFH1ProtocolId));
            Assert.True(manager.IsSameTransformer(FFOperations.FFH1ProtocolId, OtherProtocolId));
            Assert.Throws<ArgumentNullException>(() => DtmInteropUtilitiesFactory.RegisterTypeInModule(null));
        }
    }
}
