/*
 * Detects and loads Illustrator-style PostScript or PDF documents from a stream. IsAiFile first
 * looks for one of the header comments at the first '%' within the first 200 bytes, then for a
 * PostScript signature, and afterwards restores the caller's stream position. Load reads a header
 * line from the current stream position to pick a format version. It then asks
 * PostscriptProcessors for the matching processor, which builds the raster document, and wraps
 * that document in an AiImage. All byte-to-text conversion goes through one shared encoding.
 */
using System;
using System.IO;
using System.Text;
using Aspose.PSD.FileFormats.Ai;
using Aspose.PSD.Sources;

internal sealed partial class AiImageLoader : Aspose.PSD.IImageLoader
{
    private Aspose.PSD.LoadOptions loadOptions;

    /// <summary>
    /// Encoding looked up once by a name from the string table; every signature comparison decodes
    /// bytes with it.
    /// </summary>
    private static readonly Encoding DefaultFileFormatProductionEncoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461));

    /// <summary>
    /// The last four markers are the same strings as PostscriptSignatures, so a PostScript
    /// signature at the first '%' already passes the DOS EPS check.
    /// </summary>
    private static readonly string[] HeaderComments = new string[7]
    {
        StringTable.DecodeString(2109671492),
        StringTable.DecodeString(2109671545),
        StringTable.DecodeString(2109673362),
        "%!PS-Adobe-",
        "%!PS-Display",
        "%!PS-Illustrator",
        "%!PostScript"
    };

    private static readonly string[] PostscriptSignatures = new string[4]
    {
        "%!PS-Adobe-",
        "%!PS-Display",
        "%!PS-Illustrator",
        "%!PostScript"
    };

    public static bool IsAiFile(Aspose.PSD.StreamContainer streamContainer)
    {
        if (streamContainer == null)
            throw new ArgumentNullException(nameof(streamContainer));
        // A stream of 14 bytes or fewer is rejected before anything is read.
        if (streamContainer.Length <= 14)
        {
            return false;
        }
        var position = streamContainer.Position;
        try
        {
            streamContainer.Position = 0;
            if (CheckDosEps(streamContainer))
            {
                return true;
            }
            if (CheckPostscript(streamContainer))
            {
                return true;
            }
            return false;
        }
        finally
        {
            streamContainer.Position = position;
        }
    }

    public Aspose.PSD.Image Load(Aspose.PSD.StreamContainer stream, Aspose.PSD.LoadOptions options)
    {
        this.loadOptions = options;
        AiFormatVersion version = FormatVersion(stream);
        IAiLoader processor = PostscriptProcessors.GetProcessor(version);
        RasterImageBase document = processor.LoadDocument(stream, this.loadOptions, version);
        AiImage image = this.Init(document);
        return image;
    }

    #region CheckFileFormat

    private static bool CheckDosEps(Aspose.PSD.StreamContainer stream)
    {
        int resultPosition;
        byte[] buffer = new byte[200];
        stream.Read(buffer);
        string str = DefaultFileFormatProductionEncoding.GetString(buffer, 0, buffer.Length);

        resultPosition = str.IndexOf('%');
        if (resultPosition == -1)
            return false;

        // The character index of '%' is reused as a byte position. For example, '%' at index 30
        // means each candidate marker is read from byte 30, and the stream is rewound there after
        // every mismatch.
        stream.Position = resultPosition;
        foreach (string headerComment in HeaderComments)
        {
            byte[] destinationArray = new byte[headerComment.Length];
            stream.Read(destinationArray);
            string strHeaderComment = DefaultFileFormatProductionEncoding.GetString(destinationArray, 0, destinationArray.Length);
            if (strHeaderComment == headerComment)
            {
                return true;
            }
            stream.Position = resultPosition;
        }
        return false;
    }

    private static bool CheckPostscript(Aspose.PSD.StreamContainer streamContainer)
    {
        foreach (string s in PostscriptSignatures)
        {
            byte[] buffer = new byte[s.Length];
            streamContainer.Read(buffer);
            string strAdobeSignature = DefaultFileFormatProductionEncoding.GetString(buffer, 0, buffer.Length);
            if (strAdobeSignature == s)
            {
                // A matching signature is not enough on its own; the answer is whatever
                // CanReadPastMarkers reports for the header comments.
                return StreamHelper2.CanReadPastMarkers(streamContainer, HeaderComments, DefaultFileFormatProductionEncoding);
            }
            // Each remaining signature is read again from the start of the stream.
            streamContainer.Position = 0L;
        }
        return false;
    }

    #endregion

    private static Aspose.PSD.FileFormats.Ai.AiFormatVersion FormatVersion(Aspose.PSD.StreamContainer streamContainer, bool allowToCheckSignature = true)
    {
        // The version comes from the first header line, stripped of carriage returns and
        // surrounding whitespace.
        string line = PsdStringReader.ReadHeaderLine(streamContainer);
        char[] charArray = new char[1] { '\r' };
        string strSignature = line.Trim(charArray)
                                .Trim();

        // A line containing both EPSF and PS-Adobe anywhere wins before the first-word match; both
        // searches use the invariant culture.
        if (strSignature.IndexOf("EPSF", StringComparison.InvariantCulture) >= 0 &&
            strSignature.IndexOf("PS-Adobe", StringComparison.InvariantCulture) >= 0)
        {
            return AiFormatVersion.PsAdobeEpsf;
        }

        string str2 = strSignature;
        char[] separator = new[] { ' ' };
        // Only the text before the first space is matched, e.g. 'AdobeIllustrator3 extra' gives
        // PsAdobe30.
        string firstWord = str2.Split(separator)[0];
        string strFirst;
        if ((strFirst = firstWord) != null)
        {
            switch (strFirst)
            {
                case "PsAdobe20EPSF-1.2":
                    return AiFormatVersion.PsAdobe20;
                case "AdobeIllustrator2":
                case "AdobeIllustrator3":
                    return AiFormatVersion.PsAdobe30;
                case "PDF-1.4":
                    return AiFormatVersion.Pdf14;
                case "PDF-1.5":
                    return AiFormatVersion.Pdf15;
                case "PDF-1.6":
                    return AiFormatVersion.Pdf16;
                case "PDF-1.7":
                    return AiFormatVersion.Pdf17;
            }
        }
        if (allowToCheckSignature)
        {
            // On no match the stream moves back one byte and a header line is read and matched
            // again, once only; a second miss throws AiParseException.
            streamContainer.Position -= 1L;
            return FormatVersion(streamContainer, false);
        }
        throw new AiParseException("CoreExceptions.FileFormatException");
    }

    private AiImage Init(RasterImageBase document)
    {
        // The loader itself and the document are passed as arguments, and the member's result is
        // cast directly to AiImage, so any other non-null result throws InvalidCastException.
        object[] args = new object[] { this, document };
        return (AiImage)EmbeddedResourceHost.GetHostInstance().InvokeMember(EmbeddedResourceHost.GetResourceStream(), "D-'_:;c6IU", args);
    }
}
