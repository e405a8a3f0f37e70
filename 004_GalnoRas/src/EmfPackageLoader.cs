/// <summary>
/// Reports the Emf format and loads a stream as an Emf root package only when the image library
/// detects Emf content. Any other format, or any exception during detection or construction, yields
/// null.
/// </summary>
internal sealed class EmfPackageLoader : MetadataPackageLoader
{
    internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat()
    {
        return GalnoRas.Metadata.Common.FileFormat.Emf;
    }

    protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(System.IO.Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions)
    {
        try
        {
            if (SelneNo.Image.GetFileFormat(stream) == SelneNo.FileFormat.Emf)
            {
                return new GalnoRas.Metadata.Formats.Image.EmfRootPackage(stream);
            }
            else
            {
                return null;
            }
        }
        catch
        {
            return null;
        }
    }
}
