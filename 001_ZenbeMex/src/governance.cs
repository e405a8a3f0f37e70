/*
 * Declares named numeric values used elsewhere: plain enums, [Flags] bit sets, and sets whose
 * members are hidden from debugger views. No member carries behavior, and meaning rests only on
 * the numbers. Callers that store, compare or cast these values therefore depend on each explicit
 * assignment staying fixed. Several types start above zero, skip values or use 16-bit maximums,
 * which changes what default(T) and an unassigned field mean. The [Flags] types combine with
 * bitwise OR, while the rest name single values and are not marked for combination.
 */
using System;

/// <summary>
/// Most bits come in pairs, an Inherit bit beside a setting bit of the same name. GridX, GridY,
/// ClickControl and DblClickControl have only Inherit bits. Each member is a distinct power of two,
/// so Design | ShowGrid gives 2 | 32 = 34.
/// </summary>
[Flags]
internal enum DesignerViewFlags : uint
{
    /// <summary>
    /// None is zero, so HasFlag(None) is true for every value; test for it with == None instead.
    /// </summary>
    None = 0u,
    InheritDesign = 1u,
    Design = 2u,
    InheritShowToolbox = 4u,
    ShowToolbox = 8u,
    InheritShowGrid = 16u,
    ShowGrid = 32u,
    InheritSnapToGrid = 64u,
    SnapToGrid = 128u,
    InheritGridX = 256u,
    InheritGridY = 512u,
    InheritClickControl = 1024u,
    InheritDblClickControl = 2048u,
    InheritShowInvisible = 4096u,
    ShowInvisible = 8192u,
    InheritShowTooltips = 16384u,
    ShowTooltips = 32768u,
    InheritLayoutImmediate = 65536u,
    /// <summary>
    /// This is the highest bit in use, bit 17. A further flag would take 262144, bit 18, and still
    /// fit in the uint.
    /// </summary>
    LayoutImmediate = 131072u,
}

/// <summary>
/// Value 2 is skipped, so Zoom is 3. Casting 2 gives a PictureFillMode that matches no member.
/// </summary>
internal enum PictureFillMode : int
{
    Clip = 0,
    Stretch = 1,
    Zoom = 3,
}

/// <summary>
/// The two bits combine freely: QUANT | HUFF is 1 | 2 = 3, and NONE (0) means neither is set.
/// </summary>
[Flags]
internal enum CompressionFlags : int
{
    NONE = 0,
    QUANT = 1,
    HUFF = 2,
}

/// <summary>
/// Parentheses is 0, so it is the value an unassigned field of this type holds.
/// </summary>
internal enum MathDelimiter : int
{
    Parentheses = 0,
    DollarSign = 1,
    BeginEndMath = 2,
}

/// <summary>
/// Six hidden members, Option0 to Option5, numbered 0 to 5 with no gaps.
/// </summary>
internal enum ChoiceSetOne : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
}

/// <summary>
/// Twelve hidden members numbered 0 to 11 in declaration order.
/// </summary>
internal enum ChoiceSetTwo : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option6 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option7 = 7,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option8 = 8,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option9 = 9,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option10 = 10,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option11 = 11,
}

/// <summary>
/// Bar and Default are both 0, so an unassigned field equals both names.
/// </summary>
internal enum BarStyle : int
{
    Bar = 0,
    Linear = 1,
    NoBar = 2,
    Skewed = 3,
    /// <summary>
    /// Default repeats 0, so BarStyle.Default == BarStyle.Bar, and Enum.ToString on 0 may return
    /// either name. A switch cannot list both as separate case labels, because duplicate case
    /// values do not compile.
    /// </summary>
    Default = 0,
}

/// <summary>
/// Numbering starts at 1, so default(NumberFormatKind), which is 0, matches no member. An unset
/// field must be checked before it is used as a kind.
/// </summary>
internal enum NumberFormatKind : int
{
    UINT = 1,
    INT = 2,
    IEEEFP = 3,
    VOID = 4,
    COMPLEXINT = 5,
    COMPLEXIEEEFP = 6,
}

