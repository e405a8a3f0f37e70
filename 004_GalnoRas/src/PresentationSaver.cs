/*
 * Writes diagram documents as presentations. CanSaveTo pairs each type DiagramLoader2 loads with
 * the listed presentation types. Both write methods start from a presentation emptied of slides,
 * add pages through afnb and save in the Pptx format, whatever the target type.
 */
using System.Collections.Generic;
using Aspose.Slides.Export;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class PresentationSaver : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(DiagramLoader2.CanLoad, new FileType[]
        {
            PresentationFileType.Ppt, PresentationFileType.Pps, PresentationFileType.Pptx, PresentationFileType.Ppsx, PresentationFileType.Odp, PresentationFileType.Otp, PresentationFileType.Potx, PresentationFileType.Potm, PresentationFileType.Pptm, PresentationFileType.Ppsm
        });

    protected override void WriteOutput(IConvertibleDocument formattable, System.IO.Stream s, System.Threading.CancellationToken ct = default)
    {
        int i;
        DiagramDocumentInfoLoader document = (DiagramDocumentInfoLoader)formattable;
        using (Aspose.Slides.Presentation presentation = CreateEmptyPresentation())
        {
            // Pages are added in order from index 0, one afnb call per page.
            for (i = 0; i < document.brsy().Pages.Count; i++)
            {
                afnb(document, presentation, i);
            }
            presentation.Save(s, SaveFormat.Pptx);
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument formattable, System.IO.Stream s, int pageNumber, System.Threading.CancellationToken ct = default)
    {
        DiagramDocumentInfoLoader document = (DiagramDocumentInfoLoader)formattable;
        using (Aspose.Slides.Presentation presentation = CreateEmptyPresentation())
        {
            // pageNumber is one-based here, so page 1 becomes index 0, matching the indexes the
            // full-document loop passes.
            afnb(document, presentation, pageNumber - 1);
            presentation.Save(s, SaveFormat.Pptx);
        }
    }

    private static Aspose.Slides.Presentation CreateEmptyPresentation()
    {
        // Removing the first slide and clearing the first layout's shapes gives a blank deck. This
        // requires at least one slide and one layout slide to exist.
        Aspose.Slides.Presentation presentation = LoaderFactory2.CreatePresentation();
        presentation.Slides.RemoveAt(0);
        presentation.LayoutSlides[0].Shapes.Clear();
        return presentation;
    }
}
