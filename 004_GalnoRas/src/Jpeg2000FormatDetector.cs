/// <summary>
/// Supplies the JPEG 2000 case to metadata loading. LoadPackage builds a Jpeg2000RootPackage from
/// the stream only when the detected image format matches. It returns null for any other format,
/// and also when detection or package construction throws, so callers see a failed read as a null
/// result rather than an exception.
/// </summary>
internal sealed class Jpeg2000FormatDetector : MetadataPackageLoader
{
    internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat() { return GalnoRas.Metadata.Common.FileFormat.Jpeg2000; }
    protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(System.IO.Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions)
    {
        GalnoRas.Metadata.Common.RootMetadataPackage result;
        try
        {
            if (SelneNo.Image.GetFileFormat(stream) == (long)SelneNo.FileFormat.Jpeg2000)
            {
                GalnoRas.Metadata.Formats.Image.Jpeg2000RootPackage jpeg2000RootPackage = new GalnoRas.Metadata.Formats.Image.Jpeg2000RootPackage(stream);
                result = jpeg2000RootPackage;
                return result;
            }
            GalnoRas.Metadata.Common.RootMetadataPackage result2 = null;
            result = result2;
            return result;
        }
        catch
        {
            GalnoRas.Metadata.Common.RootMetadataPackage result2 = null;
            result = result2;
        }
        return result;
    }
}
