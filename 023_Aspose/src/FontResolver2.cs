/// <summary>
/// Resolves a font by name and style from a Vg built over the supplied holders, and falls back to
/// the shared FontFinder instance whenever that lookup returns null.
/// </summary>
internal sealed class FontResolver2 : FontProvider2
{
	private readonly Vg fonts;

	public FontResolver2(BaseHolder[] holders)
	{
		this.fonts = new Vg(holders);
	}

	public override Font2 CreateFont(string name, global::System.Drawing.FontStyle fontstyle)
	{
		Font2 font = this.fonts.d(name, fontstyle, false);
		if (font == null)
		{
			font = FontFinder.GetInstance().CreateFont(name, fontstyle);
		}
		return font;
	}
}
