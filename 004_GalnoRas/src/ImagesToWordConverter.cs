/*
 * Turns a paged image document into a Word file. Each page is rendered to PNG in memory and
 * inserted as a picture through a DocumentBuilder, and the result is saved as Doc or Docx.
 * WriteOutput renders every page with page breaks between them, while WriteOutputPage renders a
 * single page. Both cast the input to DjvuDocumentLoader and share CreateBuilder, InsertPage and
 * CreatePngOptions.
 */
using SelneNo;
using SelneNo.FileFormats.Png;
using SelneNo.ImageOptions;
using ZenbeMex;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class ImagesToWordConverter : ConversionJob
{
    /// <summary>
    /// Pairs each loadable image format with every word-processing type except those listed as
    /// excluded targets.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ImageLoadFormats.CanLoad, FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    protected override void WriteOutput(
      IConvertibleDocument document,
      Stream output,
      CancellationToken cancellationToken = default (CancellationToken))
    {
        // The cast throws InvalidCastException if the document is any other type.
        DjvuDocumentLoader loader = (DjvuDocumentLoader) document;
        Document wordDocument = LoaderFactory2.CreateWordDocument();
        DocumentBuilder documentBuilder = ImagesToWordConverter.CreateBuilder(loader, wordDocument);
        // Pages are numbered from 1 here. Breaks go only between pages, so three pages get two
        // breaks and none follows the last.
        for (int index = 1; index <= document.PageCount(); ++index)
        {
            ImagesToWordConverter.InsertPage(loader, documentBuilder, index);
            if (index < document.PageCount())
                documentBuilder.InsertBreak(BreakType.PageBreak);
        }
        // Any format other than Doc is saved as Docx.
        SaveFormat saveFormat = this.GetQuavaLioptions().Format == WordProcessingFileType.Doc ? SaveFormat.Doc : SaveFormat.Docx;
        wordDocument.Save(output, saveFormat);
    }

    protected override void WriteOutputPage(
      IConvertibleDocument document,
      Stream output,
      int page,
      CancellationToken cancellationToken = default (CancellationToken))
    {
        DjvuDocumentLoader loader = (DjvuDocumentLoader) document;
        Document wordDocument = LoaderFactory2.CreateWordDocument();
        DocumentBuilder documentBuilder = ImagesToWordConverter.CreateBuilder(loader, wordDocument);
        ImagesToWordConverter.InsertPage(loader, documentBuilder, page);
        SaveFormat saveFormat = this.GetQuavaLioptions().Format == WordProcessingFileType.Doc ? SaveFormat.Doc : SaveFormat.Docx;
        wordDocument.Save(output, saveFormat);
    }

    private static DocumentBuilder CreateBuilder(DjvuDocumentLoader loader, Document document)
    {
        DocumentBuilder documentBuilder = new DocumentBuilder(document) { PageSetup = { PaperSize = PaperSize.A4 } };
        // Orientation is taken once from the loader's image, not per page. An image wider than
        // tall gives landscape, and a square or taller image gives portrait.
        documentBuilder.PageSetup.Orientation = loader.GetImage().Height < loader.GetImage().Width ? Orientation.Landscape : Orientation.Portrait;
        // With all margins at zero, the inserted image starts at the page edges.
        documentBuilder.PageSetup.LeftMargin = 0.0;
        documentBuilder.PageSetup.RightMargin = 0.0;
        documentBuilder.PageSetup.TopMargin = 0.0;
        documentBuilder.PageSetup.BottomMargin = 0.0;
        return documentBuilder;
    }

    private static void InsertPage(DjvuDocumentLoader loader, DocumentBuilder builder, int page)
    {
        using (Stream memoryStream = new MemoryStream())
        {
            // The stream must be rewound after Save because InsertImage reads from the current
            // position. The using block disposes the stream once the image is inserted.
            loader.GetImage().Save(memoryStream, ImagesToWordConverter.CreatePngOptions(page));
            memoryStream.Position = 0;
            builder.InsertImage(memoryStream);
        }
    }

    private static ImageOptionsBase CreatePngOptions(int page)
    {
        PngOptions pngOptions = new PngOptions()
        {
            ColorType = PngColorType.TruecolorWithAlpha
        };
        // Converts the 1-based page number to a zero-based start, so page 3 is passed as 2.
        SelneNo.IntRange pageRange = new SelneNo.IntRange(page - 1, 1);
        pngOptions.MultiPageOptions = new DjvuMultiPageOptions(pageRange);
        return pngOptions;
    }
}
