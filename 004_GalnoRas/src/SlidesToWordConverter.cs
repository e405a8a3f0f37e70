/*
 * Converts a loaded presentation into a word-processing document by rendering slides as SVG
 * images. CanSaveTo pairs the presentation input types with the listed output formats. Both
 * writers build a new document whose page size equals the slide size. They insert each requested
 * slide as an image at the margin origin and save with options chosen for that document.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Aspose.Slides;
using ZenbeMex;
using ZenbeMex.Drawing;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class SlidesToWordConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(PresentationConverter.CanLoad, new FileType[]
    {
        WordProcessingFileType.Doc,
        WordProcessingFileType.Docm,
        WordProcessingFileType.Docx,
        WordProcessingFileType.Dot,
        WordProcessingFileType.Dotm,
        WordProcessingFileType.Dotx,
        WordProcessingFileType.Rtf,
        WordProcessingFileType.Odt,
        WordProcessingFileType.Ott,
        WordProcessingFileType.Txt,
        WordProcessingFileType.Md
    });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        PresentationConverter6 presentation = (PresentationConverter6)document;
        DocumentBuilder builder = CreateBuilder(presentation);
        for (int i = 0; i < presentation.GetDocument().Slides.Count; i++)
        {
            InsertSlide(builder, presentation.GetDocument().Slides[i]);
            // A page break goes between slides but not after the last, so N slides give N pages
            // with no trailing blank page.
            if (i < presentation.GetDocument().Slides.Count - 1)
            {
                builder.InsertBreak(BreakType.PageBreak);
            }
        }
        builder.Document.Save(output, CreateSaveOptions(builder.Document));
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        PresentationConverter6 presentation = (PresentationConverter6)document;
        DocumentBuilder builder = CreateBuilder(presentation);
        // pageNumber is 1-based here: page 1 selects Slides[0].
        InsertSlide(builder, presentation.GetDocument().Slides[pageNumber - 1]);
        builder.Document.Save(output, CreateSaveOptions(builder.Document));
    }

    private void InsertSlide(DocumentBuilder builder, ISlide slide)
    {
        using (MemoryStream svg = new MemoryStream())
        {
            slide.WriteAsSvg(svg);
            // Writing leaves the stream position after the SVG bytes, so rewinding lets
            // InsertImage read the image from the start.
            svg.Position = 0L;
            builder.InsertImage(svg, RelativeHorizontalPosition.Margin, 0d, RelativeVerticalPosition.Margin, 0d, -1d, -1d, WrapType.None);
        }
    }

    private DocumentBuilder CreateBuilder(PresentationConverter6 presentation)
    {
        DocumentBuilder builder = new DocumentBuilder(LoaderFactory2.CreateWordDocument());
        SizeF slideSize = presentation.GetDocument().SlideSize.Size;
        // Page height and width take the slide's size directly, so each page fits one slide image.
        builder.PageSetup.PageHeight = slideSize.Height;
        slideSize = presentation.GetDocument().SlideSize.Size;
        builder.PageSetup.PageWidth = slideSize.Width;
        return builder;
    }
}
