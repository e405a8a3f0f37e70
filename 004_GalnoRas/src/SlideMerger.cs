/*
 * Builds one presentation from several sources. Each source stream is opened with its own slide
 * dimensions, and its chosen slides are passed, together with the new presentation, to
 * PresentationHelper.RemoveEmptyTables. The result is then trimmed and saved to a stream in the
 * requested format.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class SlideMerger : IStreamProvider3
{
    public Stream MergeWorkbooks(List<SourceItem> sourceItems, DocumentFormat format)
    {
        Dimensions4 slideSize = null;
        using (PresentationLoader7 currentPresentation = new PresentationLoader7(true))
        {
            for (int num = 0; num < sourceItems.Count; num++)
            {
                Dimensions4 dimensions = new Dimensions4(sourceItems[num].GetSlideWidth(), sourceItems[num].GetSlideHeight());
                slideSize = dimensions;
                using (PresentationLoader7 sourcePresentation = new PresentationLoader7(sourceItems[num].GetStream(), slideSize, false))
                {
                    // Only the first source sets the merged presentation's slide size, so later
                    // sources with other sizes do not change it.
                    if (num == 0)
                        PresentationHelper.CopySlideSize(sourcePresentation.Presentation.SlideSize, currentPresentation.Presentation.SlideSize);
                    foreach (int item in sourceItems[num].GetPageNumbers(sourcePresentation.Presentation.Slides.Count))
                        PresentationHelper.RemoveEmptyTables(sourcePresentation.Presentation.Slides[item - 1], currentPresentation.Presentation);
                }
            }

            PresentationHelper.TrimSlides(currentPresentation.Presentation);
            // The stream is produced before the using block disposes currentPresentation.
            return PresentationHelper.SaveToStream(currentPresentation.Presentation, format);
        }
    }
}
