/*
 * Supplies Matroska metadata, building a root package only when SignedDataDetector accepts the
 * stream.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;
using GalnoRas.Metadata.Options;
using System.IO;

internal sealed class MatroskaMetadataLoader : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Matroska;
    }

    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
    {
        if (SignedDataDetector.DetectSignedData(stream))
        {
            return new MatroskaRootPackage(stream);
        }

        // Streams the detector rejects yield null instead of an exception.
        return null;
    }
}
