/*
 * Loads an SVG stream as an SvgImage. It reads the page source into a field, builds a raster
 * loader over it, and creates the image at the loader's size. Render settings are applied only
 * when both the options and their settings are present, and a debug message is logged before and
 * after loading.
 */
using SelneNo;
using SelneNo.FileFormats.Svg;

internal sealed class SvgImageLoader : IImageLoader
{
    private PageSource pageSource;

    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        Log2.Write(StringTable.GetString(1522794436), LogLevel.Debug);
        this.pageSource = SvgImage.ReadPageSource(stream);
        SvgRasterLoader loader = new SvgRasterLoader(this.pageSource, loadOptions, (SvgImage)null);
        SvgImage image = SvgImage.Create(loader.Width, loader.Height, loader);
        if (loadOptions != null && loadOptions.RenderSettings != null)
        {
            image.ApplyRenderSettings(loadOptions.RenderSettings);
        }

        Log2.Write(StringTable.GetString(1522794422), LogLevel.Debug);
        return image;
    }
}
