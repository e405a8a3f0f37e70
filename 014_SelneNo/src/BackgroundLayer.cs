/*
 * Fills a region with a solid brush in the TransparentColorArgb color. Direct processing is
 * allowed only when HasTransparency is false.
 */
using SelneNo;
using SelneNo.Brushes;

internal sealed class BackgroundLayer : FillPixelProcessor
{
    protected override bool CanProcessDirectly()
    {
        return !HasTransparency;
    }

    protected override void ProcessRegion(Rectangle region)
    {
        var graphics = new Graphics(Image);
        var brush = new SolidBrush(Color.FromArgb(TransparentColorArgb));
        graphics.FillRectangle(brush, region);
    }

    protected sealed override bool TryGetReplacement(int argb, out byte alpha)
    {
        // The alpha is the top byte of the ARGB value; for example, 0x80FF0000 gives 128. With
        // transparency, only pixels whose alpha is above zero qualify.
        alpha = (byte)(argb >> 24);
        if (!HasTransparency)
        {
            return true;
        }
        return alpha > 0;
    }
}
