/// <summary>
/// Internal enumerations that give names to fixed integer codes. Some run from zero in steps of
/// one, like the paragraph and character property lists at the top. Others carry sparse explicit
/// values spelled out member by member, such as the chunk, color-space and profile-tag signatures
/// and the compression codes. AlphaFlags is a bit set whose members combine. The types share no
/// state and hold no logic, so changing a value changes the integer that every cast, comparison or
/// stored copy of that member produces.
/// </summary>
internal enum ElementKind : int {
    Justification = 0,
    FirstLineIndent = 1,
    StartIndent = 2,
    EndIndent = 3,
    SpaceBefore = 4,
    SpaceAfter = 5,
    DropCaps = 6,
    AutoLeading = 7,
    LeadingType = 8,
    AutoHyphenate = 9,
    HyphenatedWordSize = 10,
    PreHyphen = 11,
    PostHyphen = 12,
    ConsecutiveHyphens = 13,
    Zone = 14,
    HyphenateCapitalized = 15,
    HyphenationPreference = 16,
    WordSpacing = 17,
    LetterSpacing = 18,
    GlyphSpacing = 19,
    SingleWordJustification = 20,
    Hanging = 21,
    AutoTCY = 22,
    KeepTogether = 23,
    BurasagariType = 24,
    KinsokuOrder = 25,
    Kinsoku = 26,
    KurikaeshiMojiShori = 27,
    MojiKumiTable = 28,
    EveryLineComposer = 29,
    TabStops = 30,
    DefaultTabWidth = 31,
    DefaultStyle = 32,
    ParagraphDirection = 33,
    JustificationMethod = 34,
    ComposerEngine = 35,
}

/// <summary>
/// Values run 0 to 5 in declaration order, so default(PageLayout) and an unset field read as
/// SinglePage.
/// </summary>
internal enum PageLayout : int {
    SinglePage = 0,
    OneColumn = 1,
    TwoColumnLeft = 2,
    TwoColumnRight = 3,
    TwoPageLeft = 4,
    TwoPageRight = 5,
}

/// <summary>
/// ProgUnknown is -1, outside the 0 to 4 run of the other members. As a result
/// default(ColorPalette) is LRCP rather than ProgUnknown, and a zero value cannot signal unknown.
/// </summary>
internal enum ColorPalette : int {
    ProgUnknown = -1,
    LRCP = 0,
    RLCP = 1,
    RPCL = 2,
    PCRL = 3,
    CPRL = 4,
}

/// <summary>
/// Unknown is 0, so default(ChunkKind) equals Unknown. An int cast to ChunkKind that matches none
/// of the listed codes keeps its own number and does not become Unknown.
/// </summary>
internal enum ChunkKind : int {
    IHDR = 1229472850,
    PLTE = 1347179589,
    IDAT = 1229209940,
    IEND = 1229278788,
    hIST = 1749635924,
    bKGD = 1649100612,
    tRNS = 1951551059,
    gAMA = 1732332865,
    cHRM = 1665684045,
    sBIT = 1933723988,
    tEXt = 1950701684,
    zTXt = 2052348020,
    tIME = 1950960965,
    pHYs = 1883789683,
    iTXt = 1767135348,
    Unknown = 0,
}

internal enum ColorProfile2 : int {
    D50 = 0,
    D65 = 1,
}

internal enum ValueKind3 : int {
    None = 0,
    Object = 1,
    Array = 2,
    Constructor = 3,
}

