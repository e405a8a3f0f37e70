/*
 * Declares a conversion job that writes image inputs out as HTM or HTML. CanSaveTo pairs the types
 * ImageLoader7 can load with both web types. Page-by-page output is refused, and WriteHtml wraps a
 * body fragment in a minimal UTF-8 page.
 */
using System;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

/// <summary> <p>Represents a Psd document page converted into HTML format.</p>
/// <hr />   </summary>
internal sealed class HtmlConverter2 : ConversionJob
{
    
    protected override void WriteOutputPage(IConvertibleDocument doc, Stream stream, int pageNumber, CancellationToken cancellationToken = default(CancellationToken)) {
      throw new System.NotSupportedException("Saving psd by page is not supported.");
    }

    private static void WriteHtml(string body, Stream stream) {
      // The text is encoded as UTF-8 to match the charset declared in the head.
      string html = System.String.Format("<!DOCTYPE html><html><head><meta charset='utf-8'><title>Converted document</title></head><body>{0}</body>", (object) body);
      byte[] rendererFontHelper = System.Text.Encoding.UTF8.GetBytes(html);
      stream.Write(rendererFontHelper, 0, rendererFontHelper.Length);
    }

    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ImageLoader7.CanLoad, new FileType[] { WebFileType.Htm, WebFileType.Html });
    /// <summary>
    /// {0} is the image subtype after data:image/ and {1} the Base64 bytes, giving an inline data
    /// URI.
    /// </summary>
    private const string HtmlImageBodyTemplate = "<div><img alt='' src='data:image/{0};base64,{1}'/></div>";
}
