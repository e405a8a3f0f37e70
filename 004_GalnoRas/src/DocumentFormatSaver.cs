/*
 * Saves documents held as PdfPageStamper to other formats. WriteOutput converts the whole
 * document: it saves it as DOCX into memory, loads that back through LoaderFactory2, and saves it
 * with the options buhl picks. WriteOutputPage copies one page into a new document and saves it as
 * SVG.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class DocumentFormatSaver : ConversionJob
{
    /// <summary>
    /// Pairs eight source types with SVG, the only target, through ConversionJob.PairFileTypes.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes
        (new FileType[] { PdfFileType.Pdf, PageDescriptionLanguageFileType.Pcl, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Cgm, PageDescriptionLanguageFileType.Xps, PageDescriptionLanguageFileType.Oxps, PageDescriptionLanguageFileType.Tex, EBookFileType.Epub },
        new FileType[] { PageDescriptionLanguageFileType.Svg }
    );

    protected override void WriteOutput(IConvertibleDocument pdf, Stream stream, CancellationToken cancellationToken = default)
    {
        // Any other kind of IConvertibleDocument throws InvalidCastException here.
        var pdfDoc = (PdfPageStamper)pdf;
        using (var new_pdf_stream = new MemoryStream())
        {
            pdfDoc.brsy().Save(new_pdf_stream, DraneZo.SaveFormat.DocX);
            ZenbeMex.Document doc;
            var wordDoc = LoaderFactory2.LoadCadWithOptions(new_pdf_stream, new ZenbeMex.Loading.LoadOptions());
            doc = wordDoc;
            doc.Save(stream, buhl(doc));
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument pdf, Stream stream, int page, CancellationToken cancellationToken = default)
    {
        var pdfDoc = (PdfPageStamper)pdf;
        using (var doc = LoaderFactory2.CreatePdfDocument())
        {
            doc.Pages.Add(pdfDoc.brsy().Pages[page]);
            doc.Save(stream, new DraneZo.SvgSaveOptions());
        }
    }
}
