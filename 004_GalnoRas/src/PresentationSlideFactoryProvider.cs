/*
 * Supplies a presentation watermark searcher as the slide factory.
 */
using GalnoRas.Watermark.Contents.Presentation;

internal sealed class PresentationSlideFactoryProvider : SlideFactoryBase
{
	protected override ContentSearcher<PresentationBaseSlide> CreateSlideFactory()
	{
		return new PresentationWatermarkSearch2();
	}
}
