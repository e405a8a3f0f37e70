/*
 * Renderer whose DrawWith fills the entire Graphics surface with the given color through
 * Graphics.Clear.
 */
using Aspose.PSD;

internal sealed class BackgroundFiller : ColoredRasterRenderer
{
    public BackgroundFiller()
    {
    }

    protected override void DrawWith(RasterImage image, System.Drawing.Bitmap bmp, System.Drawing.Graphics graphics, System.Drawing.Color color)
    {
        graphics.Clear(color);
    }
}
