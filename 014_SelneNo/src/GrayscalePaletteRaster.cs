/*
 * Fills acky with ColorPaletteHelper.CreateGrayscale(8) when it is null, keeping any palette
 * already set, before the base Initialize runs.
 */
using SelneNo;

internal sealed class GrayscalePaletteRaster : bec
{
    protected override void Initialize()
    {
        bool flag = this.acky == null;
        if (flag)
        {
            this.acky = ColorPaletteHelper.CreateGrayscale(8);
        }
        base.Initialize();
        return;
    }
}
