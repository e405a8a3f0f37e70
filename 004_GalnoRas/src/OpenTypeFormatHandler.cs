/*
 * Loads an OpenType metadata package from a stream only when a head table is found in it, and
 * reports OpenType as its format.
 */
using FileFormat = GalnoRas.Metadata.Common.FileFormat;
using RootMetadataPackage = GalnoRas.Metadata.Common.RootMetadataPackage;

using GalnoRas.Metadata.Formats.Font;
using GalnoRas.Metadata.Options;

using System.IO;

internal sealed class OpenTypeFormatHandler : MetadataPackageLoader
{
    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions options)
    {
        if (new OpenTypeCollectionReader(stream).HasHeadTable())
        {
            return new OpenTypeRootPackage(stream);
        }
        // Null means the stream was not recognised here and no package was loaded.
        return null;
    }

    // Properties
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.OpenType;
    }
}
