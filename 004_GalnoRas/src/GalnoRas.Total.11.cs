/// <summary>
/// Holds several unrelated types: a CSS `max-width` value, a version-style header, the `cite`
/// element, a certificate binding, GOST key parameters, an enum-description table, stream helpers,
/// a tagged binary record writer and two document views. OutlineCoordinate stores a one-byte kind
/// plus a Length that only kind 1 uses, and serializes through HtmlSerializer. BinaryRecordWriter
/// writes one tag byte before most values, then the raw bytes from BitConverter. StreamFormatHelper
/// runs format detection and then rewinds the stream for the next reader. PresentationSlideView
/// renders a slide to HTML in memory, falling back to default options if the configured ones throw.
/// </summary>
internal struct OutlineCoordinate : ICssLengthValue, IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<OutlineCoordinate> {
    public const string Name = "max-width";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Length value;
    /// <summary>
    /// Keyword kinds keep a unitless-zero Length, so equality and hashing for them depend only on
    /// the kind byte.
    /// </summary>
    private OutlineCoordinate(byte kind) {
        this.kind = kind;
        value = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero;
    }
    /// <summary>
    /// This is the only constructor that sets kind 1; FromLength is the public way to reach it.
    /// </summary>
    private OutlineCoordinate(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length) {
        kind = 1;
        value = length;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OutlineCoordinate Initial = new OutlineCoordinate((byte)0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OutlineCoordinate Inherit = new OutlineCoordinate((byte)2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OutlineCoordinate Unset = new OutlineCoordinate((byte)3);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OutlineCoordinate Auto = new OutlineCoordinate((byte)4);
    [System.Runtime.CompilerServices.SpecialName]
    public string PropertyName() {
        return Name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid() {
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public CssValueKind ValueKind() {
        return CssValueKind.MaxWidth;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsNone() {
        return kind == 0;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsCssWideKeyword() {
        if (kind >= 2) {
            return kind <= 4;
        }
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsZero() {
        return kind == 1;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public GalnoRas.Editor.HtmlCss.Css.DataTypes.Length GetLength() {
        if (!IsZero()) {
            throw new System.InvalidOperationException("Current value is not a length-defined");
        }
        return value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetValueText() {
        switch (kind) {
        default:
            break;
        case 0:
            return "none";
        case 1:
            return value.SerializeDefault();
        case 2:
            return "inherit";
        case 3:
            return "initial";
        case 4:
            return "unset";
        }
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }
    public string ToCssString(IStringAttributes attributes) {
        return HtmlSerializer.FormatCssDeclaration(Name, GetValueText(), attributes);
    }
    public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer) {
        HtmlSerializer.WriteCssDeclaration(Name, GetValueText(), attributes, writer);
    }
    public bool Equals(OutlineCoordinate other) {
        if (kind != other.kind) {
            return false;
        }
        return value == other.value;
    }
    /// <summary>
    /// The argument is typed as IValueItem, so this resolves to Equals(object); it is true only for
    /// a boxed OutlineCoordinate with the same kind and length.
    /// </summary>
    bool System.IEquatable<IValueItem>.Equals(IValueItem other) {
        return Equals(other);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (!(obj is OutlineCoordinate)) {
            return false;
        }
        return Equals((OutlineCoordinate)obj);
    }
    /// <summary>
    /// Multiplying by the odd constant spreads the kind before XOR; for kind 1 the left side is 1 *
    /// 397 = 397, then XORed with the length hash.
    /// </summary>
    public override int GetHashCode() {
        int num = kind.GetHashCode() * 397;
        GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length = value;
        return num ^ length.GetHashCode();
    }
    public static bool operator ==(OutlineCoordinate left, OutlineCoordinate right) {
        return left.Equals(right);
    }
    public static bool operator !=(OutlineCoordinate left, OutlineCoordinate right) {
        return !left.Equals(right);
    }
    /// <summary>
    /// A length whose UnitType is 0 is rejected with ArgumentOutOfRangeException, so every value
    /// this method builds has a non-zero unit type.
    /// </summary>
    public static OutlineCoordinate FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length) {
        if ((int)length.UnitType == 0) {
            throw new System.ArgumentOutOfRangeException("length");
        }
        return new OutlineCoordinate(length);
    }
}
/// <summary>
/// Plain holder for a label and three unsigned parts; each getter and setter pair reads or writes
/// its own field with no checks, and unset parts stay 0.
/// </summary>
internal sealed class IRecordHeader {
    private string label;
    private uint major;
    private uint minor;
    private uint build;
    public string Label() {
        return label;
    }
    public void Label(string value) {
        label = value;
    }
    public uint Major() {
        return major;
    }
    public void Major(uint value) {
        major = value;
    }
    public uint Minor() {
        return minor;
    }
    public void Minor(uint value) {
        minor = value;
    }
    public uint Build() {
        return build;
    }
    public void Build(uint value) {
        build = value;
    }
}
internal sealed class CiteElement : ParentElement {
    public const string TagName = "cite";
    [System.Runtime.CompilerServices.SpecialName]
    public override string __nf4deaff15f475253b420a0a0() {
        return TagName;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ElementCategory GetNodeType() {
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ElementCategory ContentCategory() {
        return ElementCategory.Phrasing;
    }
    /// <summary>
    /// Only attributes are copied into the new element here; this method does not copy child nodes.
    /// </summary>
    protected internal override CssNodeBase CloneNode() {
        CiteElement clone = new CiteElement();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
/// <summary>
/// The certificate is stored through Certificate and read back through SigningCertificate; it stays
/// null until set.
/// </summary>
internal sealed class SignatureCertificate : StyleSourceBinding, ICertificateHolder {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Security.Cryptography.X509Certificates.X509Certificate2 certificate;
    [System.Runtime.CompilerServices.SpecialName]
    public System.Security.Cryptography.X509Certificates.X509Certificate2 SigningCertificate() {
        return certificate;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void Certificate(System.Security.Cryptography.X509Certificates.X509Certificate2 value) {
        certificate = value;
    }
    /// <summary>
    /// Installs the CertificateLoader from TypeCache as the content handler whenever preparation
    /// runs.
    /// </summary>
    internal override void OnPrepare() {
        SetContentHandler(TypeCache<CertificateLoader>.GetOrCreate());
    }
}
internal abstract class Gost3410KeyParameters : FlagHolder {
    private readonly ThreeValueKey publicKeyParams;
    private readonly ObjectIdentifier paramSetId;
    /// <summary>
    /// The paramSetId field stays null for objects built from explicit parameters, so ParamSetId
    /// returns null for them.
    /// </summary>
    protected Gost3410KeyParameters(bool isCritical, ThreeValueKey publicKeyParamSet)
        : base(isCritical) {
        publicKeyParams = publicKeyParamSet;
    }
    /// <summary>
    /// LookupParameters runs before any field is set, so a null or unknown OID throws before the
    /// object is built.
    /// </summary>
    protected Gost3410KeyParameters(bool isCritical, ObjectIdentifier publicKeyParamSet)
        : base(isCritical) {
        publicKeyParams = LookupParameters(publicKeyParamSet);
        paramSetId = publicKeyParamSet;
    }
    public ThreeValueKey PublicKeyParams() {
        return publicKeyParams;
    }
    public ObjectIdentifier ParamSetId() {
        return paramSetId;
    }
    /// <summary>
    /// A null OID throws ArgumentNullException; an OID that OidRegistry2.bbwa does not resolve
    /// throws ArgumentException. A match is copied into a ThreeValueKey as prime, subgroup order
    /// and generator, in that order.
    /// </summary>
    private static ThreeValueKey LookupParameters(ObjectIdentifier oid) {
        if (oid == null) {
            throw new System.ArgumentNullException("publicKeyParamSet");
        }
        Gost3410Parameters parameters = OidRegistry2.bbwa(oid);
        if (parameters == null) {
            throw new System.ArgumentException("OID is not a valid CryptoPro public key parameter set", "publicKeyParamSet");
        }
        return new ThreeValueKey(parameters.GetPrime(), parameters.GetSubgroupOrder(), parameters.GetGenerator());
    }
}
internal sealed class ISOSpeedIncrementsInterpreter : EnumValueInterpreter3<int> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> Descriptions = new System.Collections.Generic.Dictionary<int, string> {
        [0] = "1/3 Stop",
        [1] = "1 Stop"
    };
}
internal static class StreamFormatHelper {
    /// <summary>
    /// Detection reads from the stream, so it is rewound afterwards for the next reader; on a
    /// stream that cannot seek, the bytes detection consumed stay consumed.
    /// </summary>
    internal static DocumentFormat2 ReadDocument(System.IO.Stream stream) {
        StreamSource c = new StreamSource(stream);
        FileFormatDetector dec = new FileFormatDetector();
        DocumentFormat2 result = dec.DetectBasic(c);
        RewindStream(stream);
        return result;
    }
    /// <summary>
    /// A null or non-seekable stream is left as it is rather than throwing.
    /// </summary>
    internal static void RewindStream(System.IO.Stream stream) {
        if (stream != null && stream.CanSeek) {
            stream.Seek(0L, System.IO.SeekOrigin.Begin);
        }
    }
}
internal sealed class BinaryRecordWriter {
    private readonly System.IO.Stream output;
    internal BinaryRecordWriter(System.IO.Stream output) {
        this.output = output;
    }
    internal void WriteByte(byte value) {
        output.WriteByte(value);
    }
    /// <summary>
    /// Writes one byte at a time through the stream, so large arrays produce many single-byte
    /// calls.
    /// </summary>
    internal void WriteBytes(byte[] values) {
        WriteBytes(values, 0, values.Length);
    }
    internal void WriteBytes(byte[] values, int index, int count) {
        for (int i = index; i < index + count; i++) {
            output.WriteByte(values[i]);
        }
    }
    /// <summary>
    /// Each char is cast to a byte, so one byte is written per char and any char above 255 keeps
    /// only its low 8 bits.
    /// </summary>
    internal void WriteAscii(string value) {
        for (int i = 0; i < value.Length; i++) {
            output.WriteByte((byte)value[i]);
        }
    }
    /// <summary>
    /// The length is the char count, which matches the bytes WriteAscii emits; a string longer than
    /// 65535 chars wraps when cast to ushort.
    /// </summary>
    internal void WriteString(string value) {
        WriteArrayHeader((byte)200, (ushort)value.Length);
        WriteAscii(value);
    }
    /// <summary>
    /// Convert.ToInt16 rounds to even and throws OverflowException outside the short range; for
    /// example 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    internal void WritePoint(System.Drawing.PointF value) {
        short x = System.Convert.ToInt16(value.X);
        short y = System.Convert.ToInt16(value.Y);
        WriteShortPair(x, y);
    }
    internal void WriteSize(System.Drawing.SizeF value) {
        short width = System.Convert.ToInt16(value.Width);
        short height = System.Convert.ToInt16(value.Height);
        WriteShortPair(width, height);
    }
    /// <summary>
    /// Negative sizes or sizes above 65535 make Convert.ToUInt16 throw OverflowException.
    /// </summary>
    internal void WriteUnsignedSize(System.Drawing.SizeF value) {
        ushort width = System.Convert.ToUInt16(value.Width);
        ushort height = System.Convert.ToUInt16(value.Height);
        WriteUShortPair(width, height);
    }
    /// <summary>
    /// Writes the right and bottom edges rather than width and height; X = 10 and Width = 5.4 give
    /// a right edge of 15.4, which rounds to 15.
    /// </summary>
    internal void WriteRectangle(System.Drawing.RectangleF value) {
        output.WriteByte(227);
        WriteRawShort(System.Convert.ToInt16(value.X));
        WriteRawShort(System.Convert.ToInt16(value.Y));
        WriteRawShort(System.Convert.ToInt16(value.X + value.Width));
        WriteRawShort(System.Convert.ToInt16(value.Y + value.Height));
    }
    internal void WriteEnum(RecordCode op) {
        WriteByte((byte)op);
    }
    /// <summary>
    /// Despite its name the parameter is written as the value itself, after tag byte 192.
    /// </summary>
    internal void WriteTaggedByte(byte valueType) {
        output.WriteByte(192);
        output.WriteByte(valueType);
    }
    internal void WriteUShort(ushort value) {
        output.WriteByte(193);
        WriteRawUShort(value);
    }
    internal void WriteShort(short value) {
        output.WriteByte(195);
        WriteRawShort(value);
    }
    internal void WriteUShortPair(ushort x, ushort y) {
        output.WriteByte(209);
        WriteRawUShort(x);
        WriteRawUShort(y);
    }
    internal void WriteShortPair(short x, short y) {
        output.WriteByte(211);
        WriteRawShort(x);
        WriteRawShort(y);
    }
    internal void WriteUInt(uint value) {
        output.WriteByte(194);
        WriteRawUInt(value);
    }
    internal void WriteFloat(float value) {
        output.WriteByte(197);
        WriteRawFloat(value);
    }
    internal void WriteFloatPair(float x, float y) {
        output.WriteByte(213);
        WriteRawFloat(x);
        WriteRawFloat(y);
    }
    /// <summary>
    /// The elements go through WriteInt, so each one is 4 raw bytes with no per-element tag.
    /// </summary>
    internal void WriteIntArray(int[] values) {
        WriteArrayHeader(202, (ushort)values.Length);
        for (int i = 0; i < values.Length; i++) {
            WriteInt(values[i]);
        }
    }
    internal void WriteUShortArray(ushort[] values) {
        WriteArrayHeader(201, (ushort)values.Length);
        for (int i = 0; i < values.Length; i++) {
            WriteRawUShort(values[i]);
        }
    }
    internal void WriteByteArray(byte[] values) {
        WriteArrayHeader(200, (ushort)values.Length);
        for (int i = 0; i < values.Length; i++) {
            WriteByte(values[i]);
        }
    }
    /// <summary>
    /// Unlike WriteByteArray, the length here is a raw 4-byte int from WriteInt with no tag, so
    /// arrays longer than 65535 bytes keep their full count.
    /// </summary>
    internal void WriteRawByteArray(byte[] values) {
        output.WriteByte(250);
        WriteInt(values.Length);
        for (int i = 0; i < values.Length; i++) {
            WriteByte(values[i]);
        }
    }
    internal void WriteEnumValue(RecordMarker drawingAttribute) {
        output.WriteByte(248);
        output.WriteByte((byte)drawingAttribute);
    }
    /// <summary>
    /// Emits exactly 16 bytes: one byte, a space, 10 chars of "HP-PCL XL;", 2 of "2;", 1 of "0" and
    /// a line-feed byte; WriteStream depends on this count.
    /// </summary>
    internal void WriteHeader() {
        WriteByte(41);
        WriteAscii(" ");
        WriteAscii("HP-PCL XL;");
        WriteAscii("2;");
        WriteAscii("0");
        WriteByte(10);
    }
    /// <summary>
    /// The prefix count is the stream length plus the 16 header bytes; a 100-byte stream gives 116.
    /// GetBuffer can be longer than Length, so only count bytes are copied, and it throws
    /// UnauthorizedAccessException if the buffer is not exposable.
    /// </summary>
    internal void WriteStream(System.IO.MemoryStream stream) {
        int count = (int)stream.Length;
        WriteByte(250);
        WriteInt(count + 16);
        WriteHeader();
        WriteBytes(stream.GetBuffer(), 0, count);
    }
    /// <summary>
    /// BitConverter uses the machine's byte order, so all raw numeric writes follow the platform's
    /// endianness.
    /// </summary>
    private void WriteRawFloat(float value) {
        WriteBytes(System.BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Unlike WriteUInt and WriteShort, this writes no tag byte, which is why it also serves as the
    /// length field in the 250-tagged blocks.
    /// </summary>
    internal void WriteInt(int value) {
        WriteBytes(System.BitConverter.GetBytes(value));
    }
    private void WriteRawUInt(uint value) {
        WriteBytes(System.BitConverter.GetBytes(value));
    }
    private void WriteRawUShort(ushort value) {
        WriteBytes(System.BitConverter.GetBytes(value));
    }
    private void WriteRawShort(short value) {
        WriteBytes(System.BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Every array header is the element-type byte, tag 193 and a 2-byte unsigned count, so lengths
    /// above 65535 are truncated by the callers' casts.
    /// </summary>
    private void WriteArrayHeader(byte type, ushort length) {
        output.WriteByte(type);
        output.WriteByte(193);
        WriteRawUShort(length);
    }
}
internal sealed class ImageDocument3 : ImageFrameSource {
    internal ImageDocument3(ConversionLoader converterSettings, IConverter image)
        : base(converterSettings, image) {
        // This sets a process-wide SelneNo default, so it also affects later image loads in
        // the same process. A null or empty DefaultFont leaves the current default unchanged.
        if (converterSettings.GetLoadOptions() is GalnoRas.Conversion.Options.Load.BaseImageLoadOptions baseImageLoadOptions && !string.IsNullOrEmpty(baseImageLoadOptions.DefaultFont)) {
            SelneNo.FontSettings.DefaultFontName = baseImageLoadOptions.DefaultFont;
        }
    }
    /// <summary>
    /// Loads the image through LoaderFactory2 and stores the result in brsu; GetDocumentInfo does
    /// not read brsu itself.
    /// </summary>
    public override void Convert() {
        brsu = LoaderFactory2.LoadImage(__nf535f5d83734048b6c50da68());
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override GalnoRas.Conversion.Contracts.IDocumentInfo GetDocumentInfo() {
        return new GalnoRas.Conversion.Contracts.ImageDocumentInfo(brsy(), __nb889c596640aff37eda92552(), __nec4a2e58203853ced1825109());
    }
}
internal sealed class PresentationSlideView : HtmlViewerBase {
    private Aspose.Slides.Export.HtmlOptions htmlOptions;
    private readonly NotesPageRenderer renderer;
    private NotesPageRenderer Renderer() {
        return renderer;
    }
    /// <summary>
    /// The renderer maps the view's zero-based page to a presentation index, and adding 1 gives the
    /// one-based number SavePage passes to Save.
    /// </summary>
    protected internal override void WritePage(int zeroIndexedPageNumber, System.IO.Stream outputStream) {
        int num = Renderer().GetPresentationPageIndex(zeroIndexedPageNumber) + 1;
        SavePage(outputStream, num);
    }
    /// <summary>
    /// When cqnc() is true, the requested page is replaced by every page GetVisiblePageNumbers
    /// returns, so the output covers those pages instead of one.
    /// </summary>
    private void SavePage(System.IO.Stream stream, int pageNumber) {
        int[] numArray = new int[1] { pageNumber };
        if (ConversionOptions.cqnc()) {
            numArray = Renderer().GetVisiblePageNumbers();
        }
        // Rendering goes into a memory buffer first so that a failed attempt never leaves partial
        // HTML in the caller's stream.
        System.IO.MemoryStream buffer = new System.IO.MemoryStream();
        try {
            Renderer().GetDocument().Save(buffer, numArray, Aspose.Slides.Export.SaveFormat.Html, GetHtmlOptions());
        } catch {
            buffer.SetLength(0);
            Renderer().GetDocument().Save(buffer, numArray, Aspose.Slides.Export.SaveFormat.Html);
        }
        buffer.WriteTo(stream);
    }
    /// <summary>
    /// Options are built once on first use and reused for every later page of this view.
    /// </summary>
    private Aspose.Slides.Export.HtmlOptions GetHtmlOptions() {
        if (htmlOptions == null) {
            htmlOptions = CreateHtmlOptions();
        }
        return htmlOptions;
    }
    private Aspose.Slides.Export.HtmlOptions CreateHtmlOptions() {
        Aspose.Slides.Export.HtmlOptions html_OPTIONS = CreateBaseHtmlOptions();
        // Hidden slides are always shown, and the comment, notes and responsive settings below
        // only add to the base options.
        html_OPTIONS.ShowHiddenSlides = true;
        html_OPTIONS.PicturesCompression = ConversionOptions.PresentationOptions.Resolution.cqsb();
        html_OPTIONS.DefaultRegularFont = ConversionOptions.DefaultFontName;
        if (ConversionOptions.RenderComments) {
            html_OPTIONS.NotesCommentsLayouting.CommentsPosition = Aspose.Slides.Export.CommentsPositions.Right;
            html_OPTIONS.NotesCommentsLayouting.ShowCommentsByNoAuthor = true;
        }
        if (ConversionOptions.RenderNotes) {
            html_OPTIONS.NotesCommentsLayouting.NotesPosition = Aspose.Slides.Export.NotesPositions.BottomFull;
        }
        if (ConversionOptions.RenderResponsive) {
            html_OPTIONS.SvgResponsiveLayout = true;
        }
        return html_OPTIONS;
    }
    /// <summary>
    /// Exactly one formatter is chosen, in priority order: ForPrinting first, then ExcludeFonts,
    /// then the two FontsToExclude cases, so printing overrides the font settings.
    /// </summary>
    private Aspose.Slides.Export.HtmlOptions CreateBaseHtmlOptions() {
        if (ConversionOptions.ForPrinting) {
            return new Aspose.Slides.Export.HtmlOptions {
                HtmlFormatter = Aspose.Slides.Export.HtmlFormatter.CreateCustomFormatter(new NullHtmlFormattingController())
            };
        }
        if (ConversionOptions.ExcludeFonts) {
            return new Aspose.Slides.Export.HtmlOptions {
                HtmlFormatter = Aspose.Slides.Export.HtmlFormatter.CreateCustomFormatter(new SlideHtmlController())
            };
        }
        // SlideStartHtmlWriter is built with no arguments when None reports no entries; otherwise
        // the last branch passes the FontsToExclude entries as an array.
        if (SequenceExtensions.None<string>(ConversionOptions.FontsToExclude)) {
            return new Aspose.Slides.Export.HtmlOptions {
                HtmlFormatter = Aspose.Slides.Export.HtmlFormatter.CreateCustomFormatter(new SlideStartHtmlWriter())
            };
        }
        return new Aspose.Slides.Export.HtmlOptions {
            HtmlFormatter = Aspose.Slides.Export.HtmlFormatter.CreateCustomFormatter(new SlideStartHtmlWriter(ConversionOptions.FontsToExclude.ToArray()))
        };
    }
}
