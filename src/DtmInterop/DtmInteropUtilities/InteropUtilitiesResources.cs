/*
 * Composite format strings for the interop utilities' errors and trace messages. Most take {0} as
 * an assembly name, assembly path, manifest path or protocol, and callers must fill them with
 * String.Format.
 */
using System;

/// <summary>
/// Messages of the DTM interop utilities.
/// </summary>
internal static class InteropUtilitiesResources
{
    internal const String AssemblyIsNotFound = "FDT2 transformer assembly '{0}' is not found.";
    internal const String FailedToLoadFdt2Assembly = "Failed to load the FDT2 transformer assembly '{0}'.";
    internal const String FailedToLoadAssemblyWtihFullyQualifiedName = "Failed to load the FDT2 transformer assembly with the fully qualified name '{0}'.";
    internal const String FailedToGetCustomAttributeOfTransformerTypeFromAssembly = "Failed to get the TransformerTypeAttribute of the assembly '{0}'.";
    internal const String FailedToGetCustomAttributeOfTransformerTypeFromAssemblyBecauseItWasNull = "The assembly '{0}' has no TransformerTypeAttribute.";
    /// <summary>
    /// Argument 0 is the "from" source and argument 1 the transformer, although {1} comes first in
    /// the text. The next three messages use the same order.
    /// </summary>
    internal const String FailedToCreateDtmParameterTransformerFromDllPath = "Failed to create the DTM parameter transformer '{1}' from '{0}'.";
    internal const String FailedToCreateChannelParameterTransformerFromDllPath = "Failed to create the channel parameter transformer '{1}' from '{0}'.";
    internal const String FailedToCreateCommunicationTransformerFromDllPath = "Failed to create the communication transformer '{1}' from '{0}'.";
    internal const String FailedToCreateScanTransformerFromDllPath = "Failed to create the scan transformer '{1}' from '{0}'.";
    /// <summary>
    /// Has no placeholder, so it can be used without formatting.
    /// </summary>
    internal const String TransformationExceptionOccurred = "The DTM parameter XML could not be transformed.";
    internal const String FDT2_TransformerManager_LookAroundTransformers = "Looking for FDT2 transformer manifests in '{0}'.";
    internal const String FDT2_TransformerManager_FoundTransformerManifestFromDisk = "Found the FDT2 transformer manifest '{0}'.";
    /// <summary>
    /// The text tells the reader the manifest is skipped, so it reads as a notice, not a fatal
    /// error.
    /// </summary>
    internal const String FailedToLoadTransformerManifestFromDisk = "Failed to load the FDT2 transformer manifest '{0}'; it is skipped.";
    internal const String TransformerIsNotFound = "No FDT2 transformer is registered for the protocol {0}.";
}
