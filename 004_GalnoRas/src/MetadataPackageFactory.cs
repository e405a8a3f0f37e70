using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;
using GalnoRas.Metadata.Options;

sealed class MetadataPackageFactory : MetadataPackageLoader
{
    [SpecialName]
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Telrara;
    }

    /// <summary>
    /// Returns null when TelraraReader finds nothing, so the caller must be ready for a null package.
    /// </summary>
    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
    {
        if (new TelraraReader(stream).aesi() != null)
            return new TelraraRootPackage(stream);

        return null;
    }
}
