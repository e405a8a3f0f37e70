/*
 * Opens PDF streams with the DraneZo library and maps its failures to the parser's exception
 * types. The four Open methods follow one pattern: a null options object or an empty password
 * counts as no password, the stream is rewound, and a Document, extractor or file info is built.
 * Password, format and other PdfException failures are then rethrown as the parser's types.
 * DetectPdf checks the header and trailer bytes, falls back to OpenFileInfo, and treats a password
 * failure as a match. ParseTimestamp and ConvertRectangle turn PDF date strings and bottom-up
 * rectangles into parser values.
 */
using System;
using System.Globalization;
using System.IO;
using DraneZo;
using DraneZo.Facades;
using DraneZo.GroupProcessor;
using GalnoRas.Parser.Options;

internal static partial class PdfLoader
{
    /// <summary>
    /// Creates pdf document
    /// </summary>
    public static Document OpenDocument(Stream stream, LoadOptions options)
    {
        // Each DraneZo failure below is rethrown as the matching parser exception, so callers
        // only see parser exception types.
        try
        {
            // Despite its name, password is true when there is no password to use.
            // options.Password is read only in the other branch, where options is known to be
            // non-null.
            var password = options == null || string.IsNullOrEmpty(options.Password);
            stream.Position = 0;
            var doc = password ? new Document(stream) : new Document(stream, options.Password);
            // The Document is not disposed here, so ownership passes to the caller.
            Singleton<Utf8StringEncoder>.GetInstance().CompareEncoded<Document>(doc, true, string.Empty);
            return doc;
        }
        catch (DraneZo.InvalidPasswordException)
        {
            throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
        }
        catch (DraneZo.InvalidPdfFileFormatException)
        {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        }
        catch (DraneZo.PdfException e)
        {
            // Only the message is carried over to the new exception.
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(e.Message);
        }
    }

    /// <summary>
    /// Creates pdf extractor
    /// </summary>
    public static PdfExtractor OpenExtractor(Stream stream, LoadOptions options)
    {
        try
        {
            var password = options == null || string.IsNullOrEmpty(options.Password);
            stream.Position = 0;
            Document doc = password ? new Document(stream) : new Document(stream, options.Password);
            PdfExtractor pdfExtractor = new PdfExtractor();
            // The Document created above is not disposed in this method; it stays referenced
            // through the extractor that is returned.
            pdfExtractor.BindPdf(doc);
            Singleton<Utf8StringEncoder>.GetInstance().CompareEncoded<PdfExtractor>(pdfExtractor, true, string.Empty);
            return pdfExtractor;
        }
        catch (DraneZo.InvalidPasswordException)
        {
            throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
        }
        catch (DraneZo.InvalidPdfFileFormatException)
        {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        }
        catch (DraneZo.PdfException e)
        {
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(e.Message);
        }
    }

    /// <summary>
    /// Creates TextExtractor
    /// </summary>
    public static IPdfTypeExtractor OpenTypeExtractor(Stream stream, LoadOptions options)
    {
        try
        {
            var password = options == null || string.IsNullOrEmpty(options.Password);
            stream.Position = 0;
            // Both overloads receive the same size argument and false flag, so the only difference
            // between them is the password.
            var textExtractor = password ? ExtractorFactory.Pdf.CreateExtractor(stream, 10485760, false) :
                                           ExtractorFactory.Pdf.CreateExtractor(stream, options.Password, 10485760, false);
            Singleton<Utf8StringEncoder>.GetInstance().CompareEncoded<IPdfTypeExtractor>(textExtractor, true, string.Empty);
            return textExtractor;
        }
        catch (DraneZo.InvalidPasswordException)
        {
            throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
        }
        catch (DraneZo.InvalidPdfFileFormatException)
        {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        }
        catch (DraneZo.PdfException e)
        {
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(e.Message);
        }
    }

    /// <summary>
    /// Creates info
    /// </summary>
    public static PdfFileInfo OpenFileInfo(Stream stream, LoadOptions options)
    {
        try
        {
            var password = options == null || string.IsNullOrEmpty(options.Password);
            stream.Position = 0;
            // The Document is created inline and handed straight to PdfFileInfo; DetectPdf and
            // IsEncryptedPdf dispose the info with using.
            var pdfFileInfo = password ? new PdfFileInfo(new Document(stream)) : new PdfFileInfo(new Document(stream, options.Password));
            return pdfFileInfo;
        }
        catch (DraneZo.InvalidPasswordException)
        {
            throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
        }
        catch (DraneZo.InvalidPdfFileFormatException)
        {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        }
        catch (DraneZo.PdfException e)
        {
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(e.Message);
        }
    }