/// <summary>
/// Option0 to Option6 run 0 to 6 without gaps, and the last member breaks the sequence.
/// </summary>
internal enum ChoiceSetThree : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option6 = 6,
    /// <summary>
    /// 65535 is 0xFFFF, the largest 16-bit unsigned value, so this member sorts after every other
    /// one. A check such as value &lt;= Option6 leaves it out.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option7 = 65535,
}

/// <summary>
/// Two hidden members, 0 and 1; the zero member is the default.
/// </summary>
internal enum ChoiceSetFour : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
}

/// <summary>
/// Twenty-five hidden members, each valued at its own suffix, 0 through 24.
/// </summary>
internal enum ChoiceSetFive : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option6 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option7 = 7,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option8 = 8,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option9 = 9,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option10 = 10,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option11 = 11,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option12 = 12,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option13 = 13,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option14 = 14,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option15 = 15,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option16 = 16,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option17 = 17,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option18 = 18,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option19 = 19,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option20 = 20,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option21 = 21,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option22 = 22,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option23 = 23,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option24 = 24,
}

/// <summary>
/// Three hidden members numbered 0 to 2.
/// </summary>
internal enum ChoiceSetSix : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
}

/// <summary>
/// The two Darken members sit at 0 and 1 and the two Lighten members at 2 and 3. A check value
/// &gt;= Lighten therefore picks out exactly Lighten and LightenLess.
/// </summary>
internal enum ColorAdjustment : int
{
    Darken = 0,
    DarkenLess = 1,
    Lighten = 2,
    LightenLess = 3,
}

/// <summary>
/// None is 0, and the remaining six members run 1 to 6 without gaps.
/// </summary>
internal enum RevisionKind2 : int
{
    None = 0,
    Normal = 1,
    AddBefore = 2,
    ChangeBefore = 3,
    DeleteBefore = 4,
    ChangeAfter = 5,
    DeleteAndChange = 6,
}

/// <summary>
/// Singleton is 0, so an unassigned ServiceLifetime field reads as Singleton rather than as an
/// unset marker.
/// </summary>
internal enum ServiceLifetime : int
{
    Singleton = 0,
    Scoped = 1,
    Transient = 2,
}

/// <summary>
/// Three hidden members numbered 0 to 2.
/// </summary>
internal enum ChoiceSetEight : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
}

/// <summary>
/// Seventeen hidden members, 0 through 16.
/// </summary>
internal enum ChoiceSetNine : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option6 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option7 = 7,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option8 = 8,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option9 = 9,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option10 = 10,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option11 = 11,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option12 = 12,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option13 = 13,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option14 = 14,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option15 = 15,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option16 = 16,
}

/// <summary>
/// Three hidden members numbered 0 to 2.
/// </summary>
internal enum ChoiceSetTen : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
}

/// <summary>
/// MainLoop is 0 and so is the default; the two deferred members follow at 1 and 2.
/// </summary>
internal enum UpdateQueueKind : int
{
    MainLoop = 0,
    DeferredUpdateRef = 1,
    DeferredUpdateLayout = 2,
}

/// <summary>
/// Each member is its own power of two from 1 to 32768, so kinds combine with OR. For example, Row
/// | Cell = 8 | 16 = 24, and (value &amp; Table) != 0 tests for a single kind.
/// </summary>
[Flags]
internal enum LayoutElementKinds : int
{
    /// <summary>
    /// Zero sets no bit; compare with == None, since HasFlag(None) is always true.
    /// </summary>
    None = 0,
    Page = 1,
    Column = 2,
    Table = 4,
    Row = 8,
    Cell = 16,
    Line = 32,
    Span = 64,
    Warp = 128,
    Footnote = 256,
    Endnote = 512,
    HeaderFooter = 1024,
    TextBox = 2048,
    Comment = 4096,
    NoteSeparator = 8192,
    Note = 16384,
    /// <summary>
    /// This is the highest kind bit. A further kind would be 65536, which still fits in the int.
    /// </summary>
    Group = 32768,
}

