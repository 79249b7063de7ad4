using System;
using System.IO;
using Fdt.Deployment;

namespace OEMFDTContainer.Runtime.Utilities.Fdt2
{
    /// <summary>
    /// Deployment and registry settings of FDT2 components.
    /// </summary>
    public static class DeploymentAndRegistryFdt2
    {
        /// <summary>
        /// Folder of the FDT2 transformer manifests (*.transformer); by default the folder Transformers beside the program.
        /// </summary>
        public static String TransformerRegistrationPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Transformers");

        /// <summary>
        /// Tells whether two assembly infos name the same assembly: name, version, public key token and path.
        /// </summary>
        /// <param name="assemblyInfo">First assembly info</param>
        /// <param name="other">Second assembly info</param>
        /// <returns>true if both name the same assembly, false otherwise</returns>
        public static bool EqualsTo(this AssemblyInfo assemblyInfo, AssemblyInfo other)
        {
            return String.Equals(assemblyInfo.Name, other.Name, StringComparison.OrdinalIgnoreCase)
                && Equals(assemblyInfo.Version, other.Version)
                && String.Equals(assemblyInfo.PublicKeyToken, other.PublicKeyToken, StringComparison.OrdinalIgnoreCase)
                && Equals(assemblyInfo.Path, other.Path);
        }
    }
}
