/*
 * Converts a loaded DjVu document to HTML by rendering pages to PNG and embedding each one as a
 * base64 data URI inside an img tag. WriteOutput emits every page into one HTML text, and
 * WriteOutputPage emits a single page. Both cast the incoming document to DjvuDocumentLoader, so
 * any other document type throws InvalidCastException. CanSaveTo pairs every loadable format with
 * Htm and Html.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class HtmlSaveConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(ImageLoadFormats.CanLoad, new FileType[] { WebFileType.Htm, WebFileType.Html });

    protected override void WriteOutput(IConvertibleDocument document, Stream destination, CancellationToken token = default)
    {
        DjvuDocumentLoader djvuDocument = (DjvuDocumentLoader)document;

        StringBuilder b = new StringBuilder("<!DOCTYPE html><html><head><meta charset='utf-8'><title>Converted document</title></head><body>");
        // Page numbers run from 1 to PageCount inclusive. A document with zero pages yields a body
        // with no images.
        for (int i = 1; i <= document.PageCount; i++)
        {
            b.Append(GetImage(djvuDocument, i));
        }
        b.Append("</body>");

        // Encoding.UTF8.GetBytes writes no byte-order mark, and the bytes match the charset
        // declared in the meta tag.
        var outputBytes = Encoding.UTF8.GetBytes(b.ToString());
        destination.Write(outputBytes, 0, outputBytes.Length);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream destination, int pageIndex, CancellationToken token = default)
    {
        DjvuDocumentLoader djvuDocument = (DjvuDocumentLoader)document;

        string imgSrc = "<!DOCTYPE html><html><head><meta charset='utf-8'><title>Converted document</title></head><body>";
        // pageIndex is passed on as a page number, so it is treated as 1-based here.
        imgSrc += GetImage(djvuDocument, pageIndex);
        imgSrc += "</body>";

        var outputBytes = Encoding.UTF8.GetBytes(imgSrc);
        destination.Write(outputBytes, 0, outputBytes.Length);
    }

    private static string GetImage(DjvuDocumentLoader document, int pageNumber)
    {
        string imgSrc = "";

        using (Stream imageStream = new MemoryStream())
        {
            // The whole image's Save is called, but the options restrict the output to the single
            // requested page.
            document.GetImage().Save(imageStream, GetImageOptions(pageNumber));

            imgSrc += $"<div><img alt='' src='data:image/png;base64,{Convert.ToBase64String(StreamExtensions.ToByteArray(imageStream))}'/></div>";
        }

        return imgSrc;
    }

    private static SelneNo.ImageOptionsBase GetImageOptions(int pageNumber)
    {
        // TruecolorWithAlpha keeps an alpha channel in the PNG, so transparent areas survive the
        // conversion.
        SelneNo.ImageOptions.PngOptions imgOptions = new SelneNo.ImageOptions.PngOptions()
        {
            ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha
        };

        // The 1-based page number becomes a 0-based start, paired with 1. For example, page 3
        // gives the range (2, 1).
        imgOptions.MultiPageOptions = new SelneNo.ImageOptions.DjvuMultiPageOptions(new SelneNo.IntRange(pageNumber - 1, 1));

        return imgOptions;
    }
}
