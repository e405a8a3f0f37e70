/*
 * Customizes the HTML export of slides. Each slide opens with a div whose id appends the slide
 * number, for example slideslideIface3 for slide 3. The two font hooks emit nothing.
 */
using Aspose.Slides.Export;
using System.Drawing.Imaging;

internal sealed class SlideHtmlController : Aspose.Slides.Export.EmbedAllFontsHtmlController
{
    public override void WriteSlideStart(Aspose.Slides.Export.IHtmlGenerator s, Aspose.Slides.ISlide sld)
    {
        s.AddHtml(string.Format("<div class=\"slide\" name=\"slide\" id=\"slideslideIface{0}\">", sld.SlideNumber));
    }
    public override void WriteAllFonts(Aspose.Slides.Export.IHtmlGenerator w, Aspose.Slides.IPresentation p)
    {
    }
    public override void WriteFont(Aspose.Slides.Export.IHtmlGenerator s, Aspose.Slides.IFontData f, Aspose.Slides.IFontData originalFont, string fontFamily, string baseUri, byte[] fontData)
    {
    }
}
