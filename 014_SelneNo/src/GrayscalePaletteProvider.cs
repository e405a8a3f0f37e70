internal sealed class GrayscalePaletteProvider : IndexedPaletteConverter
{
	/// <summary>
	/// Supplies an 8-bit grayscale palette only when none was set. This must run before the base
	/// configuration reads TargetPalette.
	/// </summary>
	protected override void OnConfigured()
	{
		if (TargetPalette == null)
		{
			TargetPalette = SelneNo.ColorPaletteHelper.CreateGrayscale(8);
		}
		base.OnConfigured();
	}
}
