/*
 * Supplies the HTML save options to its base and builds an LCW from each requested integer.
 */
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Rendering;
using SkiaSharp;
using ZenbeMex.Saving;

internal sealed class HtmlSaveItemFactory : OCW<LCW>
{
    internal HtmlSaveItemFactory(HtmlSaveOptions options) : base(options)
    {

    }

    protected override LCW OCWiFb(int d)
    {
        return new LCW(d);
    }
}
