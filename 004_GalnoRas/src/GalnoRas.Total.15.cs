/// <summary>
/// Adds an SVG text watermark to HTML pages and holds several small, separate helpers. The helpers
/// cover a header-only stream serializer, a big-endian in-memory buffer base, text and
/// presentation-loading utilities, a tar archive container, an RSA private key sequence, a
/// single-byte code point reader and an ID3v2 attached-picture frame parser. In the renderer,
/// FormatIndexed inserts a CSS block, a watermark div and a page-wide wrapper div. It then fills
/// every {placeholder} from the watermark settings and the page number. In the tar container,
/// LoadItems fills the name-to-entry map that OpenEntry later reads, so items must be loaded before
/// any entry is opened.
/// </summary>
internal sealed class WatermarkHtmlRenderer : IStringFormatter
{
    /// <summary>
    /// Only the keys are read here: a page number present in the map counts as rotated, whatever
    /// rotation it holds.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, GalnoRas.Viewer.Options.Rotation> rotations;
    private readonly GalnoRas.Viewer.Options.Watermark watermark;

    public WatermarkHtmlRenderer(GalnoRas.Viewer.Options.Watermark watermark, System.Collections.Generic.Dictionary<int, GalnoRas.Viewer.Options.Rotation> rotations)
    {
        this.rotations = rotations;
        this.watermark = watermark;
    }

    private GalnoRas.Viewer.Options.Watermark GetWatermark()
    {
        return watermark;
    }

