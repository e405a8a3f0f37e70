/*
 * Loads metadata for TAR archives and returns null instead of a package when the stream is
 * zero-length; otherwise it wraps the stream in a TarRootPackage.
 */
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Formats.Archive;

internal sealed class TarMetadataLoader : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat() { return FileFormat.Tar; }

    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
    {
        return stream.Length != 0 ? new TarRootPackage(stream, loadOptions) : null;
    }
}
