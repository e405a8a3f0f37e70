/// <summary>
/// Loads metadata for the RAR format. A stream of length zero yields null and no package. Any other
/// stream, together with the load options, is passed to a new RarRootPackage, which is returned.
/// </summary>
internal sealed class RarMetadataHandler : MetadataPackageLoader
{
    internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat()
    {
        return GalnoRas.Metadata.Common.FileFormat.Rar;
    }

    protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(
        System.IO.Stream sourceStream, GalnoRas.Metadata.Options.LoadOptions loadOptions)
    {
        if (sourceStream.Length == 0L)
        {
            return null;
        }

        GalnoRas.Metadata.Formats.Archive.RarRootPackage package =
            new GalnoRas.Metadata.Formats.Archive.RarRootPackage(sourceStream, loadOptions);
        return package;
    }
}