/// <summary>
/// Eighteen members numbered 0 to 17 with no gaps; None is 0 and therefore the default token.
/// </summary>
internal enum JsonTokenType2 : int
{
    None = 0,
    StartObject = 1,
    StartArray = 2,
    StartConstructor = 3,
    PropertyName = 4,
    Comment = 5,
    Raw = 6,
    Integer = 7,
    Float = 8,
    String = 9,
    Boolean = 10,
    Null = 11,
    Undefined = 12,
    EndObject = 13,
    EndArray = 14,
    EndConstructor = 15,
    Date = 16,
    Long = 17,
}

/// <summary>
/// CLASSIC is 0, meaning no bits are set, so HasFlag(CLASSIC) is true for every value. NORTC,
/// NOEOL, BYTEALIGN and WORDALIGN are bits 1, 2, 4 and 8, so NOEOL | BYTEALIGN = 6.
/// </summary>
[Flags]
internal enum FormatFlags : int
{
    CLASSIC = 0,
    NORTC = 1,
    NOEOL = 2,
    BYTEALIGN = 4,
    WORDALIGN = 8,
    CLASSF = 1,
}

/// <summary>
/// Eleven hidden members numbered 0 to 10.
/// </summary>
internal enum ChoiceSetEleven : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option6 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option7 = 7,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option8 = 8,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option9 = 9,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option10 = 10,
}

/// <summary>
/// Numbering starts at 1, so 0, the default, names no control kind. Text through DropList cover 1
/// to 7.
/// </summary>
internal enum ControlKind2 : int
{
    Text = 1,
    List = 2,
    Combo = 3,
    CheckBox = 4,
    OptionButton = 5,
    Toggle = 6,
    DropList = 7,
}

/// <summary>
/// Columns is 0, the default axis; Rows is 1.
/// </summary>
internal enum GridAxis : int
{
    Columns = 0,
    Rows = 1,
}

/// <summary>
/// Two hidden members, 0 and 1.
/// </summary>
internal enum ChoiceSetTwelve : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
}

/// <summary>
/// Three operations numbered 0 to 2; CountTokens is the default.
/// </summary>
internal enum ApiOperation : int
{
    CountTokens = 0,
    GenerateContent = 1,
    ModelsList = 2,
}

/// <summary>
/// The type is stored as a ushort, and Proportional is 65535, the ushort maximum. Only 0 and 65535
/// are named, so any value between them matches no member.
/// </summary>
internal enum ColumnWidthMode : ushort
{
    Fixed = 0,
    Proportional = 65535,
}

/// <summary>
/// Hidden members Option0 to Option10 take the values 0 to 10 in order.
/// </summary>
internal enum ChoiceSetThirteen : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option6 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option7 = 7,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option8 = 8,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option9 = 9,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option10 = 10,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option11 = 1,
}

/// <summary>
/// Eleven hidden members numbered 0 to 10.
/// </summary>
internal enum ChoiceSetFourteen : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option6 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option7 = 7,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option8 = 8,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option9 = 9,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option10 = 10,
}

/// <summary>
/// Undefined is -1, not 0, so default(ScriptLayoutKind) is SubscriptSuperscript. Code that needs
/// the undefined state must assign it explicitly.
/// </summary>
internal enum ScriptLayoutKind : int
{
    Undefined = -1,
    SubscriptSuperscript = 0,
    UnderOver = 1,
}

/// <summary>
/// Numbering starts at 1, so the default 0 matches none of the three modes.
/// </summary>
internal enum HalftoneMode : int
{
    BILEVEL = 1,
    HALFTONE = 2,
    ERRORDIFFUSE = 3,
}