    /// <summary>
    /// Returns the page HTML with the watermark markup spliced in. Each insertion searches the
    /// already modified string, so the insertion order decides where later tags land.
    /// </summary>
    public string FormatIndexed(int pageNumber, string html)
    {
        string result, styles;
        int insertIndex, divIndex, height, styleIndex, headIndex, bodyEndIndex;
        bool withStyleTags;
        int styleEndIndex;
        bool isRotated = HasRotation(pageNumber);
        withStyleTags = true;
        if (html == null)
        {
            throw new System.ArgumentNullException("html");
        }
        // The fixed 1366x768 size becomes the SVG viewBox and is the basis for turning the
        // measured text height into a percentage.
        int width = 1366;
        height = 768;
        result = html;
        styleIndex = 0;
        headIndex = result.IndexOf("</head>", System.StringComparison.InvariantCultureIgnoreCase);
        // A </head> at index 0 is treated the same as no head, and the CSS is then inserted at the
        // very start of the document.
        if (headIndex > 0)
        {
            // Only the part before </head> is searched. When a </style> is found, the rules go
            // just before it, inside the existing style element, which is why their own tags are
            // stripped below.
            styleEndIndex = result.Substring(0, headIndex).IndexOf("</style>", System.StringComparison.InvariantCultureIgnoreCase);
            if (styleEndIndex > 0)
            {
                styleIndex = styleEndIndex;
                withStyleTags = false;
            }
            else
            {
                styleIndex = headIndex;
            }
        }
        // Rotated pages get position: inherit instead of absolute for the watermark layer;
        // {prefix} and {font-family} stay as placeholders until the final replacement pass.
        styles = "\r\n            <style>\r\n                .{prefix} { position: relative; }\r\n                .slide { position: relative; }\r\n                .{prefix}-watermark {\r\n                    align-items: center;\r\n                    justify-content: center;\r\n                    left: 0px;\r\n                    display: -ms-flexbox;\r\n                    display: -webkit-flex;\r\n                    display: -ms-grid !important;\r\n                    display: flex;\r\n                    position: {page-position};\r\n                    top: 0px;\r\n                    height: 100%;\r\n                    width: 100%;\r\n                    z-index:9999;\r\n                    {font-family}\r\n                }\r\n            </style>".Replace("{page-position}", isRotated ? "inherit" : "absolute");
        if (!withStyleTags)
        {
            styles = styles.Replace("<style>", string.Empty);
            styles = styles.Replace("</style>", string.Empty);
        }
        result = result.Insert(styleIndex, styles);
        insertIndex = -1;
        // The watermark div goes right after the first opening div tag. Only when the page has no
        // div does it go after the body start tag.
        divIndex = result.IndexOf("<div", System.StringComparison.InvariantCultureIgnoreCase);
        if (divIndex >= 0)
        {
            divIndex = result.IndexOf(">", divIndex, System.StringComparison.InvariantCultureIgnoreCase);
            result = result.Insert(divIndex + 1, "<div class=\"{prefix}-watermark\">\r\n                <svg xmlns = \"http://www.w3.org/2000/svg\" version=\"1.1\" width=\"100%\" height=\"100%\" viewBox=\"0 0 {width} {height}\" \r\n                    style=\"position: absolute; top: 0; bottom: 0; opacity: {opacity};\">\r\n                    {message-block}\r\n                </svg>\r\n            </div>");
        }
        else
        {
            insertIndex = FindBodyContentStart(result);
            result = result.Insert(insertIndex, "<div class=\"{prefix}-watermark\">\r\n                <svg xmlns = \"http://www.w3.org/2000/svg\" version=\"1.1\" width=\"100%\" height=\"100%\" viewBox=\"0 0 {width} {height}\" \r\n                    style=\"position: absolute; top: 0; bottom: 0; opacity: {opacity};\">\r\n                    {message-block}\r\n                </svg>\r\n            </div>");
        }
        // The wrapper is located on the already modified string, so for a div-less page it opens
        // before the watermark div just inserted there. The wrapper gets position: relative
        // through the p{page} class, which gives the absolute watermark layer its frame.
        insertIndex = FindBodyContentStart(result);
        result = result.Insert(insertIndex, "<div class=\"{prefix}\">");
        bodyEndIndex = result.IndexOf("</body>", System.StringComparison.InvariantCultureIgnoreCase);
        // Without a </body>, the wrapper is closed at the very end of the string.
        if (bodyEndIndex < 0)
        {
            bodyEndIndex = result.Length;
        }
        result = result.Insert(bodyEndIndex, "</div>");
        string fontFamily;
        float fontSize;
        TextMetrics metrics = TextImageFactory.CreateWatermarkImage(GetWatermark(), width, height);
        // The text height becomes a percentage of the page height, halved to give a centre line.
        // For a height of 76.8 with the page height of 768, 768/100 is 7.68 and 76.8/7.68 is 10,
        // so heightTop is 5 and heightBottom is 95.
        int heightTop = (int)(metrics.GetHeight() / (height / 100d) / 2d);
        int heightBottom = (int)(100d - metrics.GetHeight() / (height / 100d) / 2d);
        // The font name is HTML-encoded before it goes into CSS. An empty name makes the
        // {font-family} placeholder vanish rather than leave an empty declaration.
        fontFamily = string.IsNullOrEmpty(GetWatermark().FontName) ? string.Empty : string.Format("font-family: {0};", System.Net.WebUtility.HtmlEncode(GetWatermark().FontName));
        // Font size is emitted in viewport-height units; for example, a RelativeSize of 100
        // becomes 5vh.
        fontSize = GetWatermark().Size.RelativeSize / 20f;
        // {message-block} must be replaced before {color}, {font-size}, {message} and the height
        // placeholders, because the block it inserts contains those placeholders. The colour is
        // cast to Rgb24Color for the hex fill, while its alpha goes separately into {opacity}. The
        // prefix becomes p plus the page number, for example p3.
        result = result.Replace("{prefix}", string.Format("p{0}", pageNumber)).Replace("{message-block}", GetMessageBlock()).Replace("{color}", ((GalnoRas.Viewer.Drawing.Rgb24Color)GetWatermark().Color).ToHex()).Replace("{opacity}", GetOpacity()).Replace("{message}", System.Net.WebUtility.HtmlEncode(GetWatermark().Text)).Replace("{width}", width.ToString()).Replace("{height}", height.ToString()).Replace("{font-size}", string.Format("{0}vh", fontSize)).Replace("{height-top}", heightTop.ToString()).Replace("{height-bottom}", heightBottom.ToString()).Replace("{font-family}", fontFamily);
        return result;
    }

    /// <summary>
    /// Returns the index just after the body start tag, or the string length when no body tag is
    /// found, so callers always get a valid insertion point.
    /// </summary>
    private int FindBodyContentStart(string html)
    {
        string bodyTag = GetBodyTag(html);
        int index = html.IndexOf(bodyTag, System.StringComparison.InvariantCultureIgnoreCase);
        return index < 0 ? html.Length : index + bodyTag.Length;
    }

    private bool HasRotation(int pageNumber)
    {
        return rotations.ContainsKey(pageNumber);
    }

