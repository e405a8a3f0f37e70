/// <summary>
/// Declares the shared numeric codes, bit flags, element field layouts and contracts that other
/// parts of the program build on, and holds no method bodies of its own. The enums fix the integers
/// that code stores and compares, so renumbering a member makes any integer produced under the old
/// numbering map to a different member. Several enums are nested privately inside static or element
/// classes and can be named only from within that enclosing type. The interfaces and abstract
/// classes only fix signatures, leaving behaviour to implementers. Some enums repeat the same
/// member names and values over a different underlying type; they stay distinct types and convert
/// only through an explicit cast.
/// </summary>
internal enum ResultCode : int {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code6 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code7 = 7,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code8 = 8,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code9 = 9,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code10 = 10,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code11 = 11,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code12 = 12,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code13 = 13,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code14 = 14,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code15 = 15,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code16 = 16,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code17 = 17,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code18 = 18,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code19 = 19,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code20 = 20,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code21 = 21,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code22 = 22,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code23 = 23,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code24 = 24,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code25 = 25,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code65281 = 65281,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code65282 = 65282,
}
/// <summary>
/// Internal is 0, so a field of this type that is never assigned reads as Internal rather than
/// Trial. An ordering test such as level &gt;= Full also ranks DocumentText, Metadata, Annotation
/// and Image above Full, because they are numbered 3 to 6.
/// </summary>
internal enum LicenseLevel2 : int {
    Internal = 0,
    Trial = 1,
    Full = 2,
    DocumentText = 3,
    Metadata = 4,
    Annotation = 5,
    Image = 6,
}
/// <summary>
/// Both nested enums are private, so only code inside this static class can name them.
/// DocumentPosition numbers its seven members 0 to 6 in declared order, so a less-than test between
/// two positions follows that order.
/// </summary>
internal static class HtmlParserStates {
    private enum ElementState : int {
        NotMeet = 0,
        Opened = 1,
        Closed = 2,
    }
    private enum DocumentPosition : int {
        BeforeRoot = 0,
        InsideRoot = 1,
        InsideHead = 2,
        AfterHead = 3,
        InsideBody = 4,
        AfterBody = 5,
        AfterRoot = 6,
    }
}
/// <summary>
/// NonZero is 0, so an unassigned FillRule2 reads as NonZero.
/// </summary>
internal enum FillRule2 : int {
    NonZero = 0,
    EvenOdd = 1,
}
/// <summary>
/// The byte backing keeps each stored value to one byte; Forward is 0 and is therefore the default.
/// </summary>
internal enum SearchDirection : byte {
    Forward = 0,
    Backward = 1,
}
/// <summary>
/// AttributeSelectorKind in this file repeats these seven names and values over byte instead of
/// int. The two are distinct types, so moving a value across needs an explicit cast; for example
/// (AttributeSelectorKind)AttributeMatchMode.ValueEnd gives ValueEnd, 6.
/// </summary>
internal enum AttributeMatchMode : int {
    AttributeNameIsSet = 0,
    AttributeAndValue = 1,
    OneValueInList = 2,
    ValueSubstring = 3,
    ValueStart = 4,
    ValueIsOrPrefix = 5,
    ValueEnd = 6,
}
/// <summary>
/// Undefined is -1 while every real format runs from 0 to 204 without gaps, giving 205 formats
/// besides Undefined. Because default(DocumentFormat2) is 0, a field that is never assigned reads
/// as Doc, not Undefined, so code that relies on Undefined must assign it explicitly. A format
/// appended after Uue would take 205.
/// </summary>
internal enum DocumentFormat2 : long {
    Undefined = -1L,
    Doc = 0L,
    Docm = 1L,
    Docx = 2L,
    Dot = 3L,
    Dotm = 4L,
    Dotx = 5L,
    Rtf = 6L,
    Txt = 7L,
    Odt = 8L,
    Ods = 9L,
    Ott = 10L,
    Xls = 11L,
    Xlsx = 12L,
    Xlsm = 13L,
    Xlsb = 14L,
    Csv = 15L,
    Xls2003 = 16L,
    Ppt = 17L,
    Pps = 18L,
    Pptx = 19L,
    Ppsx = 20L,
    Odp = 21L,
    Fodp = 22L,
    Pdf = 23L,
    Xml = 24L,
    Htm = 25L,
    Html = 26L,
    Html5 = 27L,
    Epub = 28L,
    Xps = 29L,
    Tiff = 30L,
    Tif = 31L,
    Jpeg = 32L,
    Jfif = 33L,
    Jpg = 34L,
    Png = 35L,
    Gif = 36L,
    Bmp = 37L,
    Ico = 38L,
    Psd = 39L,
    Tar = 40L,
    Zip = 41L,
    Rar = 42L,
    Mpt = 43L,
    Mpp = 44L,
    Msg = 45L,
    Eml = 46L,
    Emlx = 47L,
    Mht = 48L,
    Vsd = 49L,
    Vsdx = 50L,
    Vss = 51L,
    Vst = 52L,
    Vsx = 53L,
    Vtx = 54L,
    Vdw = 55L,
    Vdx = 56L,
    Svg = 57L,
    Js = 58L,
    Dxf = 59L,
    Dwg = 60L,
    Djvu = 61L,
    Wmf = 62L,
    Emf = 63L,
    Dcm = 64L,
    Otp = 65L,
    Mobi = 66L,
    Webp = 67L,
    Ots = 68L,
    Tex = 69L,
    Dng = 70L,
    Dgn = 71L,
    Vssx = 72L,
    Vstx = 73L,
    One = 74L,
    Vsdm = 75L,
    Vssm = 76L,
    Vstm = 77L,
    Dwf = 78L,
    Stl = 79L,
    Ifc = 80L,
    Potx = 81L,
    Potm = 82L,
    Pptm = 83L,
    Ppsm = 84L,
    Xltx = 85L,
    Xltm = 86L,
    Jp2 = 87L,
    Odg = 88L,
    J2c = 89L,
    J2k = 90L,
    Jpx = 91L,
    Jpf = 92L,
    Jpm = 93L,
    Ps = 94L,
    Eps = 95L,
    Pst = 96L,
    Ost = 97L,
    Cgm = 98L,
    Plt = 99L,
    Cf2 = 100L,
    Obj = 101L,
    Hpg = 102L,
    Hpgl = 103L,
    Igs = 104L,
    Pcl = 105L,
    Garvira = 106L,
    Vcf = 107L,
    Vcard = 108L,
    Cdr = 109L,
    Cs = 110L,
    Vb = 111L,
    Cmx = 112L,
    Dib = 113L,
    Pot = 114L,
    Bz2 = 115L,
    Xlt = 116L,
    Asm = 117L,
    As = 118L,
    As3 = 119L,
    Bat = 120L,
    C = 121L,
    Cc = 122L,
    Cmake = 123L,
    Cpp = 124L,
    Css = 125L,
    Cxx = 126L,
    Diff = 127L,
    Erb = 128L,
    Groovy = 129L,
    H = 130L,
    Haml = 131L,
    Hh = 132L,
    Java = 133L,
    Json = 134L,
    Less = 135L,
    Log = 136L,
    M = 137L,
    Make = 138L,
    Md = 139L,
    Ml = 140L,
    Mm = 141L,
    Php = 142L,
    Pl = 143L,
    Properties = 144L,
    Py = 145L,
    Rb = 146L,
    Rst = 147L,
    Sass = 148L,
    Scala = 149L,
    Scm = 150L,
    Script = 151L,
    Sh = 152L,
    Sml = 153L,
    Sql = 154L,
    Vim = 155L,
    Yaml = 156L,
    Jpc = 157L,
    Gzip = 158L,
    Xlam = 159L,
    Jls = 160L,
    Mpx = 161L,
    Oxps = 162L,
    Fods = 163L,
    Sxc = 164L,
    Dwt = 165L,
    Otg = 166L,
    Fodg = 167L,
    Nsf = 168L,
    Numbers = 169L,
    Svgz = 170L,
    Psb = 171L,
    Dwfx = 172L,
    Wmz = 173L,
    Emz = 174L,
    Chm = 175L,
    Ai = 176L,
    Mbox = 177L,
    Tga = 178L,
    Apng = 179L,
    Xer = 180L,
    Tgz = 181L,
    Txz = 182L,
    Xzip = 183L,
    SevenZip = 184L,
    PowerShellScript = 185L,
    PowerShellScriptModule = 186L,
    PowerhShellScriptModuleManifest = 187L,
    Fbx = 188L,
    Lz = 189L,
    Cpio = 190L,
    Cab = 191L,
    Z = 192L,
    Lzma = 193L,
    Pfx = 194L,
    Azw3 = 195L,
    Olm = 196L,
    Wav = 197L,
    Mp3 = 198L,
    Zst = 199L,
    Tzst = 200L,
    TarZst = 201L,
    Iso = 202L,
    Heic = 203L,
    Uue = 204L,
}
/// <summary>
/// Numbering starts at 1, so default(PathFillMode) is 0, which matches neither Alternate nor
/// Winding.
/// </summary>
internal enum PathFillMode : int {
    Alternate = 1,
    Winding = 2,
}
/// <summary>
/// The private step enum can be named only inside this class; Beginning is 0 and is therefore the
/// default step.
/// </summary>
internal static class NumberParser2 {
    private enum NumberParseStep : byte {
        Beginning = 0,
        AfterN = 1,
        AfterSign = 2,
    }
}
/// <summary>
/// PlaceholderScannerAlt in this file declares an enum with the same members, but since both are
/// private neither class can use the other's type.
/// </summary>
internal static class PlaceholderScanner {
    private enum PlaceholderScanState : int {
        FoundText = 0,
        FoundSingleOpen = 1,
        FoundValidPlaceholderNum = 2,
    }
}
/// <summary>
/// The five states are private to this class and byte-backed, with Beginning as the zero default.
/// </summary>
internal static class AttributeParser {
    private enum AttributeParseState : byte {
        Beginning = 0,
        InsideKey = 1,
        AfterKey = 2,
        AfterEqualSign = 3,
        InsideUnquotedValue = 4,
    }
}
/// <summary>
/// Instances exist only through subclasses, since the class is abstract; it derives from
/// GeometryHelper.
/// </summary>
internal abstract class WatermarkBase2 : GeometryHelper {
    /// <summary>
    /// A readonly field can be set only in its declaration or in a constructor of this class, so
    /// these two references stay fixed for the object's lifetime, though the objects they point to
    /// may still change.
    /// </summary>
    private readonly PageMarginsBase pageMargins;
    private readonly GalnoRas.Watermark.Watermark watermark;
    /// <summary>
    /// A null Nullable value means nothing has been stored yet; reading .Value while HasValue is
    /// false throws InvalidOperationException, so readers must test HasValue or use
    /// GetValueOrDefault. The size field uses DoublePoint2 where the other three use DoublePoint.
    /// </summary>
    private System.Nullable<DoublePoint> origin;
    private System.Nullable<DoublePoint2> size;
    private System.Nullable<DoublePoint> center;
    private System.Nullable<DoublePoint> offset;
    /// <summary>
    /// Unlike the nullable fields, angle cannot express an unset state; before any assignment it is
    /// 0.0.
    /// </summary>
    private double angle;
    /// <summary>
    /// AlignNone is 0, so an unassigned WatermarkAlignment reads as AlignNone.
    /// </summary>
    private enum WatermarkAlignment : int {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        AlignNone = 0,
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        AlignLeft = 1,
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        AlignCenter = 2,
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        AlignRight = 3,
    }
}
internal sealed class UnorderedListElement : ListElementBase {
    /// <summary>
    /// Being a const, the value is compiled into every place that reads TagName rather than looked
    /// up at run time.
    /// </summary>
    public const string TagName = "ul";
    /// <summary>
    /// Before any assignment the field holds 0, which is ListMarkerStyle.Unspecified.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnorderedListElement.ListMarkerStyle markerStyle;
    /// <summary>
    /// Declared public but nested in an internal class, so its accessibility is capped at internal.
    /// </summary>
    public enum ListMarkerStyle : int {
        Unspecified = 0,
        Disc = 1,
        Circle = 2,
        Square = 3,
        Triangle = 4,
    }
}
/// <summary>
/// The fifteen members are numbered 0 to 14 in alphabetical order of their names, so inserting a
/// new kind alphabetically would shift the number of every later member.
/// </summary>
internal enum FileFilterKind : int {
    AttributeFilter = 0,
    CombiningAndFilter = 1,
    CombiningOrFilter = 2,
    CreationTimeLowerBoundFilter = 3,
    CreationTimeRangeFilter = 4,
    CreationTimeUpperBoundFilter = 5,
    FileExtensionFilter = 6,
    FileLengthLowerBoundFilter = 7,
    FileLengthRangeFilter = 8,
    FileLengthUpperBoundFilter = 9,
    FileNameRegularExpressionFilter = 10,
    InvertingFilter = 11,
    ModificationTimeLowerBoundFilter = 12,
    ModificationTimeRangeFilter = 13,
    ModificationTimeUpperBoundFilter = 14,
}
/// <summary>
/// Same three members and values as the private enum in PlaceholderScanner, yet a separate private
/// type usable only in this class.
/// </summary>
internal static class PlaceholderScannerAlt {
    private enum PlaceholderScanStateAlt : int {
        FoundText = 0,
        FoundSingleOpen = 1,
        FoundValidPlaceholderNum = 2,
    }
}
/// <summary>
/// The eight flags use every bit of the byte, so a ninth flag cannot fit without widening the type.
/// Flags combine with bitwise OR, for example Flow | Phrasing = 2 + 16 = 18, and are tested with
/// (value &amp; Phrasing) != 0; HasFlag(None) is always true because None is 0.
/// </summary>
[System.Flags]
internal enum ElementCategory : byte {
    None = 0,
    Metadata = 1,
    Flow = 2,
    Sectioning = 4,
    Heading = 8,
    Phrasing = 16,
    Embedded = 32,
    Interactive = 64,
    FormAssociated = 128,
}
/// <summary>
/// Three members, 0 to 2, each hidden from debugger displays; Mode0 is the default.
/// </summary>
internal enum DrawingMode : int {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Mode0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Mode1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Mode2 = 2,
}
/// <summary>
/// Private byte-backed enum with Usual as the zero default.
/// </summary>
internal static class TextEncodingKind {
    private enum TextEncodingMode : byte {
        Usual = 0,
        Wingding = 1,
        VerticalTab = 2,
    }
}
/// <summary>
/// Twelve members numbered 0 to 11; an unassigned value reads as Charset.
/// </summary>
internal enum CssRuleKind2 : int {
    Charset = 0,
    Import = 1,
    Namespace = 2,
    Media = 3,
    Supports = 4,
    Document = 5,
    Page = 6,
    FontFace = 7,
    Keyframes = 8,
    Viewport = 9,
    CounterStyle = 10,
    FontFeatureValues = 11,
}
/// <summary>
/// Byte-backed twin of AttributeMatchMode with identical names and values; the two types still need
/// an explicit cast between them.
/// </summary>
internal enum AttributeSelectorKind : byte {
    AttributeNameIsSet = 0,
    AttributeAndValue = 1,
    OneValueInList = 2,
    ValueSubstring = 3,
    ValueStart = 4,
    ValueIsOrPrefix = 5,
    ValueEnd = 6,
}
/// <summary>
/// TextDirectionAlt declares a Direction with the same two members over int; the two nested types
/// are distinct and convert only by cast.
/// </summary>
internal static class TextDirectionHelper {
    internal enum Direction : byte {
        FromStartToEnd = 0,
        FromEndToStart = 1,
    }
}
/// <summary>
/// Thirty-two token kinds numbered 0 to 31 with EofToken last. Because IdentToken is 0, an
/// unassigned token kind reads as an identifier token, not as end of input.
/// </summary>
internal enum CssTokenKind : int {
    IdentToken = 0,
    FunctionToken = 1,
    AtKeywordToken = 2,
    HashToken = 3,
    StringToken = 4,
    BadStringToken = 5,
    UrlToken = 6,
    BadUrlToken = 7,
    DelimToken = 8,
    NumberToken = 9,
    PercentageToken = 10,
    DimensionToken = 11,
    UnicodeRangeToken = 12,
    IncludeMatchToken = 13,
    DashMatchToken = 14,
    PrefixMatchToken = 15,
    SuffixMatchToken = 16,
    SubstringMatchToken = 17,
    ColumnToken = 18,
    WhitespaceToken = 19,
    CdoToken = 20,
    CdcToken = 21,
    ColonToken = 22,
    SemicolonToken = 23,
    CommaToken = 24,
    OpeningSquareBracketToken = 25,
    ClosingSquareBracketToken = 26,
    OpeningRoundBracketToken = 27,
    ClosingRoundBracketToken = 28,
    OpeningCurlyBracketToken = 29,
    ClosingCurlyBracketToken = 30,
    EofToken = 31,
}
/// <summary>
/// Byte-backed copies of the two enums in HtmlParserStates; the values match but, being private,
/// each pair is usable only inside its own class.
/// </summary>
internal static class HtmlParserStatesAlt {
    private enum ElementStateAlt : byte {
        NotMeet = 0,
        Opened = 1,
        Closed = 2,
    }
    private enum DocumentPositionAlt : byte {
        BeforeRoot = 0,
        InsideRoot = 1,
        InsideHead = 2,
        AfterHead = 3,
        InsideBody = 4,
        AfterBody = 5,
        AfterRoot = 6,
    }
}
/// <summary>
/// Title is 1 and each HeadingN equals N + 1, so a heading number n from 1 to 6 maps to
/// (HeadingLevel)(n + 1); for n = 3 that gives 4, Heading3. None is 0 and Body is 8.
/// </summary>
internal enum HeadingLevel : int {
    None = 0,
    Title = 1,
    Heading1 = 2,
    Heading2 = 3,
    Heading3 = 4,
    Heading4 = 5,
    Heading5 = 6,
    Heading6 = 7,
    Body = 8,
}
/// <summary>
/// Eight members, 0 to 7, hidden from debugger displays; Size0 is the default.
/// </summary>
internal enum PaperSizeGroup : int {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Size0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Size1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Size2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Size3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Size4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Size5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Size6 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Size7 = 7,
}
internal sealed class TableElement2 : ElementNode4 {
    public const string TagName = "table";
    /// <summary>
    /// Before any assignment the field holds 0, which is TableAlign.Left.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TableElement2.TableAlign align;
    internal enum TableAlign : int {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
/// <summary>
/// Document is 0, so an unassigned value reads as Document rather than Fragment.
/// </summary>
internal enum DocumentSource3 : int {
    Document = 0,
    Fragment = 1,
}
/// <summary>
/// The class is abstract and implements ITypeConverter; each concrete subclass must supply
/// GetDataRow.
/// </summary>
internal abstract class DataRowSourceBase : DynamicInvokerBase, ITypeConverter {
    /// <summary>
    /// Being protected, only the class and its subclasses can call it; the object parameter imposes
    /// no type, so each override decides which inputs it accepts.
    /// </summary>
    protected abstract System.Data.DataRow GetDataRow(object value);
}
internal static class TextDirectionAlt {
    internal enum Direction : int {
        FromStartToEnd = 0,
        FromEndToStart = 1,
    }
}
/// <summary>
/// Implementing IFinalizable obliges the class to provide Complete().
/// </summary>
internal sealed class ButtonElement2 : ParentElement, IFinalizable {
    public const string TagName = "button";
    /// <summary>
    /// Before any assignment the field holds 0, which is ButtonType.Submit.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ButtonElement2.ButtonType buttonType;
    /// <summary>
    /// String fields start as null, not as an empty string, so readers must allow for null until a
    /// value is stored.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string buttonName;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string buttonValue;
    /// <summary>
    /// Starts false until assigned.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool disabled;
    internal enum ButtonType : byte {
        Submit = 0,
        Reset = 1,
        Button = 2,
    }
}
/// <summary>
/// Seven members, 0 to 6, hidden from debugger displays; Shape0 is the default.
/// </summary>
internal enum ShapeKind6 : int {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Shape0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Shape1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Shape2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Shape3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Shape4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Shape5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Shape6 = 6,
}
/// <summary>
/// Value 13 is skipped between B5Envelope (12) and JPostcard (14), so nineteen members span 0 to
/// 19; an array indexed by value needs 20 slots with slot 13 unused, and (PaperSize2)13 names no
/// member.
/// </summary>
internal enum PaperSize2 : int {
    LetterPaper = 0,
    LegalPaper = 1,
    A4Paper = 2,
    ExecPaper = 3,
    LedgerPaper = 4,
    A3Paper = 5,
    COM10Envelope = 6,
    MonarchEnvelope = 7,
    C5Envelope = 8,
    DLEnvelope = 9,
    JB4Paper = 10,
    JB5Paper = 11,
    B5Envelope = 12,
    JPostcard = 14,
    JDoublePostcard = 15,
    A5Paper = 16,
    A6Paper = 17,
    JB6Paper = 18,
    Unknown = 19,
}
/// <summary>
/// Small is 0 and is the default.
/// </summary>
[EnumMapping]
internal enum ImageSize2 : int {
    Small = 0,
    Medium = 1,
    Large = 2,
}
/// <summary>
/// Each member is a distinct power of two from 1 up to 4194304, which is 2^22, so the 23 flags
/// occupy bits 0 to 22 and bits 23 to 30 stay free below the sign bit. Total is its own single bit,
/// not the OR of the others. For example, LayoutReflow | PageReflow = 8 + 64 = 72.
/// </summary>
[System.Flags]
internal enum LayoutFlags : int {
    None = 0,
    ModelConversion = 1,
    LayoutBuild = 2,
    LayoutConversion = 4,
    LayoutReflow = 8,
    HeaderFooterReflow = 16,
    StoryReflow = 32,
    PageReflow = 64,
    ColumnGroupReflow = 128,
    ColumnReflow = 256,
    ShellReflow = 512,
    RowReflow = 1024,
    CellReflow = 2048,
    LineBlockReflow = 4096,
    LineReflow = 8192,
    TextBoxReflow = 16384,
    DocumentSave = 32768,
    DocumentToFormat = 65536,
    LayoutToFormat = 131072,
    GarmenixBuild = 262144,
    GarmenixOptimization = 524288,
    GarmenixToFormat = 1048576,
    EndDocument = 2097152,
    Total = 4194304,
}
/// <summary>
/// None is 0 and is the default.
/// </summary>
[EnumMapping]
internal enum ArrowStyle : int {
    None = 0,
    Arrow = 1,
    Stealth = 2,
    Diamond = 3,
    Oval = 4,
    Open = 5,
    Custom = 6,
}
/// <summary>
/// None is 0, so an unassigned mode reads as None.
/// </summary>
internal enum WarmUpMode : int {
    None = 0,
    WarmUp = 1,
    Time = 2,
    Memory = 3,
}
/// <summary>
/// Extending IDisposable means implementers must provide Dispose and callers can hold instances in
/// a using block. SetByteAt takes its byte by ref, so the caller must pass an assignable variable
/// whose value the implementation may overwrite, while ReadByteAt returns its byte through out.
/// </summary>
internal interface IDisposableAlt : System.IDisposable {
    int Count();
    void ReadByteAt(int index, out byte value);
    void SetByteAt(int index, ref byte value);
    void Clear();
    IDisposableAlt CreateNew();
}
internal interface IFlagHolder {
    bool IsEnabled();
}
internal interface IStreamProvider3 {
    System.IO.Stream MergeWorkbooks(System.Collections.Generic.List<SourceItem> items, DocumentFormat format);
}
/// <summary>
/// Chooses one ConversionContext3 from the list, with the ImageJoinOptions available to guide the
/// choice.
/// </summary>
internal interface IItemSelector {
    ConversionContext3 SelectItem(System.Collections.Generic.List<ConversionContext3> items, ImageJoinOptions options);
}
/// <summary>
/// Extending IEquatable of itself obliges implementers to provide Equals(IEquatableText); the
/// ToString member is satisfied by the public ToString every class inherits.
/// </summary>
internal interface IEquatableText : System.IEquatable<IEquatableText> {
    string ToString();
    bool HashKey();
}
/// <summary>
/// Both methods receive a factory delegate rather than a ready viewer, so the implementation builds
/// the IDocumentViewer itself from the options and cancellation token; ConvertPages also takes an
/// array of page numbers.
/// </summary>
internal interface IViewerTaskRunner {
    void ConvertDocument(System.Func<GalnoRas.Viewer.Options.ViewOptions, System.Threading.CancellationToken, IDocumentViewer> createViewer, GalnoRas.Viewer.Options.ViewOptions options, System.Threading.CancellationToken cancellationToken);
    void ConvertPages(System.Func<GalnoRas.Viewer.Options.ViewOptions, System.Threading.CancellationToken, IDocumentViewer> createViewer, GalnoRas.Viewer.Options.ViewOptions options, System.Threading.CancellationToken cancellationToken, int[] pageNumbers);
}
/// <summary>
/// Static readonly fixes each field after type initialisation, but for bitTable it fixes only the
/// array reference: its elements remain writable by any code that can reach the field.
/// </summary>
internal static class LookupTables3 {
    internal static readonly byte[,] bitTable;
    internal static readonly string keyName;
    internal static readonly string valueName;
    internal static readonly int keyLength;
    internal static readonly int valueLength;
}
internal interface IKeyHolder {
    FileHeader Header();
    byte[] Key();
    void LoadHeader(System.IO.Stream stream);
}
[StringValue("System.Object")]
internal interface IEntryProvider {
    [MarkerAttribute2(true)]
    System.IO.Stream OpenStream();
    int GetLength();
    string GetFilePath();
}
internal interface INameProvider {
    string FilePath();
}
/// <summary>
/// Count and Entries are separate members, so an implementation may report a count without the
/// sequence being enumerated.
/// </summary>
[StringValue("System.Object")]
internal interface IEntryCollection {
    int Count();
    System.Collections.Generic.IEnumerable<IEntryProvider> Entries();
}
/// <summary>
/// SpecialName marks GetFrame in metadata for tools that read it and does not change what a call
/// returns.
/// </summary>
internal abstract class ShapeBaseAlt : ComparisonNode3, IDocumentSource {
    [System.Runtime.CompilerServices.SpecialName]
    public abstract TextFrameBase GetFrame();
}
/// <summary>
/// RectangleF is a struct, so GetBounds hands back a copy; editing that copy leaves the frame
/// unchanged until it is passed to SetBounds.
/// </summary>
internal abstract class TextFrameBase {
    internal abstract string GetText();
    internal abstract void SetText(string text);
    internal abstract System.Collections.Generic.List<BlockStyleBase> GetParagraphs();
    internal abstract Aspose.Slides.ITextFrame GetTextFrame();
    internal abstract System.Drawing.RectangleF GetBounds();
    internal abstract void SetBounds(System.Drawing.RectangleF bounds);
}
/// <summary>
/// The four margin-like offset lists each come as a getter and setter pair. ContentTexts and
/// FormattedTexts are rectangular string[,] arrays, so every row has the same column count, read
/// with GetLength(0) and GetLength(1).
/// </summary>
internal abstract class ChartDataBase : MeasureBase {
    internal abstract System.Collections.Generic.List<RowBase> RowItems();
    internal abstract System.Collections.Generic.List<ShapeList> ColumnItems();
    internal abstract System.Collections.Generic.List<double> LeftOffsets();
    internal abstract void SetLeftOffsets(System.Collections.Generic.List<double> offsets);
    internal abstract System.Collections.Generic.List<double> TopOffsets();
    internal abstract void SetTopOffsets(System.Collections.Generic.List<double> offsets);
    internal abstract System.Collections.Generic.List<double> RightOffsets();
    internal abstract void SetRightOffsets(System.Collections.Generic.List<double> offsets);
    internal abstract System.Collections.Generic.List<double> BottomOffsets();
    internal abstract void SetBottomOffsets(System.Collections.Generic.List<double> offsets);
    internal abstract System.Collections.Generic.List<ParagraphStyleBase> GetCells();
    internal abstract string[,] ContentTexts();
    internal abstract void SetContentTexts(string[,] texts);
    internal abstract string[,] FormattedTexts();
    internal abstract void SetFormattedTexts(string[,] texts);
}
internal abstract class TextSourceBase : ComparisonNode3 {
    internal abstract string GetName();
    internal abstract string SourceCode();
}
internal interface IValueItem : ICssValue, System.IEquatable<IValueItem> {
    string PropertyName();
    string PropertyValue();
    bool IsImportant();
    bool IsInherited();
    bool IsValid();
    CssValueKind ValueKind();
}
/// <summary>
/// Adds AddOrReplace, which returns a bool, and IsEmpty on top of the ordinary list members over
/// IValueItem.
/// </summary>
internal interface IValueList : ICssValue, System.Collections.Generic.IList<IValueItem>, System.Collections.Generic.ICollection<IValueItem>, System.Collections.Generic.IEnumerable<IValueItem>, System.Collections.IEnumerable {
    bool IsEmpty();
    bool AddOrReplace(IValueItem item);
}
/// <summary>
/// The generic parameter lets each subclass fix its own package type; SetPackage reports through
/// its bool return.
/// </summary>
internal abstract class ProviderBase2<TPackage> : MetadataReaderBase {
    public abstract TPackage GetPackage();
    public abstract bool SetPackage(TPackage package);
}
internal abstract class SerializerBase2 {
    public abstract object Convert(JsonWriterBase writer, System.Type type, object value, SerializerOptions options);
}
/// <summary>
/// The two WriteTo overloads let output go either to an open stream or to a file path.
/// </summary>
internal interface IStreamSource {
    System.IO.Stream GetStream();
    AudioSourceHolder GetAudioSource();
    void WriteTo(System.IO.Stream stream);
    void WriteTo(string path);
}
/// <summary>
/// The buffer, offset and count parameters follow the same order as Stream.Write.
/// </summary>
internal interface IBufferWriter2 {
    void WriteSamples(byte[] buffer, int offset, int count);
}
/// <summary>
/// TryLoad22 follows the Try pattern, returning a bool and yielding the entry through an out
/// parameter typed by the caller; EnumerateKeys filters keys by a prefix.
/// </summary>
internal interface IKeyValueStore {
    void Save(string key, object value);
    bool TryLoad22<TEntry>(string key, out TEntry entry);
    System.Collections.Generic.IEnumerable<string> EnumerateKeys(string prefix);
}
internal interface IHolderList {
    void AddSegment(IShape2 segment);
    [ExposedMember]
    System.Collections.Generic.IList<IShape2> Segments();
}
/// <summary>
/// Margin appears twice as overloads, one reading and one taking a double, whereas Position has
/// only the form that takes a value.
/// </summary>
internal interface IMeasure {
    [MarkerAttribute2(true)]
    CloneableNode Frame();
    double Margin();
    void Position(double value);
    double Spacing();
    ItemKind2 Alignment();
    IRectangle2 Theme();
    double Padding();
    void Margin(double value);
}
/// <summary>
/// Operations come in two shapes: overloads that return a new byte array, and overloads that take
/// an output array plus offset and return an int. Init receives a bool choosing the encryption or
/// decryption direction together with the cipher parameters.
/// </summary>
internal interface ICryptoTransform2 {
    string AlgorithmName();
    void Init(bool forEncryption, ICipherParameters parameters);
    int BlockSize();
    int GetUpdateOutputSize(int length);
    int ComputePaddedSize(int length);
    byte[] ProcessByte(byte input);
    int ProcessByte(byte input, byte[] output, int outOffset);
    byte[] ProcessBytes(byte[] input);
    byte[] ProcessBytes(byte[] input, int inOffset, int length);
    int ProcessBytes(byte[] input, byte[] output, int outOffset);
    int ProcessBytes(byte[] input, int inOffset, int length, byte[] output, int outOffset);
    byte[] Flush();
    byte[] DecodeAll(byte[] input);
    byte[] DecodeBlock(byte[] input, int inOffset, int length);
    int DecodeToBuffer(byte[] output, int outOffset);
    int DecodeInto(byte[] input, byte[] output, int outOffset);
    int DecodeRangeInto(byte[] input, int inOffset, int length, byte[] output, int outOffset);
    void Reset();
}
/// <summary>
/// ButtonElement2 in this file implements this interface.
/// </summary>
internal interface IFinalizable {
    void Complete();
}
internal interface ICertificateHolder {
    System.Security.Cryptography.X509Certificates.X509Certificate2 SigningCertificate();
    void Certificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate);
}
/// <summary>
/// Deserialize takes text, while each serialize target, StreamSource4 or StreamWrapper, has one
/// overload that returns a new target and one that writes into a target the caller supplies.
/// </summary>
internal interface IObjectSerializer {
    object Deserialize(string text);
    StreamSource4 Serialize(object value);
    [MarkerAttribute2(true)]
    void Serialize(object value, StreamSource4 target);
    StreamWrapper SerializeToWrapper(object value);
    [MarkerAttribute2(true)]
    void Serialize(object value, StreamWrapper target);
}
/// <summary>
/// Index, MaxIndex, StartIndex, EndIndex and Extras are each exposed as a getter method paired with
/// a setter method.
/// </summary>
internal interface IGroupCollection : IChangeGroup, IStyledChange, System.Collections.IEnumerable {
    ISegmentCollection[] GetRows();
    IChangeTree[] GetCellGroups();
    int Index();
    void SetIndex(int value);
    int MaxIndex();
    void SetMaxIndex(int value);
    int StartIndex();
    void SetStartIndex(int value);
    int EndIndex();
    void SetEndIndex(int value);
    System.Collections.Generic.List<object> Extras();
    void SetExtras(System.Collections.Generic.List<object> extras);
}
internal interface IStyleHolder : IComparisonStyle2 {
    void SetStyle(IStyleHolder style);
}
/// <summary>
/// The two overloads differ only in whether the reader is given its data as a byte array alongside
/// the name and index.
/// </summary>
internal interface IFactory {
    IGridReader CreateReader(string name, int index);
    IGridReader CreateReader(string name, byte[] data, int index);
}
/// <summary>
/// ValueKind returns the CssTokenKind enum declared in this file.
/// </summary>
internal interface ITokenProvider : IContentProvider3 {
    CssTokenKind ValueKind();
}
internal interface IVisitor {
    void RenderPreviewPages(PreviewProcessor processor);
}
internal interface IDocumentInfoProvider {
    GalnoRas.Signature.Domain.IDocumentInfo GetDocumentInfo(DocumentInfoProcess process);
}
