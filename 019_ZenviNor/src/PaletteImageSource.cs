/*
 * Reports depth 32. GetDpiX and GetDpiY return the constructor's defWidth and defHeight, kept in
 * bjxo and bjxp. The image's palette is passed to SetPalette.
 */
using ZenviNor;

internal sealed partial class PaletteImageSource : RasterCanvas
{
    internal PaletteImageSource(Image img, int defWidth, int defHeight)
    {
        this.bjxo = defWidth;
        this.bjxp = defHeight;
        this.SetPalette(img.Palette);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Depth() =>
        32;

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiY() =>
        this.bjxp;

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiX() =>
        this.bjxo;
}
