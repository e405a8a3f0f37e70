/*
 * Overrides CreateBaseSlides to return a new PresentationWatermarkSearch on each call.
 */
using GalnoRas.Watermark.Contents.Presentation;

internal sealed class PresentationSlideFactory : SlideFactoryBase
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override ContentSearcher<PresentationBaseSlide> CreateBaseSlides()
    {
        return new PresentationWatermarkSearch();
    }
}
