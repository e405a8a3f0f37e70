using SelneNo.FileFormats.Svg;

/// <summary>
/// Controls font embedding during SVG export: fonts are stored compressed by default, or dropped
/// when KeepFonts is set to false.
/// </summary>
internal sealed class SvgFontStoreCallback : SvgResourceKeeperCallback
{
	private bool keepFonts;

	public SvgFontStoreCallback()
	{
		KeepFonts(true);
	}

	public bool KeepFonts()
	{
		return keepFonts;
	}

	public void KeepFonts(bool value)
	{
		keepFonts = value;
	}

	public override void OnFontResourceReady(FontStoringArgs e)
	{
		if (KeepFonts())
		{
			//Store the font in compressed form.
			e.FontStoreType = FontStoreType.Compressed;
		}
		else
		{
			//Do not store the font.
			e.FontStoreType = FontStoreType.None;
		}
	}
}