    private string GetBodyTag(string html)
    {
        // The pattern captures the whole opening tag including its attributes, so the insertion
        // lands after the closing angle bracket rather than inside the tag.
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("<body[^>]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        System.Text.RegularExpressions.Match match = regex.Match(html);
        if (!match.Success)
        {
            // The fallback literal is only found if the document really contains a bare <body>;
            // otherwise the caller falls back to the end of the string.
            return "<body>";
        }
        return match.Value;
    }

    /// <summary>
    /// Picks the SVG text fragment for the configured position. The left, centre and right variants
    /// use x of 5%, 50% and 95% with start, middle and end anchors; top variants use {height-top}
    /// and bottom variants use {height-bottom}.
    /// </summary>
    private string GetMessageBlock()
    {
        GalnoRas.Viewer.Options.Position position = GetWatermark().Position;
        switch (position)
        {
            case GalnoRas.Viewer.Options.Position.TopLeft:
                return "\r\n            <!-- Top Left -->\r\n            <text x=\"5%\" y=\"{height-top}%\"\r\n                  fill=\"{color}\"\r\n                  style=\"font-size:{font-size};\"\r\n                  text-anchor=\"start\"\r\n                  dominant-baseline=\"central\">\r\n                {message}\r\n            </text>";
            case GalnoRas.Viewer.Options.Position.TopCenter:
                return "\r\n            <!-- Top Center -->\r\n            <text x=\"50%\" y=\"{height-top}%\"\r\n                  fill=\"{color}\"\r\n                  style=\"font-size:{font-size};\"\r\n                  text-anchor=\"middle\"\r\n                  dominant-baseline=\"central\">\r\n                {message}\r\n            </text>";
            case GalnoRas.Viewer.Options.Position.TopRight:
                return "\r\n            <!-- Top Right -->\r\n            <text x=\"95%\" y=\"{height-top}%\"\r\n                  fill=\"{color}\"\r\n                  style=\"font-size:{font-size};\"\r\n                  text-anchor=\"end\"\r\n                  dominant-baseline=\"central\">\r\n                {message}\r\n            </text>";
            case GalnoRas.Viewer.Options.Position.BottomLeft:
                return "\r\n            <!-- Bottom Left -->\r\n            <text x=\"5%\" y=\"{height-bottom}%\"\r\n                  fill=\"{color}\"\r\n                  style=\"font-size:{font-size};\"\r\n                  text-anchor=\"start\"\r\n                  dominant-baseline=\"central\">\r\n                {message}\r\n            </text>";
            case GalnoRas.Viewer.Options.Position.BottomCenter:
                return "\r\n           <!-- Bottom Center -->\r\n            <text x=\"50%\" y=\"{height-bottom}%\" fill=\"{color}\" style=\"font-size:{font-size};\" text-anchor=\"middle\" dominant-baseline=\"central\">\r\n                {message}\r\n            </text>";
            case GalnoRas.Viewer.Options.Position.BottomRight:
                return "\r\n            <!-- Bottom Right -->\r\n            <text x=\"95%\" y=\"{height-bottom}%\"\r\n                  fill=\"{color}\"\r\n                  style=\"font-size:{font-size};\"\r\n                  text-anchor=\"end\"\r\n                  dominant-baseline=\"central\">\r\n                {message}\r\n            </text>";
            // Any position not listed, including values added to the enum later, gets the diagonal
            // layout. In it, scale(0.5) followed by translate(width, height) puts the origin at
            // 683,384, the centre of the 1366x768 viewBox. The text is then rotated -45 degrees
            // and scaled by 2 to undo the outer halving.
            default:
                return "\r\n            <!-- Diagonal -->\r\n            <g transform = \"scale(0.5,0.5)\" >\r\n                <g transform=\"translate({width}, {height})\" >\r\n                    <text x=\"0\" y=\"0\" fill=\"{color}\" style=\"font-size:{font-size};\" text-anchor=\"middle\" transform=\"rotate(-45) scale(2, 2)\" dominant-baseline=\"central\" >\r\n                        {message}\r\n                    </text>\r\n                </g>\r\n            </g>";
        }
    }

    private string GetOpacity()
    {
        GalnoRas.Viewer.Drawing.Argb32Color color = GetWatermark().Color;
        // Formats the alpha with at most three decimals through TextFormats.InvariantFormat; a
        // fractional alpha such as 0.5 is written as 0.5, not 0.500.
        return string.Format(TextFormats.InvariantFormat, "{0:0.###}", color.Alpha);
    }
}

internal sealed class ContentStreamWriter2 : ContentSerializer
{
    /// <summary>
    /// Writes only the header obtained from GetHeader to the stream.
    /// </summary>
    public override void Save(System.IO.Stream stream)
    {
        FileHeader header = GetHeader();
        header.Save(stream);
    }
}

internal abstract class BufferedWriterBase
{
    [MarkerAttribute2(true)]
    internal abstract void WriteBody(BigEndianWriter writer);