/// <summary>
/// Members run 0 through 78 without gaps, then HindiNumbers jumps to 88.
/// </summary>
internal enum ChannelKind : int {
    Font = 0,
    FontSize = 1,
    FauxBold = 2,
    FauxItalic = 3,
    AutoLeading = 4,
    Leading = 5,
    HorizontalScale = 6,
    VerticalScale = 7,
    Tracking = 8,
    BaselineShift = 9,
    CharacterRotation = 10,
    AutoKern = 11,
    FontCaps = 12,
    FontBaseline = 13,
    FontOTPosition = 14,
    StrikethroughPosition = 15,
    UnderlinePosition = 16,
    UnderlineOffset = 17,
    Ligatures = 18,
    DiscretionaryLigatures = 19,
    ContextualLigatures = 20,
    AlternateLigatures = 21,
    OldStyle = 22,
    Fractions = 23,
    Ordinals = 24,
    Swash = 25,
    Titling = 26,
    ConnectionForms = 27,
    StylisticAlternates = 28,
    Ornaments = 29,
    FigureStyle = 30,
    ProportionalMetrics = 31,
    Kana = 32,
    Italics = 33,
    Ruby = 34,
    BaselineDirection = 35,
    Tsume = 36,
    StyleRunAlignment = 37,
    Language = 38,
    JapaneseAlternateFeature = 39,
    EnableWariChu = 40,
    WariChuLineCount = 41,
    WariChuLineGap = 42,
    WariChuSubLineAmount = 43,
    WariChuWidowAmount = 44,
    WariChuOrphanAmount = 45,
    WariChuJustification = 46,
    TCYUpDownAdjustment = 47,
    TCYLeftRightAdjustment = 48,
    LeftAki = 49,
    RightAki = 50,
    JiDori = 51,
    NoBreak = 52,
    FillColor = 53,
    StrokeColor = 54,
    Blend = 55,
    FillFlag = 56,
    StrokeFlag = 57,
    FillFirst = 58,
    FillOverPrint = 59,
    StrokeOverPrint = 60,
    LineCap = 61,
    LineJoin = 62,
    LineWidth = 63,
    MiterLimit = 64,
    LineDashOffset = 65,
    LineDashArray = 66,
    Type1EncodingNames = 67,
    Kashidas = 68,
    DirOverride = 69,
    DigitSet = 70,
    DiacVPos = 71,
    DiacXOffset = 72,
    DiacYOffset = 73,
    OverlapSwash = 74,
    JustificationAlternates = 75,
    StretchedAlternates = 76,
    FillVisibleFlag = 77,
    StrokeVisibleFlag = 78,
    /// <summary>
    /// Values 79 to 87 have no member, so the enum has 80 members but its largest value is 88. An
    /// array indexed by value needs 89 slots, not 80.
    /// </summary>
    HindiNumbers = 88,
}

internal enum PageMode : int {
    UseNone = 0,
    UseOutlines = 1,
    UseThumbs = 2,
    FullScreen = 3,
    UseOC = 4,
}

/// <summary>
/// There is no member for 0, so default(FillRule) matches neither Alternate nor Winding.
/// </summary>
internal enum FillRule : int
{
    Alternate = 1,
    Winding = 2,
}

/// <summary>
/// Values start at 100 and skip 101, 102, 105 and 106; default(EffectKind) is 0, which has no name
/// here.
/// </summary>
internal enum EffectKind : int {
    DropShadowMulti = 100,
    GradientFillMulti = 103,
    SolidFillMulti = 104,
    InnerShadowMulti = 107,
    StrokeMulti = 108,
}

internal enum PageBoxType : int {
    MediaBox = 0,
    CropBox = 1,
    BleedBox = 2,
    TrimBox = 3,
    ArtBox = 4,
}

internal enum SizeMatchMode : int
{
    Standard = 0,
    Exact = 1,
    ExactMaxAllowed = 2,
    SmallObject = 3,
}

internal enum ArrayPoolMode : int {
    ExactSize = 0,
    ExactOrGreaterSize = 1,
}

/// <summary>
/// Members are declared out of numeric order and None is 1, not 0. Enum.GetValues still returns
/// them sorted by value: None 1, Rle 2, Ccitt3 3, Ccitt4 4, Lzw 5, Jpeg 6, PackBits 32773.
/// </summary>
internal enum CompressionType : int {
    None = 1,
    Rle = 2,
    Lzw = 5,
    Ccitt3 = 3,
    Ccitt4 = 4,
    Jpeg = 6,
    PackBits = 32773,
}

/// <summary>
/// Values are four-character signatures packed big-endian, e.g. PelviliaData is "PELVILIA " = 0x58595A20 =
/// 1482250784. The trailing space is part of the code.
/// </summary>
internal enum ColorSpace2 : uint {
    PelviliaData = 1482250784,
    LabData = 1281450528,
    LuvData = 1282766368,
    YCbCrData = 1497588338,
    YxyData = 1501067552,
    RgbData = 1380401696,
    GrayData = 1196573017,
    HsvData = 1213421088,
    HlsData = 1212961568,
    CmykData = 1129142603,
    CmyData = 1129142560,
    N2ColorData = 843271250,
    N3ColorData = 860048466,
    N4ColorData = 876825682,
    N5ColorData = 893602898,
    N6ColorData = 910380114,
    N7ColorData = 927157330,
    N8ColorData = 943934546,
    N9ColorData = 960711762,
    N10CcolorData = 1094929490,
    N11ColorData = 1111706706,
    N12ColorData = 1128483922,
    N13ColorData = 1145261138,
    N14ColorData = 1162038354,
    N15ColorData = 1178815570,
    NamedData = 1852662636,
    UnknownData = 1061109567,
}

/// <summary>
/// None is 5, the last value, so default(TargetFramework) is Common rather than None.
/// </summary>
[LabelAttribute3]
internal enum TargetFramework : int {
    Common = 0,
    NetStandard20 = 1,
    NetStandard31 = 2,
    Unix20 = 3,
    Unix31 = 4,
    None = 5,
}

