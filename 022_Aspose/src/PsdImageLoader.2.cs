/*
 * Turns a raster image into a PsdImage through the inherited CreatePsdImageFromImage, tagged with
 * the PSD application signature.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class PsdImageLoader : AbstractMarker
{
    public PsdImageLoader()
    {
    }

    public override PsdImage LoadPsdImage(RasterImage source, LoadOptions options)
    {
        return CreatePsdImageFromImage(source, options, PsdConstants.PsdApplicationSignature);
    }
}