    /// <summary>
    /// Runs the subclass's WriteBody into a new MemoryStream and hands that stream to the caller,
    /// who then owns it and must dispose it. This method does not reset the stream's position.
    /// </summary>
    internal System.IO.MemoryStream CreateBuffer()
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        BigEndianWriter writer = new BigEndianWriter(stream);
        WriteBody(writer);
        return stream;
    }

    internal byte[] ToByteArray()
    {
        // MemoryStream.ToArray copies the entire contents whatever the current position, and the
        // using block releases the buffer afterwards.
        using (System.IO.MemoryStream stream = CreateBuffer())
        {
            return stream.ToArray();
        }
    }
}

internal static class DocumentHelpers
{
    /// <summary>
    /// Each pass halves every run of spaces, so the loop repeats until no pair remains. Five spaces
    /// become three, then two, then one. Only the space character is collapsed, and a null text
    /// throws on the first IndexOf.
    /// </summary>
    internal static string CollapseSpaces(string text)
    {
        string result = text;
        while (result.IndexOf("  ", System.StringComparison.Ordinal) != -1)
        {
            result = result.Replace("  ", " ");
        }
        return result;
    }

    /// <summary>
    /// Linear scan that returns true on the first match; an empty array gives false.
    /// </summary>
    internal static bool ContainsValue(int[] values, int value)
    {
        foreach (int item in values)
        {
            if (item == value)
            {
                return true;
            }
        }
        return false;
    }

    internal static Aspose.Slides.Presentation LoadPresentation(GalnoRas.Comparison.Document document)
    {
        try
        {
            // The stream is rewound because it may have been read before; the presentation is
            // built from its current position.
            document.Stream.Position = 0L;
            Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions();
            // The password is set only when one is given, so an empty string leaves the load
            // options untouched.
            if (!string.IsNullOrEmpty(document.Password))
            {
                loadOptions.Password = document.Password;
            }
            // The restriction flag is true when the license is either a trial or expired, and it
            // is passed along with the load options before loading.
            bool isRestricted = GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired;
            TypeInstanceLocator.CompareWithInstance(loadOptions, isRestricted);
            return new Aspose.Slides.Presentation(document.Stream, loadOptions);
        }
        catch (Aspose.Slides.PptUnsupportedFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new SlidesFormatException();
        }
        catch (Aspose.Slides.PptxUnsupportedFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new SlidesFormatException();
        }
        catch (Aspose.Slides.InvalidPasswordException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new InvalidPasswordException2();
        }
        catch (System.Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw;
        }
    }
}

internal sealed class TarContainer : ArchiveReader
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aspose.Zip.Tar.TarArchive archive;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<string, Aspose.Zip.Tar.TarEntry> entries;

    public TarContainer(System.IO.Stream stream, GalnoRas.Parser.Options.LoadOptions loadOptions, ContainerContext context) : base(context)
    {
        entries = new System.Collections.Generic.Dictionary<string, Aspose.Zip.Tar.TarEntry>();
        // The archive is read from the beginning of the stream, whatever position the caller left
        // it at.
        stream.Position = 0L;
        archive = new Aspose.Zip.Tar.TarArchive(PassThroughStreams.ReturnStream(stream));
        LazySingleton<SampleWriter>.GetInstance().ProcessString<Aspose.Zip.Tar.TarArchive>(archive, true, "");
    }

    /// <summary>
    /// Opens the stream as a zip archive and reports encryption only from its first entry. An empty
    /// archive or an IOException while opening gives false, and any other exception reaches the
    /// caller.
    /// </summary>
    public static bool IsEncryptedArchive(System.IO.Stream stream)
    {
        try
        {
            using (Aspose.Zip.Archive zipArchive = new Aspose.Zip.Archive(PassThroughStreams.ReturnStream(stream), null, null))
            {
                if (zipArchive.Entries.Count == 0)
                {
                    return false;
                }
                return zipArchive.Entries[0] is Aspose.Zip.ArchiveEntryEncrypted;
            }
        }
        catch (System.IO.IOException)
        {
            return false;
        }
    }

    protected override void ReleaseResources(bool disposing)
    {
        // The archive is disposed once and the field cleared, so repeated calls, and calls with
        // disposing false, do nothing further.
        if (disposing && archive != null)
        {
            archive.Dispose();
            archive = null;
        }
    }

    protected override System.Collections.Generic.IList<GalnoRas.Parser.Data.ContainerItem> LoadItems()
    {
        System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem> items = new System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem>();
        // Clearing first lets LoadItems be called again without keeping entries from an earlier
        // load.
        entries.Clear();
        foreach (Aspose.Zip.Tar.TarEntry entry in archive.Entries)
        {
            // Directory entries produce no item and cannot be opened through OpenEntry.
            if (entry.IsDirectory)
            {
                continue;
            }
            System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem> metadata = new System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem>();
            GalnoRas.Parser.Data.ContainerItem item = new GalnoRas.Parser.Data.ContainerItem((IContainerStream)this, entry.Name, System.Math.Min(long.MaxValue, entry.Length), metadata);
            items.Add(item);
            // Keys are upper-cased with the invariant culture. Two entries whose names differ only
            // in case both appear as items, but the later one replaces the earlier in the lookup
            // map.
            string key = item.FilePath.ToUpperInvariant();
            entries[key] = entry;
        }
        return new System.Collections.ObjectModel.ReadOnlyCollection<GalnoRas.Parser.Data.ContainerItem>(items);
    }

    /// <summary>
    /// The path is looked up exactly as given, so it must already be in the upper-invariant form
    /// stored by LoadItems. LoadItems must have run first, and an unknown path throws
    /// KeyNotFoundException.
    /// </summary>
    protected override System.IO.Stream OpenEntry(string path)
    {
        return entries[path].Open();
    }
}

