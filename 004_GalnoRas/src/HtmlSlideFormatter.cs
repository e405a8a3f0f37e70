/*
 * Supplies the HTML wrapper for a presentation export: a doctype and a UTF-8 head before the
 * content, and a closing html tag after it. Each slide is wrapped in its own body element, so a
 * presentation with several slides produces several body elements. The shape hooks add nothing, so
 * shape markup comes only from the generator.
 */
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class HtmlSlideFormatter : IHtmlFormattingController
{
	void IHtmlFormattingController.WriteDocumentStart(IHtmlGenerator generator, IPresentation presentation)
	{
		generator.AddHtml("<!DOCTYPE html>\n<html>\n<head>\n <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n <meta http-equiv=\"X-UA-Compatible\" content=\"IE=9\">\n</head>\n");
	}

	void IHtmlFormattingController.WriteDocumentEnd(IHtmlGenerator generator, IPresentation presentation)
	{
		generator.AddHtml("</html>");
	}

	void IHtmlFormattingController.WriteSlideStart(IHtmlGenerator generator, ISlide slide)
	{
		generator.AddHtml("<body>\n");
	}

	void IHtmlFormattingController.WriteSlideEnd(IHtmlGenerator generator, ISlide slide)
	{
		generator.AddHtml("</body>\n");
	}

	void IHtmlFormattingController.WriteShapeStart(IHtmlGenerator generator, IShape shape)
	{
	}

	void IHtmlFormattingController.WriteShapeEnd(IHtmlGenerator generator, IShape shape)
	{
	}
}
