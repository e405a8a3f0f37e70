/*
 * Copies one slide into a fresh presentation and passes that presentation to a caller-supplied
 * callback for writing. The new presentation is disposed once the callback returns, so the
 * callback must finish writing before it returns.
 */
using System.IO;

internal static class SlidesExport
{
    public static void ExportSlide(IConvertibleDocument document, Stream output, int slideNumber, SlideWriteCallback writeSlide)
    {
        Aspose.Slides.ISlide slide;

        PresentationConverter6 converter = (PresentationConverter6)
            document;

        using (Aspose.Slides.Presentation presentation = LoaderFactory2.CreatePresentation())
        {
            presentation.Slides.RemoveAt(0);
            // slideNumber is 1-based, so slide 1 reads index 0.
            slide = converter.brsy().Slides[slideNumber - 1];
            Aspose.Slides.IMasterSlide sourceMaster = slide.LayoutSlide.MasterSlide;
            // The source master is cloned first so that AddClone can attach the copied slide to it
            // in the new presentation.
            Aspose.Slides.IMasterSlide clonedMaster = presentation.Masters.AddClone(sourceMaster);
            presentation.Slides.AddClone(slide, clonedMaster, true);
            writeSlide(output, presentation);
        }
    }

    public delegate void SlideWriteCallback(Stream output, Aspose.Slides.Presentation presentation);
}