internal sealed class RsaPrivateKeyStructure : AsnEncodable
{
    private readonly BigNumber modulus;
    private readonly BigNumber publicExponent;
    private readonly BigNumber privateExponent;
    private readonly BigNumber prime1;
    private readonly BigNumber prime2;
    private readonly BigNumber exponent1;
    private readonly BigNumber exponent2;
    private readonly BigNumber coefficient;

    public RsaPrivateKeyStructure(BigNumber modulus, BigNumber publicExponent, BigNumber privateExponent, BigNumber prime1, BigNumber prime2, BigNumber exponent1, BigNumber exponent2, BigNumber coefficient)
    {
        this.modulus = modulus;
        this.publicExponent = publicExponent;
        this.privateExponent = privateExponent;
        this.prime1 = prime1;
        this.prime2 = prime2;
        this.exponent1 = exponent1;
        this.exponent2 = exponent2;
        this.coefficient = coefficient;
    }

    /// <summary>
    /// Reads the nine-element RSA private key layout: a version, then modulus, public exponent,
    /// private exponent, the two primes, the two CRT exponents and the coefficient, at fixed
    /// indexes 0 to 8. Only version 0 is accepted.
    /// </summary>
    public RsaPrivateKeyStructure(EncodableSequence sequence)
    {
        BigNumber version = ((OctetStringWrapper)sequence[0]).ToBigInteger();
        if (version.IntValue() != 0)
        {
            throw new System.ArgumentException("wrong version for RSA private key");
        }
        modulus = ((OctetStringWrapper)sequence[1]).ToBigInteger();
        publicExponent = ((OctetStringWrapper)sequence[2]).ToBigInteger();
        privateExponent = ((OctetStringWrapper)sequence[3]).ToBigInteger();
        prime1 = ((OctetStringWrapper)sequence[4]).ToBigInteger();
        prime2 = ((OctetStringWrapper)sequence[5]).ToBigInteger();
        exponent1 = ((OctetStringWrapper)sequence[6]).ToBigInteger();
        exponent2 = ((OctetStringWrapper)sequence[7]).ToBigInteger();
        coefficient = ((OctetStringWrapper)sequence[8]).ToBigInteger();
    }

    public BigNumber GetModulus()
    {
        return modulus;
    }

    public BigNumber GetPublicExponent()
    {
        return publicExponent;
    }

    public BigNumber GetPrivateExponent()
    {
        return privateExponent;
    }

    public BigNumber GetPrime1()
    {
        return prime1;
    }

    public BigNumber GetPrime2()
    {
        return prime2;
    }

    public BigNumber GetExponent1()
    {
        return exponent1;
    }

    public BigNumber GetExponent2()
    {
        return exponent2;
    }

    public BigNumber GetCoefficient()
    {
        return coefficient;
    }

