/*
 * Opens a presentation from a stream and exchanges two slides chosen by the width and height of
 * the page-size argument. It then removes encryption, trims the slides and saves the result to a
 * new stream.
 */
using System;
using System.IO;

/// <summary> <p>Swaps two slides of a presentation.</p>
/// <hr />   </summary>
internal sealed class SlideSwapper : IStreamTransform2
{
    
    public Stream SwapFirstAndLastSlide(Stream fs, PageSize2 background) {
      using (PresentationLoader7 document = new PresentationLoader7(fs, new Dimensions4(background.GetPayload(), background.GetName()), true)) {
        // The smaller value is a 1-based slide number, e.g. width 5 and height 2 swap slides 2 and
        // 5.
        int index = System.Math.Min(background.GetWidth(), background.GetHeight());
        Aspose.Slides.ISlide slide = document.Presentation.Slides[index - 1];
        int index2 = System.Math.Max(background.GetWidth(), background.GetHeight());
        Aspose.Slides.ISlide slide2 = document.Presentation.Slides[index2 - 1];
        // Both slides are fetched before any reorder, so each move places the original slide.
        document.Presentation.Slides.Reorder(index2 - 1, slide);
        document.Presentation.Slides.Reorder(index - 1, slide2);
        document.Presentation.ProtectionManager.RemoveEncryption();
        PresentationHelper.TrimSlides(document.Presentation);
        return PresentationHelper.SaveToStream(document.Presentation, background.GetPayload());
      }
    }
}
