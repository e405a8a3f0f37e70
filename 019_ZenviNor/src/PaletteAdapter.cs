/*
 * Passes the render options to RasterizerWrapper and keeps the palette together with a
 * ColorPaletteAdapter built from it.
 */
using ZenviNor;

internal sealed class PaletteAdapter : RasterizerWrapper
{
	private readonly IColorPalette palette;

	private readonly ColorPaletteAdapter paletteAdapter;

	public PaletteAdapter(IRenderOptions2 pru, IColorPalette palette)
		: base(pru)
	{
		this.palette = palette;
		paletteAdapter = new ColorPaletteAdapter(palette);
	}
}
