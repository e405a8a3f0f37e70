/*
 * Loads images through ImageLoaderBase with a palette and load options, but always reports that
 * raw data is unavailable.
 */
using Aspose.PSD;

internal sealed class NonRawPaletteLoader : ImageLoaderBase
{
    public NonRawPaletteLoader(ImageContext context, StreamContainer stream, IColorPalette palette, LoadOptions loadOptions)
        : base(context, stream, palette, loadOptions)
    {
    }

    public override bool IsRawDataAvailable
    {
        get { return false; }
    }
}
