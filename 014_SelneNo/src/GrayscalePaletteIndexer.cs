/// <summary>
/// Fills a missing Palette with ColorPaletteHelper.CreateGrayscale(8) before the base class builds
/// its lookup table.
/// </summary>
internal sealed class GrayscalePaletteIndexer : PaletteDitherConverter2
{
	protected sealed override void BuildLookupTable()
	{
		if (this.Palette == null)
		{
			this.Palette = SelneNo.ColorPaletteHelper.CreateGrayscale(8);
		}

		base.BuildLookupTable();
	}
}
