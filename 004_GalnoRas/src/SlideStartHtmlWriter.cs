/*
 * Opens each exported slide with a div whose id ends in the slide number; for example, slide 3
 * gets the id slideslideIface3.
 */
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class SlideStartHtmlWriter : EmbedAllFontsHtmlController
{
    public override void WriteSlideStart(IHtmlGenerator htmlGenerator, ISlide slide)
    {
        htmlGenerator.AddHtml(string.Format("<div class=\"slide\" name=\"slide\" id=\"slideslideIface{0}\">", slide.SlideNumber));
    }
}