    /// <summary>
    /// Writes the same nine positions in the same order the sequence constructor reads them, with
    /// the version always 0, so the two must be kept in step.
    /// </summary>
    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[9];
        items[0] = new OctetStringWrapper(0);
        items[1] = new OctetStringWrapper(GetModulus());
        items[2] = new OctetStringWrapper(GetPublicExponent());
        items[3] = new OctetStringWrapper(GetPrivateExponent());
        items[4] = new OctetStringWrapper(GetPrime1());
        items[5] = new OctetStringWrapper(GetPrime2());
        items[6] = new OctetStringWrapper(GetExponent1());
        items[7] = new OctetStringWrapper(GetExponent2());
        items[8] = new OctetStringWrapper(GetCoefficient());
        return new DerSequence(items);
    }
}

internal sealed class Windows1252Decoder : ScannerBase
{
    protected override ParameterTable EncodeChar(char c)
    {
        return HtmlEntityTable.GetLetterEntities(c);
    }

    protected override bool CanEncodeChar(char c)
    {
        // The letter X is accepted in addition to whatever the base class allows.
        if (c == 'X')
        {
            return true;
        }
        return base.CanEncodeChar(c);
    }

    protected override bool IsAllowedChar(char c)
    {
        // ASCII digits are allowed in addition to the base class's set.
        if (base.IsAllowedChar(c))
        {
            return true;
        }
        return TextUtilities.IsAsciiDigit(c);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool HasFallback()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool IsByteBased()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int ReadNextCodePoint()
    {
        // End of input and a zero byte both return 65533 rather than a real character.
        if (IsEndOfInput())
        {
            return 65533;
        }
        int value = ReadNextByte();
        if (value == 0)
        {
            return 65533;
        }
        // Only the byte values listed here are remapped; the five values in 128 to 159 without a
        // case (129, 141, 143, 144, 157) fall through like every other byte.
        switch (value)
        {
            case 128: return 8364;
            case 130: return 8218;
            case 131: return 402;
            case 132: return 8222;
            case 133: return 8230;
            case 134: return 8224;
            case 135: return 8225;
            case 136: return 710;
            case 137: return 8240;
            case 138: return 352;
            case 139: return 8249;
            case 140: return 338;
            case 142: return 381;
            case 145: return 8216;
            case 146: return 8217;
            case 147: return 8220;
            case 148: return 8221;
            case 149: return 8226;
            case 150: return 8211;
            case 151: return 8212;
            case 152: return 732;
            case 153: return 8482;
            case 154: return 353;
            case 155: return 8250;
            case 156: return 339;
            case 158: return 382;
            case 159: return 376;
        }
        // Unlisted bytes are returned unchanged as code points, for example 65 returns 65, but
        // only while HasDecodingError reports false.
        if (!HasDecodingError())
        {
            return value;
        }
        return 65533;
    }
}

internal sealed class Id3V2PictureFrameReader : Id3FrameBase
{
    public override GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame CreateFrame()
    {
        int position;
        byte[] pictureData;
        // Frame layout is an encoding byte, a MIME type, a picture type byte, a description and
        // then the raw picture bytes. An empty frameData throws on this first index.
        GalnoRas.Metadata.Formats.Audio.ID3V2EncodingType encoding = (GalnoRas.Metadata.Formats.Audio.ID3V2EncodingType)frameData[0];
        // The MIME type is always decoded as ISO-8859-1 starting at offset 1, whatever encoding
        // the first byte declares. The returned position is taken as the index of the next field.
        string mimeType = Id3TextCodec.DecodeStringWithLength(frameData, GalnoRas.Metadata.Formats.Audio.ID3V2EncodingType.Iso88591, 1, out position);
        GalnoRas.Metadata.Formats.Audio.ID3V2AttachedPictureType pictureType = (GalnoRas.Metadata.Formats.Audio.ID3V2AttachedPictureType)frameData[position];
        int descriptionStart = position + 1;
        // The description, unlike the MIME type, uses the frame's declared encoding.
        string description = Id3TextCodec.DecodeStringWithLength(frameData, encoding, descriptionStart, out position);
        // Everything after the description belongs to the picture. A 20-byte frame whose
        // description ends at index 12 yields 8 picture bytes, and a description reaching the end
        // yields an empty array.
        pictureData = new byte[frameData.Length - position];
        System.Array.Copy(frameData, position, pictureData, 0, pictureData.Length);
        return new GalnoRas.Metadata.Formats.Audio.ID3V2AttachedPictureFrame(encoding, mimeType, pictureType, description, pictureData);
    }
}
