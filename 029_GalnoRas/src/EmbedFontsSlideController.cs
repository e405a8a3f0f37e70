/*
 * Writes HTML for a presentation, emitting a formatted header with each slide's number, while both
 * font hooks have empty bodies so no font data reaches the output.
 */
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class EmbedFontsSlideController : EmbedAllFontsHtmlController
{
	public override void WriteSlideStart(IHtmlGenerator generator, ISlide slide)
	{
		generator.AddHtml(string.Format(StringTable.Lookup(678686903), slide.SlideNumber));
	}

	//we don't want embedded fonts
	public override void WriteAllFonts(IHtmlGenerator generator, IPresentation pres)
	{
	}

	public override void WriteFont(IHtmlGenerator generator,
		IFontData f,
		IFontData f_subst,
		string formatName,
		string family,
		byte[] data)
	{
	}
}
