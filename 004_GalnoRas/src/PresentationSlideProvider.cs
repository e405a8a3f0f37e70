/*
 * Supplies the base slide factory with a SlideWatermarkSearcher, which finds watermark content on
 * presentation slides.
 */
using GalnoRas.Watermark.Contents.Presentation;

internal sealed class PresentationSlideProvider : SlideFactoryBase
{
    protected override ContentSearcher<PresentationBaseSlide> CreateSlideFactory()
    {
        return new SlideWatermarkSearcher();
    }
}
