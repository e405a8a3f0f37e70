/*
 * Loads EPUB metadata: LoadPackage checks whether the stream is a zip archive and, if it is,
 * builds an EpubRootPackage over that same stream; otherwise it returns null, and loadOptions is
 * not used.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Ebook;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata;

internal sealed class EpubRootPackageLoader : MetadataPackageLoader
{
    internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat()
    {
        return GalnoRas.Metadata.Common.FileFormat.Epub;
    }

    protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(System.IO.Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions)
    {
        if (new EpubMetadataFile(stream).IsZipFile())
        {
            return new GalnoRas.Metadata.Formats.Ebook.EpubRootPackage(stream);
        }

        return null;
    }
}
