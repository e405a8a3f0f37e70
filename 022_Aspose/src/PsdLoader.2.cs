/*
 * Loads a PSD image by passing the image and options to LoadInternal together with a fixed decoded
 * string.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class PsdLoader : AbstractMarker
{
    public override PsdImage LoadPsd(RasterImage image, LoadOptions loadOptions)
    {
        return LoadInternal(image, loadOptions, StringTable.DecodeString(2109496036));
    }
}
