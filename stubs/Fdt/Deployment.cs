// Stand-in for the FDT Group's FDT2 deployment data types (namespace Fdt.Deployment), which no registry serves.
using System;
using System.Runtime.Serialization;

namespace Fdt.Deployment
{
    /// <summary>
    /// Identity and location of an FDT2 assembly.
    /// </summary>
    [DataContract(Namespace = "")]
    public class AssemblyInfo
    {
        /// <summary>
        /// Assembly name.
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Assembly version.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Public key token, "null" for an unsigned assembly.
        /// </summary>
        [DataMember]
        public String PublicKeyToken { get; set; }

        /// <summary>
        /// Folder of the assembly, or null.
        /// </summary>
        public Uri Path { get; set; }

        [DataMember(Name = "Version")]
        private String VersionText
        {
            get { return Version?.ToString(); }
            set { Version = value == null ? null : new Version(value); }
        }

        [DataMember(Name = "Path", EmitDefaultValue = false)]
        private String PathText
        {
            get { return Path?.OriginalString; }
            set { Path = value == null ? null : new Uri(value, UriKind.RelativeOrAbsolute); }
        }
    }
}
