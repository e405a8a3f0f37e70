/*
 * Converts an SVG document in a single pass. The SVG stream is read whole and decoded as UTF-8,
 * and self-closing link elements that carry a double-quoted href are removed by a regular
 * expression. The rewritten bytes are then loaded through LoaderFactory2 with SVG load options and
 * saved to the output stream. Output page by page always throws NotSupportedException.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
/// <summary>
/// Loads SVG through DraneZo and saves it as XPS. XPS is the only target listed in CanSaveTo.
/// </summary>
internal sealed class SvgToPdfConverter : ConversionJob
{
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(SvgLoader.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[]
    {
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Xps
    });
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        DraneZo.XpsSaveOptions xpsSaveOptions = new DraneZo.XpsSaveOptions();
        // The document must be an SvgDocumentLoader, since a different type fails at this cast.
        // Both the rewritten stream and the loaded document are disposed after saving.
        using (System.IO.Stream stream = SvgToPdfConverter.RemoveLinkElements(((SvgDocumentLoader)document).Content()))
        {
            using (DraneZo.Document pdfDocument = LoaderFactory2.LoadCadWithOptions(stream, new DraneZo.SvgLoadOptions()))
            {
                pdfDocument.Save(output, xpsSaveOptions);
            }
        }
    }
    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        throw new System.NotSupportedException("Saving svg to pdf page by page is not supported");
    }
    private static System.IO.Stream RemoveLinkElements(System.IO.Stream source)
    {
        // Only the self-closing form matches: <link rel="a" href="b.css"/> is removed, while <link
        // href='b.css'> with single quotes or no closing slash stays.
        string s = System.Text.RegularExpressions.Regex.Replace(System.Text.Encoding.UTF8.GetString(StreamExtensions.ToByteArray(source)), "<link\\b[^>]*href=\"([^\"]*)\"[^>]*/>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
        memoryStream.Write(bytes, 0, bytes.Length);
        // The stream is rewound so the loader reads from the first byte.
        memoryStream.Position = 0;
        return memoryStream;
    }
}
