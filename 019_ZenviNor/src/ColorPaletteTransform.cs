/*
 * Applies separate red, green and blue gamma values through ImageFilters.ApplyGamma, both to the
 * points of every PolygonOutline that the callback yields and to the canvas palette's ARGB
 * entries. The adjusted palette entries are applied back to the canvas as a new ColorPalette.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class ColorPaletteTransform : RasterChangeTracker
{
	private readonly float gammaRed;

	private readonly float gammaGreen;

	private readonly float gammaBlue;

	public ColorPaletteTransform(RasterCanvas loader, Rectangle pageSize, float red, float green, float blue)
		: base(loader, pageSize)
	{
		gammaBlue = blue;
		gammaGreen = green;
		gammaRed = red;
	}

	protected override void AdjustEntries(ResultFactory2<IEnumerable<PolygonOutline>> actionDrawObjLst)
	{
		foreach (PolygonOutline item in actionDrawObjLst())
		{
			ImageFilters.ApplyGamma(item.Points(), gammaRed, gammaGreen, gammaBlue);
		}
	}

	protected override void AdjustPalette()
	{
		IColorPalette colorPalette = GetCanvas().GetPalette2();
		// A canvas without a palette is left unchanged.
		if (colorPalette != null)
		{
			int[] colorsArr = colorPalette.Argb32Entries;
			ImageFilters.ApplyGamma(colorsArr, gammaRed, gammaGreen, gammaBlue);
			GetCanvas().ApplyPalette(new ColorPalette(colorsArr));
		}
	}
}
