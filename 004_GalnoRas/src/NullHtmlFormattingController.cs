/*
 * Implements the Aspose.Slides IHtmlFormattingController with every hook empty. An HTML export
 * that uses it therefore adds nothing of its own at document, slide or shape boundaries.
 */
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class NullHtmlFormattingController : IHtmlFormattingController
{
	void IHtmlFormattingController.WriteDocumentStart(IHtmlGenerator generator, IPresentation presentation)
	{
	}

	void IHtmlFormattingController.WriteDocumentEnd(IHtmlGenerator generator, IPresentation presentation)
	{
	}

	void IHtmlFormattingController.WriteSlideStart(IHtmlGenerator generator, ISlide slide)
	{
	}

	void IHtmlFormattingController.WriteSlideEnd(IHtmlGenerator generator, ISlide slide)
	{
	}

	void IHtmlFormattingController.WriteShapeStart(IHtmlGenerator generator, IShape shape)
	{
	}

	void IHtmlFormattingController.WriteShapeEnd(IHtmlGenerator generator, IShape shape)
	{
	}
}
