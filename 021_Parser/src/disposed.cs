/*
 * Groups several internal helpers of the document parser. BoolPair is a two-flag value with
 * equality, and HtmlDirectoryLoader opens each archive entry of a directory as an HTML source.
 * ArrayElement, IntValue and ByteValue are operands that copy or convert each other by a numeric
 * kind code. StringDecoder derives byte tables from a key. TocBuilder2 collects table-of-contents
 * entries by visiting a document, and FileInfoRecord describes one archive entry. FileTypeDetector
 * maps library load formats, names and extensions to parser file types and sniffs text and HTML
 * streams for XML or XHTML.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BoolPair : IEquatable<BoolPair> {
    readonly bool isEnabled;
    readonly bool isFallback;
    public BoolPair(bool isEnabled, bool isFallback) {
        this.isEnabled = isEnabled;
        this.isFallback = isFallback;
    }

    public static readonly BoolPair None = new BoolPair(false, false);
    public static readonly BoolPair FirstOnly = new BoolPair(true, false);
    public static readonly BoolPair SecondOnly = new BoolPair(false, true);
    public static readonly BoolPair Both = new BoolPair(true, true);

    public bool IsFirst() => isEnabled;
    public bool IsSecond() => isFallback;

    /// <summary>
    /// Reference equality handles the same instance and two nulls. A null left with a non-null
    /// right gives false, and a null right reaches Equals, which returns false.
    /// </summary>
    public static bool operator ==(BoolPair left, BoolPair right) {
        if (object.ReferenceEquals(left, right)) return true;
        if (left is null) return false;
        return left.Equals(right);
    }

    public static bool operator !=(BoolPair left, BoolPair right) => !(left == right);

    public bool Equals(BoolPair d) {
        if (d is null) return false;
        if (IsFirst() != d.IsFirst()) return false;
        return IsSecond() == d.IsSecond();
    }

    public override bool Equals(object d) => Equals(d as BoolPair);

    /// <summary>
    /// Boolean.GetHashCode gives 1 for true and 0 for false, so the OR yields only 0 or 1. None
    /// hashes to 0, and FirstOnly, SecondOnly and Both all hash to 1 (1|0, 0|1, 1|1).
    /// </summary>
    public override int GetHashCode() {
        bool b = IsFirst();
        int h = b.GetHashCode();
        b = IsSecond();
        return h | b.GetHashCode();
    }
}

internal sealed class HtmlDirectoryLoader : MultiSourceTextReader {
    private PackageDocument zipUtility;
    private ImageResourceContext fileLinkOptions;

    /// <summary>
    /// The base receives the file names of the archive location as its list of sources, together
    /// with the optional page limit.
    /// </summary>
    public HtmlDirectoryLoader(PackageDocument zipUtility, ArchiveLocation fileDescriptions, int? maxPageCount, FormattedTextOptions2 pass)
        : base(maxPageCount, fileDescriptions.GetFileNames(), pass) {
        this.zipUtility = zipUtility;
        this.fileLinkOptions = new ImageResourceContext(zipUtility);
    }

    /// <summary>
    /// Drops the package and image context before the base cleanup runs; TryAdvanceSource must not
    /// run after this.
    /// </summary>
    protected override void Dispose(bool disposing) {
        this.zipUtility = null;
        this.fileLinkOptions = null;
        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns false when the base has no further source. Otherwise it points the image context at
    /// the current entry's folder and opens that entry as HTML.
    /// </summary>
    protected override bool TryAdvanceSource() {
        if (!base.TryAdvanceSource())
            return false;

        // For an entry "a/b.html" the directory is "a" and the fixed suffix is appended. For a
        // top-level "b.html" the directory is empty, so the suffix is skipped and the value stays
        // empty.
        fileLinkOptions.apq(System.IO.Path.GetDirectoryName(CurrentSourceName()));
        if (!string.IsNullOrEmpty(fileLinkOptions.apq()))
            fileLinkOptions.apq(fileLinkOptions.apq() + ResourceStrings.azv(844097642));

        // The entry's stream is read from the package under the current source name and always
        // treated as HTML. The image context is the only non-null part of the conversion context.
        var reader = new WordProcessingReader(
            new SourceInfo(zipUtility.__n9f5fd41ccdedc4e1c088aa48(CurrentSourceName()), GalnoRas.Parser.Options.FileType.HTML),
            new ConversionContext(
                null,
                null,
                null,
                fileLinkOptions)
        );

        // The reader is disposed right after OpenSource returns or throws, so OpenSource has to
        // take whatever it needs from it before returning.
        try {
            OpenSource(reader);
        } finally {
            ((IDisposable)reader).Dispose();
        }

        return true;
    }
}

/// <summary>
/// Points at one slot of a shared array: Data is the array and Offset is the index read and written
/// by GetValue2/SetValue2.
/// </summary>
internal sealed class ArrayElement : TypedItem {
    private Array values;
    private long length;

    public Array Data() => values;
    public void Data(Array values) => this.values = values;

    public long Offset() => length;
    public void Offset(long length) => this.length = length;

    public override object GetValue2() => values.GetValue(length);

    public override void SetValue2(object value) {
        values.SetValue(value, length);
    }

    /// <summary>
    /// The kind code is copied from the source first. Only kind 24 is accepted, and it shares the
    /// source's array reference rather than copying the elements. Any other kind throws
    /// ArgumentOutOfRangeException after the kind code has already been overwritten.
    /// </summary>
    public override OperandBase Assign(OperandBase d) {
        azl(d.evh());
        switch (d.azl()) {
            case 24: {
                var a = (ArrayElement)d;
                this.Data(a.Data());
                this.Offset(a.Offset());
                this.SetValueType(a.GetValueType());
                break;
            }

            default: throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    /// <summary>
    /// The clone refers to the same array, so writes through either element land in the same slot.
    /// </summary>
    public override OperandBase Clone() {
        var d = new ArrayElement();
        d.Data(this.values);
        d.Offset(this.length);
        d.SetValueType(this.GetValueType());
        d.azl(this.evh());
        return d;
    }

    /// <summary>
    /// Two elements match only when they refer to the very same array instance at the same offset.
    /// Equal contents in different arrays do not match, and a non-ArrayElement argument fails the
    /// cast.
    /// </summary>
    public override bool Matches(TypedItem a) {
        var d = (ArrayElement)a;
        return Offset() == d.Offset()
               && ReferenceEquals(Data(), d.Data());
    }
}

internal sealed class StringDecoder : CodecBase {
    /// <summary>
    /// The key's ASCII bytes must be at least as many as each table's length, or indexing b[i]
    /// throws.
    /// </summary>
    internal StringDecoder(string key) : base(key) {
        var b = Encoding.ASCII.GetBytes(key);

        for (int i = 0; i < etq().Length; i++) {
            // Subtraction binds tighter than XOR, so this is Grid[0,i] ^ (b[i] - 15), truncated to
            // a byte.
            etq()[i] = (byte)(LookupData.Grid[0, i] ^ b[i] - 15);
        }

        for (int i = 0; i < etr().Length; i++) {
            // Addition binds tighter than AND, so this is (Grid[1,i] + b[i]) & 0xCC.
            etr()[i] = (byte)(LookupData.Grid[1, i] + b[i] & 0xCC);
        }
    }

    internal override char DecodeLow(string s, int i) => (char)(etq()[i] ^ s[i]);

    internal override char DecodeHigh(string s, int i) => (char)(etr()[i] | LookupData.Grid[1, i]);

    internal override char __ncf46486f29f127819b2cabc1(string s, int i)
        => i % 3 == 0 ? (char)(etr()[i] ^ LookupData.Grid[1, i] - 50)
                      : (char)(etr()[i] - LookupData.Grid[1, i] + 61);

    internal override CodecBase Create(string key) => new StringDecoder(key);
}

internal sealed partial class TocBuilder2 {
    private readonly WordsDocumentReader splitOptions;
    private readonly global::ZenbeMex.Document document;
    private readonly global::ZenbeMex.Layout.LayoutCollector layoutCollector;
    private System.Collections.Generic.IList<GalnoRas.Parser.Data.TocItem> tocItems;

    public TocBuilder2(
        WordsDocumentReader splitOptions,
        global::ZenbeMex.Document document,
        global::ZenbeMex.Layout.LayoutCollector layoutCollector) {
        this.splitOptions = splitOptions;
        this.document = document;
        this.layoutCollector = layoutCollector;
    }

    /// <summary>
    /// Builds the list on the first call and returns the same cached list afterwards.
    /// </summary>
    public System.Collections.Generic.IList<GalnoRas.Parser.Data.TocItem> GetTocItems() {
        if (tocItems == null)
            tocItems = initTocItems();

        return tocItems;
    }

    private System.Collections.Generic.IList<GalnoRas.Parser.Data.TocItem> initTocItems() {
        var visitor = new TocVisitor(this);
        // The list must exist before Accept runs, because the visitor adds straight into
        // owner.tocItems. Assigning it afterwards would leave the visitor adding to null.
        tocItems = new System.Collections.Generic.List<GalnoRas.Parser.Data.TocItem>();
        document.Accept(visitor);
        return tocItems;
    }

    private sealed class TocVisitor : global::ZenbeMex.DocumentVisitor {
        private readonly TocBuilder2 owner;

        public TocVisitor(TocBuilder2 owner) {
            this.owner = owner;
        }

        public override global::ZenbeMex.VisitorAction VisitParagraphStart(global::ZenbeMex.Paragraph paragraph) {
            // An index of -1 or below means the paragraph is not a TOC entry and is skipped.
            int index = DocumentFactory.api(paragraph);
            if (index > -1) {
                // Shifts the collector's start page down by one, so a paragraph the collector
                // places on page 1 is stored with page index 0.
                int pageIndex = owner.layoutCollector.GetStartPageIndex(paragraph) - 1;
                owner.tocItems.Add(new ReaderTocItem(owner.splitOptions, index, cqr(paragraph), pageIndex));
            }

            // Returning the base result lets the traversal go on as the base visitor decides.
            return base.VisitParagraphStart(paragraph);
        }
    }
}

internal sealed class IntValue : ReadOnlyValueBase {
    private int value;

    public int Number() => value;

    public void Number(int value) => this.value = value;

    /// <summary>
    /// Only kind 23 (another IntValue) is accepted. The kind code is copied before the check, so a
    /// rejected source still changes it before the exception.
    /// </summary>
    public override OperandBase Assign(OperandBase d) {
        azl(d.evh());
        switch (d.azl()) {
            case 23: {
                var a = (IntValue)d;
                Number(a.Number());
                break;
            }

            default: throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    public override OperandBase Clone() {
        var d = new IntValue();
        d.Number(Number());
        d.azl(this.evh());
        return d;
    }
}

internal sealed class LabeledText : ReaderBase {
    private string text;

    public LabeledText(string text) : base((ItemKind)2) {
        // A null text is stored as empty, so Label never returns null.
        setText(text ?? string.Empty);
    }
    public string Label() => text;

    private void setText(string text) => this.text = text;
}

internal sealed class FileInfoRecord {
    private string path;
    private long index;
    private long offset;
    private long level;
    private bool isEncrypted;

    /// <summary>
    /// Entries are compared against the upper-cased extension including its dot, so they must match
    /// that form. They use the same resource ids as the HTML and HTM entries of FileTypeDetector's
    /// extension map.
    /// </summary>
    private static string[] bitmapExtensions = { ResourceStrings.azv(844099000), ResourceStrings.azv(844098988) };

    /// <summary>
    /// The second argument is what Size returns and the fourth is what Limit returns.
    /// </summary>
    public FileInfoRecord(string path, long index, long offset, long length) {
        setPath(path);
        setIndex(index);
        setOffset(offset);
        setLength(length);
    }

    public string Name() => path;
    private void setPath(string path) => this.path = path;

    public long Size() => index;
    private void setIndex(long index) => this.index = index;

    public long Position() => offset;
    private void setOffset(long offset) => this.offset = offset;

    public long Limit() => level;
    private void setLength(long length) => level = length;

    public bool IsFlagged() => isEncrypted;
    public void IsFlagged(bool b) => isEncrypted = b;

    /// <summary>
    /// Case-insensitive prefix test on the name against three prefixes. The third is the only one
    /// IsPlainText checks, so every name passing IsPlainText also passes this.
    /// </summary>
    public bool IsMarkupLike() {
        var c = System.Globalization.CultureInfo.InvariantCulture;
        return Name().StartsWith(ResourceStrings.azv(844098641), true, c)
               || Name().StartsWith(ResourceStrings.azv(844098648), true, c)
               || Name().StartsWith(ResourceStrings.azv(844098627), true, c);
    }

    public bool IsPlainText() {
        var c = System.Globalization.CultureInfo.InvariantCulture;
        return Name().StartsWith(ResourceStrings.azv(844098627), true, c);
    }

    /// <summary>
    /// Needs a positive Limit as well as a listed extension, so a zero-length entry with a matching
    /// extension gives false.
    /// </summary>
    public bool IsHtmlFile() {
        return Limit() > 0
               && Array.IndexOf(bitmapExtensions, System.IO.Path.GetExtension(Name()).ToUpperInvariant()) > -1;
    }

    public override string ToString() {
        var c = System.Globalization.CultureInfo.CurrentCulture;
        string f = ResourceStrings.azv(844098634);
        var a = new object[4];
        a[0] = Name();
        a[1] = Size();
        a[2] = Position();
        a[3] = Limit();
        // Formats name, Size, Position and Limit in that order with the current culture.
        return string.Format(c, f, a);
    }
}

internal sealed class ByteValue : OperandBase {
    private byte value;

    public byte ByteValue2() => value;

    public void ByteValue2(byte value) => this.value = value;

    public override OperandBase Clone() {
        var d = new ByteValue();
        d.ByteValue2(this.value);
        d.azl(this.evh());
        return d;
    }

    public override object GetValue() => ByteValue2();

    /// <summary>
    /// Numeric inputs are cast directly; in an unchecked build integers keep their low 8 bits, so
    /// 300 becomes 44 and -1 becomes 255. Every other type goes through Convert.ToByte, which
    /// throws OverflowException when out of range and FormatException on unparsable strings.
    /// </summary>
    public override void SetValue(object value) {
        switch (value) {
            case short s:
                ByteValue2((byte)s);
                break;
            case int i:
                ByteValue2((byte)i);
                break;
            case long l:
                ByteValue2((byte)l);
                break;
            case ushort us:
                ByteValue2((byte)us);
                break;
            case uint ui:
                ByteValue2((byte)ui);
                break;
            case ulong ul:
                ByteValue2((byte)ul);
                break;
            case float f:
                ByteValue2((byte)f);
                break;
            case double d:
                ByteValue2((byte)d);
                break;
            default:
                ByteValue2(Convert.ToByte(value));
                break;
        }
    }

    /// <summary>
    /// Converts from each supported kind code into this byte, copying the source's kind code first.
    /// Bool gives 0 or 1. The EnumHolder and ValueCell cases use Convert.ToByte and can throw on
    /// overflow, while the rest truncate by cast.
    /// </summary>
    public override OperandBase Assign(OperandBase d) {
        azl(d.evh());
        switch (d.azl()) {
            case 15: {
                var a = (BoolValue)d;
                ByteValue2(Convert.ToByte(a.GetFlag()));
                break;
            }

            case 12: {
                var a = (ByteValue)d;
                ByteValue2(a.ByteValue2());
                break;
            }

            case 26: {
                var a = (Int16Value)d;
                ByteValue2((byte)a.GetValue6());
                break;
            }

            case 1: {
                var a = (CountedItem)d;
                ByteValue2((byte)a.cex());
                break;
            }

            case 13: {
                var a = (Int64Value)d;
                ByteValue2((byte)a.Value());
                break;
            }

            case 17: {
                var a = (SByteValue)d;
                ByteValue2((byte)a.GetSByte());
                break;
            }

            case 19: {
                var a = (EnumHolder)d;
                ByteValue2(Convert.ToByte((object)a.yr()));
                break;
            }

            case 8: {
                var a = (FloatCell)d;
                ByteValue2((byte)a.ccz());
                break;
            }

            case 22: {
                var a = (FloatValue)d;
                ByteValue2((byte)a.GetFloatValue());
                break;
            }

            case 0: {
                var a = (IntPtrOperand)d;
                ByteValue2((byte)a.GetPointer().ToInt32());
                break;
            }

            case 20: {
                var a = (Cell2)d;
                ByteValue2((byte)a.ahx().ToUInt32());
                break;
            }

            case 16: {
                var a = (UInt16Value)d;
                ByteValue2((byte)a.Value2());
                break;
            }

            case 3: {
                var a = (UnsignedIntValue)d;
                ByteValue2((byte)a.GetValue4());
                break;
            }

            case 14: {
                var a = (UnsignedLongValue)d;
                ByteValue2((byte)a.GetValue5());
                break;
            }

            case 7: {
                var a = (ValueCell)d;
                ByteValue2(Convert.ToByte(a.GetValue3()));
                break;
            }

            // These kind codes, and any unknown ones, have no byte conversion.
            case 2:
            case 4:
            case 5:
            case 6:
            case 9:
            case 10:
            case 11:
            case 18:
            case 21:
            case 23:
            case 24:
            case 25:
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}

internal sealed class Utf8Encoder : XorSerializer<Utf8Encoder> {
    static byte[] array;
    static readonly object locker = new object();

    /// <summary>
    /// With loadImage set, the embedded data is loaded once per process, and each call wraps the
    /// shared array in its own MemoryStream so callers never share a read position. Without it the
    /// stream slot is null.
    /// </summary>
    internal override void CompareWith<T>(T value, bool loadImage, byte[] data) {
        Stream stream = null;
        if (loadImage) {
            if (array == null) {
                // The second null check inside the lock keeps two threads that both saw null from
                // loading the data twice.
                lock (locker)
                    if (array == null)
                        array = new LicenseLoader2().LoadEmbeddedData();
            }

            stream = new System.IO.MemoryStream(array);
        }

        var args = new object[] {
            value,
            stream,
            data
        };
        // The three values travel to cachedInstance.Equals as one object array; the returned bool
        // is discarded, so the effect is whatever that call does.
        cachedInstance.Equals((object)args);
    }

    internal override byte[] EncodeString(string password)
        => Encoding.UTF8.GetBytes(password);
}

internal sealed partial class FileTypeDetector : FileSignatureDetector {
    private readonly System.Collections.Generic.Dictionary<global::ZenbeMex.LoadFormat, GalnoRas.Parser.Options.FileType> fileFormatMap;

    /// <summary>
    /// Fills the base's name and extension tables and then the load-format table used by
    /// GetFileInfo. FlatOpc, Docx and WordML all map to DOCX.
    /// </summary>
    public FileTypeDetector() {
        var zaldeTorict = this.FileTypesByName;

        zaldeTorict[ResourceStrings.azv(844072623)] = GalnoRas.Parser.Options.FileType.DOC;
        zaldeTorict[ResourceStrings.azv(844072269)] = GalnoRas.Parser.Options.FileType.DOCX;
        zaldeTorict[ResourceStrings.azv(844072243)] = GalnoRas.Parser.Options.FileType.DOCM;
        zaldeTorict[ResourceStrings.azv(844072392)] = GalnoRas.Parser.Options.FileType.DOTX;
        zaldeTorict[ResourceStrings.azv(844072382)] = GalnoRas.Parser.Options.FileType.DOTM;
        zaldeTorict[ResourceStrings.azv(844077111)] = GalnoRas.Parser.Options.FileType.HTML;
        zaldeTorict[ResourceStrings.azv(844077095)] = GalnoRas.Parser.Options.FileType.MHTML;
        zaldeTorict[ResourceStrings.azv(844072055)] = GalnoRas.Parser.Options.FileType.TXT;
        zaldeTorict[ResourceStrings.azv(844072038)] = GalnoRas.Parser.Options.FileType.ODT;
        zaldeTorict[ResourceStrings.azv(844071988)] = GalnoRas.Parser.Options.FileType.OTT;
        zaldeTorict[ResourceStrings.azv(844072141)] = GalnoRas.Parser.Options.FileType.RTF;

        var extDict = this.FileTypesByExtension;
        extDict[ResourceStrings.azv(844072187)] = GalnoRas.Parser.Options.FileType.DOC;
        extDict[ResourceStrings.azv(844072172)] = GalnoRas.Parser.Options.FileType.DOT;
        extDict[ResourceStrings.azv(844072081)] = GalnoRas.Parser.Options.FileType.DOCX;
        extDict[ResourceStrings.azv(844072069)] = GalnoRas.Parser.Options.FileType.DOCM;
        extDict[ResourceStrings.azv(844072073)] = GalnoRas.Parser.Options.FileType.DOTX;
        extDict[ResourceStrings.azv(844072125)] = GalnoRas.Parser.Options.FileType.DOTM;
        extDict[ResourceStrings.azv(844098988)] = GalnoRas.Parser.Options.FileType.HTM;
        extDict[ResourceStrings.azv(844099000)] = GalnoRas.Parser.Options.FileType.HTML;
        extDict[ResourceStrings.azv(844077298)] = GalnoRas.Parser.Options.FileType.XHTML;
        extDict[ResourceStrings.azv(844077281)] = GalnoRas.Parser.Options.FileType.MHT;
        extDict[ResourceStrings.azv(844077290)] = GalnoRas.Parser.Options.FileType.MHTML;
        extDict[ResourceStrings.azv(844072097)] = GalnoRas.Parser.Options.FileType.TXT;
        extDict[ResourceStrings.azv(844072106)] = GalnoRas.Parser.Options.FileType.TEXT;
        extDict[ResourceStrings.azv(844073822)] = GalnoRas.Parser.Options.FileType.ODT;
        extDict[ResourceStrings.azv(844073795)] = GalnoRas.Parser.Options.FileType.OTT;
        extDict[ResourceStrings.azv(844073844)] = GalnoRas.Parser.Options.FileType.RTF;

        fileFormatMap = new System.Collections.Generic.Dictionary<global::ZenbeMex.LoadFormat, GalnoRas.Parser.Options.FileType>();
        fileFormatMap[global::ZenbeMex.LoadFormat.Doc] = GalnoRas.Parser.Options.FileType.DOC;
        fileFormatMap[global::ZenbeMex.LoadFormat.Dot] = GalnoRas.Parser.Options.FileType.DOT;
        fileFormatMap[global::ZenbeMex.LoadFormat.FlatOpc] = GalnoRas.Parser.Options.FileType.DOCX;
        fileFormatMap[global::ZenbeMex.LoadFormat.Docx] = GalnoRas.Parser.Options.FileType.DOCX;
        fileFormatMap[global::ZenbeMex.LoadFormat.Docm] = GalnoRas.Parser.Options.FileType.DOCM;
        fileFormatMap[global::ZenbeMex.LoadFormat.Dotx] = GalnoRas.Parser.Options.FileType.DOTX;
        fileFormatMap[global::ZenbeMex.LoadFormat.Dotm] = GalnoRas.Parser.Options.FileType.DOTM;
        fileFormatMap[global::ZenbeMex.LoadFormat.Html] = GalnoRas.Parser.Options.FileType.HTML;
        fileFormatMap[global::ZenbeMex.LoadFormat.Mhtml] = GalnoRas.Parser.Options.FileType.MHTML;
        fileFormatMap[global::ZenbeMex.LoadFormat.Text] = GalnoRas.Parser.Options.FileType.TXT;
        fileFormatMap[global::ZenbeMex.LoadFormat.Odt] = GalnoRas.Parser.Options.FileType.ODT;
        fileFormatMap[global::ZenbeMex.LoadFormat.Ott] = GalnoRas.Parser.Options.FileType.OTT;
        fileFormatMap[global::ZenbeMex.LoadFormat.Rtf] = GalnoRas.Parser.Options.FileType.RTF;
        fileFormatMap[global::ZenbeMex.LoadFormat.WordML] = GalnoRas.Parser.Options.FileType.DOCX;
        fileFormatMap[global::ZenbeMex.LoadFormat.Markdown] = GalnoRas.Parser.Options.FileType.MD;
        fileFormatMap[global::ZenbeMex.LoadFormat.Xml] = GalnoRas.Parser.Options.FileType.XML;
    }


    /// <summary>
    /// Needs a seekable stream, since Length is read and both sniffing helpers reset Position to 0.
    /// A password failure during detection still returns a result, with no type, the stream length
    /// and the encrypted flag set.
    /// </summary>
    public override GalnoRas.Parser.Options.FileInfo GetFileInfo(System.IO.Stream a, GalnoRas.Parser.Options.LoadOptions b) {
        if (a == null)
            throw new ArgumentNullException(ResourceStrings.azv(844073849));

        global::ZenbeMex.FileFormatInfo formatInfo = null;
        try {
            formatInfo = DocumentFactory.etm(a, b);
        } catch (GalnoRas.Parser.Exceptions.InvalidPasswordException) {
            return new GalnoRas.Parser.Options.FileInfo(null, a.Length, true);
        }

        // Formats absent from the map become Unknown, which returns the shared UnknownFileInfo
        // rather than a new object.
        var fileType = fileFormatMap.ContainsKey(formatInfo.LoadFormat) ? fileFormatMap[formatInfo.LoadFormat] : GalnoRas.Parser.Options.FileType.Unknown;
        if (fileType == GalnoRas.Parser.Options.FileType.TXT && isTxtXml(a))
            fileType = GalnoRas.Parser.Options.FileType.XML;
        // HTML whose first line starts with the XML prefix and whose DTD the resolver flags
        // becomes XHTML. The next check then no longer sees HTML, so prefixed HTML turns into XML
        // only when isXhtml is false. Malformed XML makes isXhtml throw out of this method.
        if (fileType == GalnoRas.Parser.Options.FileType.HTML && isTxtXml(a) && isXhtml(a))
            fileType = GalnoRas.Parser.Options.FileType.XHTML;
        if (fileType == GalnoRas.Parser.Options.FileType.HTML && isTxtXml(a))
            fileType = GalnoRas.Parser.Options.FileType.XML;
        return fileType == GalnoRas.Parser.Options.FileType.Unknown
            ? UnknownFileInfo
            : new GalnoRas.Parser.Options.FileInfo(fileType, a.Length, formatInfo.IsEncrypted);
    }

    private static bool isTxtXml(System.IO.Stream a) {
        a.Position = 0;
        string line;
        // The wrapper is what the StreamReader disposes, so the StreamReader never gets the
        // caller's stream directly. An empty stream makes ReadLine return null and the result
        // false.
        using (System.IO.TextReader f = new System.IO.StreamReader(new NonClosingStream(a, true))) {
            line = f.ReadLine();
            if (line != null && line.StartsWith(ResourceStrings.azv(844073826)))
                return true;
        }

        return false;
    }

    private static bool isXhtml(System.IO.Stream stream) {
        stream.Position = 0;
        var a = new DtdResolver();
        var f = new System.Xml.XmlReaderSettings();
        f.ProhibitDtd = false;
        f.XmlResolver = a;
        // DTD processing is allowed so the DOCTYPE's external subset goes through the resolver.
        // Reading stops at the first element, so only the prolog is parsed.
        using (System.Xml.XmlReader g = System.Xml.XmlReader.Create(stream, f)) {
            while (g.Read()) {
                if (g.NodeType == System.Xml.XmlNodeType.Element) {
                    break;
                }
            }
        }

        return a.crp();
    }

    private sealed partial class DtdResolver : System.Xml.XmlResolver {
        private bool resolve;
        private System.Net.ICredentials a;

        public DtdResolver() {
            resolve = false;
        }

        public override System.Net.ICredentials Credentials {
            set { this.a = value; }
        }

        /// <summary>
        /// Once a URI path, upper-cased, contains both fixed strings, the flag stays true for later
        /// calls. An empty stream is always returned, so nothing is fetched and parsing continues
        /// with an empty DTD.
        /// </summary>
        public override object GetEntity(Uri d, string role, Type type) {
            if (!resolve) {
                string s = d.AbsolutePath.ToUpperInvariant();
                resolve = s.Contains(ResourceStrings.azv(844072625)) && s.Contains(ResourceStrings.azv(844072613));
            }

            return new System.IO.MemoryStream();
        }
    }
}