/// <summary>
/// Four hidden members numbered 0 to 3.
/// </summary>
internal enum ChoiceSetFifteen : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
}

/// <summary>
/// Only even values are named, and 4 is skipped: 0, 2, 6, 8, 10, 12, 14. An odd number or 4 cast to
/// this type matches no member.
/// </summary>
internal enum InlineObjectKind : int
{
    InlineImage0 = 0,
    InlineShape = 2,
    InlineWordArt = 6,
    InlineImage8 = 8,
    InlineOleObject = 10,
    InlineHorizontalRuleImage = 12,
    InlineHorizontalRuleShape = 14,
}

/// <summary>
/// Seven hidden members numbered 0 to 6.
/// </summary>
internal enum ChoiceSetSixteen : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option6 = 6,
}

/// <summary>
/// Five hidden members numbered 0 to 4.
/// </summary>
internal enum ChoiceSetSeventeen : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
}

/// <summary>
/// Single is 0 and therefore the default mode; Multi and Extended follow at 1 and 2.
/// </summary>
internal enum SelectionMode : int
{
    Single = 0,
    Multi = 1,
    Extended = 2,
}

/// <summary>
/// Six hidden members numbered 0 to 5.
/// </summary>
internal enum ChoiceSetEighteen : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option3 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option4 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option5 = 5,
}

/// <summary>
/// Three hidden members numbered 0 to 2.
/// </summary>
internal enum ChoiceSetNineteen : int
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Option2 = 2,
}

/// <summary>
/// Forty-one members numbered 0 to 40 with no gaps, so every value fits an index into an array of
/// length 41. Relationships is 0 and the default.
/// </summary>
internal enum OpenXmlPartKind : int
{
    Relationships = 0,
    Main = 1,
    WmlBeta = 2,
    SchemaLibrary = 3,
    CustomXml = 4,
    DrawingML = 5,
    DrawingMLMain = 6,
    DrawingMLPicture = 7,
    DrawingMLDiagram = 8,
    DrawingMLChart = 9,
    DrawingMLLockedCanvas = 10,
    ActiveX = 11,
    DigitalSignature = 12,
    MicrosoftDigitalSignature = 13,
    MarkupCompatibility = 14,
    WordprocessingCanvas = 15,
    DrawingMLIso29500 = 16,
    WordprocessingGroup = 17,
    WordprocessingInk = 18,
    WordrocessingShape = 19,
    W14Markup = 20,
    W15Markup = 21,
    DrawingMLChartColorStyle = 22,
    DrawingMLChartStyle = 23,
    DrawingMLDiagram2008 = 24,
    DrawingMLChart2007 = 25,
    DrawingMLChartDrawing = 26,
    Math = 27,
    DrawingMLChartEx = 28,
    DrawingMLChartEx1 = 29,
    DrawingMLChartEx2 = 30,
    DrawingMLChartEx3 = 31,
    DrawingMLChartEx4 = 32,
    DrawingMLChartEx5 = 33,
    W16Symex = 34,
    W16Cid = 35,
    W16Markup = 36,
    W16Cex = 37,
    W16Sdtdh = 38,
    Chart16Ac = 39,
    /// <summary>
    /// This is the highest value, so a member appended after it would take 41.
    /// </summary>
    CommentReaction = 40,
}

/// <summary>
/// Eight members numbered 0 to 7. Transient and Singleton reuse names from ServiceLifetime but have
/// different numbers: 6 and 7 here, 2 and 0 there. Casting the int from one enum to the other
/// therefore does not keep the name; map by name or with a switch instead.
/// </summary>
internal enum ServiceRegistrationKind : int
{
    Factory = 0,
    Constructor = 1,
    Constant = 2,
    IEnumerable = 3,
    ServiceProvider = 4,
    Scope = 5,
    Transient = 6,
    Singleton = 7,
}