internal enum BrushKind : int {
    Solid = 0,
    Hatch = 1,
    Texture = 2,
    LinearGradient = 3,
    PathGradient = 4,
}

internal enum CellKind : int {
    TTF = 0,
    Type1 = 1,
    CFF = 2,
    OTF = 3,
}

/// <summary>
/// The Red, Green and Blue colorant tags share their numbers with the matching matrix-column tags,
/// which makes each pair a single value.
/// </summary>
internal enum ProfileTagSignature : int {
    AtoB0Tag = 1093812784,
    AtoB1Tag = 1093812785,
    AtoB2Tag = 1093812786,
    BlueColorantTag = 1649957210,
    /// <summary>
    /// Equal to BlueColorantTag, so comparison cannot tell the two apart, a switch cannot list both
    /// as case labels, and ToString may return either name. The same holds for the Green and Red
    /// pairs.
    /// </summary>
    BlueMatrixColumnTag = 1649957210,
    BlueTrcTag = 1649693251,
    BtoA0Tag = 1110589744,
    BtoA1Tag = 1110589745,
    BtoA2Tag = 1110589746,
    CalibrationDateTimeTag = 1667329140,
    CharTargetTag = 1952543335,
    ChromaticAdaptationTag = 1667785060,
    ChromaticityTag = 1667789421,
    ColorantOrderTag = 1668051567,
    ColorantTableTag = 1668051572,
    ColorantTableOutTag = 1668050804,
    ColorimetricIntentImageStateTag = 1667852659,
    CopyrightTag = 1668313716,
    CrdInfoTag = 1668441193,
    DataTag = 1684108385,
    DateTimeTag = 1685350765,
    DeviceMfgDescTag = 1684893284,
    DeviceModelDescTag = 1684890724,
    DeviceSettingsTag = 1684371059,
    DtoB0Tag = 1144144432,
    DtoB1Tag = 1144144433,
    DtoB2Tag = 1144144434,
    DtoB3Tag = 1144144435,
    BtoD0Tag = 1110590512,
    BtoD1Tag = 1110590513,
    BtoD2Tag = 1110590514,
    BtoD3Tag = 1110590515,
    GamutTag = 1734438260,
    GrayTrcTag = 1800688195,
    GreenColorantTag = 1733843290,
    GreenMatrixColumnTag = 1733843290,
    GreenTrcTag = 1733579331,
    LuminanceTag = 1819635049,
    MeasurementTag = 1835360627,
    MediaBlackPointTag = 1651208308,
    MediaWhitePointTag = 2004119668,
    NamedColor2Tag = 1852009522,
    OutputResponseTag = 1919251312,
    PerceptualRenderingIntentGamutTag = 1919510320,
    Preview0Tag = 1886545200,
    Preview1Tag = 1886545201,
    Preview2Tag = 1886545202,
    PrintConditionTag = 1886675822,
    ProfileDescriptionTag = 1684370275,
    ProfileSequenceDescTag = 1886610801,
    ProfileSequceIdTag = 1886611812,
    Ps2Crd0Tag = 1886610480,
    Ps2Crd1Tag = 1886610481,
    Ps2Crd2Tag = 1886610482,
    Ps2Crd3Tag = 1886610483,
    Ps2ZenratorTag = 1886597747,
    Ps2RenderingIntentTag = 1886597737,
    RedColorantTag = 1918392666,
    RedMatrixColumnTag = 1918392666,
    RedTrcTag = 1918128707,
    SaturationRenderingIntentGamutTag = 1919510322,
    ScreeningDescTag = 1935897188,
    ScreeningTag = 1935897198,
    TechnologyTag = 1952801640,
    UcrBgTag = 1650877472,
    ViewingCondDescTag = 1987405156,
    ViewingConditionsTag = 1986618743,
}

internal enum AiCommand : int {
    XObject = 0,
    ProcSet = 1,
    Font = 2,
    Shading = 3,
    Pattern = 4,
    ColorSpace = 5,
    Properties = 6,
    ExtGState = 7,
}

/// <summary>
/// Each member is a single bit, so members combine with the | operator. For example, Transparency |
/// MediaNegative is 5, and ToString on it gives "Transparency, MediaNegative". A value of 0 has no
/// name and prints as "0".
/// </summary>
[System.Flags]
internal enum AlphaFlags : ulong {
    Transparency = 1,
    Matte = 2,
    MediaNegative = 4,
    MediaBlackAndWhite = 8,
}

/// <summary>
/// Unknown sits far above the 0 to 6 run of the other kinds, so a range check such as value &lt;=
/// Monochrome leaves it out.
/// </summary>
internal enum LutType : int {
    MatrixTrc = 0,
    N3DLut = 1,
    N4DLut = 2,
    NdLut = 3,
    NamedColor = 4,
    Mpe = 5,
    Monochrome = 6,
    Unknown = 134217727,
}