    public static DateTime ParseTimestamp(string date)
    {
        DateTime res = DateTime.MinValue;

        string pdfFormat = ResourceStrings.GetString(844078778);
        // The input must have exactly the length of the resource format string. Null, empty,
        // shorter or longer input returns MinValue before any parsing.
        if (string.IsNullOrEmpty(date) || date.Length != pdfFormat.Length)
        {
            return DateTime.MinValue;
        }

        try
        {
            // Characters 2 through 15 hold the date and time part; the first two characters are
            // skipped without being checked.
            res = DateTime.ParseExact(date.Substring(2, 14), ResourceStrings.GetString(844078424), CultureInfo.CurrentCulture);
            string sign = date.Substring(16, 1);
            // Hours come from characters 17 and 18, and minutes from 20 and 21, with character 19
            // skipped. For example, "05" and "30" give an offset of 5h30m.
            int hours = int.Parse(date.Substring(17, 2), CultureInfo.CurrentCulture);
            int minutes = int.Parse(date.Substring(20, 2), CultureInfo.CurrentCulture);
            TimeSpan offset = new TimeSpan(hours, minutes, 0);
            // With an offset of 5h30m, a sign matching the first resource string moves 12:00 to
            // 17:30, and one matching the second moves it to 06:30. Any other sign character
            // yields MinValue rather than an exception.
            if (sign == ResourceStrings.GetString(844078455))
            {
                res += offset;
            }
            else if (sign == ResourceStrings.GetString(844078463))
            {
                res -= offset;
            }
            else
            {
                res = DateTime.MinValue;
            }
        }
        catch (Exception)
        {
            // A bad digit, a failed ParseExact, or adding an offset that pushes the result outside
            // DateTime's range all return MinValue.
            return DateTime.MinValue;
        }

        return res;
    }

    public static GalnoRas.Parser.Data.Rectangle ConvertRectangle(DraneZo.Rectangle rect, double pageHeight, double pageBottom)
    {
        // Flips from bottom-up to top-down coordinates. For example, a page height of 800, LLY of
        // 100 and bottom of 0 give y = 700; width and height are copied unchanged.
        var point = new GalnoRas.Parser.Data.Point(rect.LLX, pageHeight - rect.LLY - pageBottom);
        var size = new GalnoRas.Parser.Data.Size(rect.Width, rect.Height);
        return new GalnoRas.Parser.Data.Rectangle(point, size);
    }

    public static bool DetectPdf(Stream stream, LoadOptions options)
    {
        stream.Position = 0;
        try
        {
            byte[] begin = new byte[5];
            byte[] end = new byte[7];
            // Needs more than 12 bytes (5 at the head plus 7 at the tail); a stream of 12 bytes or
            // fewer is reported as not a PDF without being read.
            if (begin.Length + end.Length < stream.Length)
            {
                stream.Read(begin, 0, begin.Length);
                // Jumps to the last 7 bytes after reading the first 5.
                stream.Seek(-end.Length, SeekOrigin.End);
                stream.Read(end, 0, end.Length);
                if (!HasPdfHeader(begin))
                {
                    return false;
                }
                if (!HasPdfTrailer(end))
                {
                    // When the trailer check fails, the file is opened in full, and the method
                    // returns true as soon as OpenFileInfo completes without throwing.
                    using (PdfFileInfo pdfFileInfo = OpenFileInfo(stream, options))
                    {
                        return pdfFileInfo.IsPdfFile || true;
                    }
                }
                return true;
            }
            return false;
        }
        catch (GalnoRas.Parser.Exceptions.InvalidPasswordException)
        {
            // This exception is thrown only by OpenFileInfo, which is reached after the header
            // check has passed, so a file that needs a password still counts as a PDF.
            return true;
        }
        catch (Exception)
        {
            // Any other failure, such as an I/O, seek or format error, reports false.
            return false;
        }
    }

    public static bool IsEncryptedPdf(Stream stream)
    {
        // Opens with no options, so if DraneZo reports a password error, this throws the parser's
        // InvalidPasswordException instead of returning a value.
        using (PdfFileInfo pdfFileInfo = OpenFileInfo(stream, null))
        {
            return pdfFileInfo.IsEncrypted;
        }
    }
}
