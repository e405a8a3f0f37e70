/*
 * Declares shared vocabulary for the rest of the program: integer-backed enums of fixed codes, one
 * flags enum whose bits can be combined, one plain data struct, and a set of interfaces that other
 * types implement. None of these declarations has a method body, so nothing here runs; all
 * behavior lives in implementers and callers. The interfaces pass data only through parameters and
 * return values, and none of them declares shared static state. Several interfaces rely on
 * overloading, so the member a call binds to depends on the compile-time types of its arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Resources;
using System.Security;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using ZenbeMex;
using ZenbeMex.Themes;
using ZenbeMex.Layout;
using ZenbeMex.Properties;
using ZenbeMex.Drawing;
using ZenbeMex.Settings;
using ZenbeMex.Markup;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Sixty-four members whose value always equals their two-digit suffix, from Code00 = 0 to Code63 =
/// 63, so every named value fits in six bits and default(SlotKind) is Code00. Casting an int
/// outside 0..63 still compiles and yields an unnamed value, so code converting raw numbers has to
/// range-check them itself.
/// </summary>
internal enum SlotKind : int
{
    /// <summary>
    /// DebuggerBrowsable(Never) only changes how a debugger displays the member; it changes no
    /// runtime value, comparison or cast.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code00 = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code01 = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code02 = 2,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code03 = 3,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code04 = 4,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code05 = 5,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code06 = 6,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code07 = 7,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code08 = 8,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code09 = 9,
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
    Code26 = 26,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code27 = 27,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code28 = 28,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code29 = 29,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code30 = 30,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code31 = 31,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code32 = 32,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code33 = 33,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code34 = 34,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code35 = 35,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code36 = 36,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code37 = 37,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code38 = 38,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code39 = 39,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code40 = 40,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code41 = 41,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code42 = 42,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code43 = 43,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code44 = 44,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code45 = 45,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code46 = 46,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code47 = 47,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code48 = 48,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code49 = 49,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code50 = 50,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code51 = 51,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code52 = 52,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code53 = 53,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code54 = 54,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code55 = 55,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code56 = 56,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code57 = 57,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code58 = 58,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code59 = 59,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code60 = 60,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code61 = 61,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code62 = 62,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Code63 = 63,
}
/// <summary>
/// Values are sparse and not ordered by number, so they cannot serve as a dense index or be walked
/// by incrementing. Many region-specific members equal a base member plus a multiple of 1024:
/// EnglishUS 1033 is 1024 + 9 (English), EnglishUK 2057 is 2048 + 9, and ArabicSaudiArabia 1025 is
/// 1024 + 1 (Arabic). Some members, such as Bengali at 1093, have no smaller base member, so the
/// pattern does not hold for every entry.
/// </summary>
internal enum LanguageId3 : int
{
    /// <summary>
    /// Zero is the enum's default, so an unassigned LanguageId3 field reads as LanguageNotSet and
    /// not as any other member.
    /// </summary>
    LanguageNotSet = 0,
    Afrikaans = 54,
    AfrikaansSouthAfrica = 1078,
    Albanian = 28,
    AlbanianAlbania = 1052,
    Alsatian = 1156,
    Amharic = 1118,
    Arabic = 1,
    ArabicAlgeria = 5121,
    ArabicBahrain = 15361,
    ArabicEgypt = 3073,
    ArabicIraq = 2049,
    ArabicJordan = 11265,
    ArabicKuwait = 13313,
    ArabicLebanon = 12289,
    ArabicLibya = 4097,
    ArabicMorocco = 6145,
    ArabicOman = 8193,
    ArabicQatar = 16385,
    ArabicSaudiArabia = 1025,
    ArabicSyria = 10241,
    ArabicTunisia = 7169,
    ArabicUAE = 14337,
    ArabicYemen = 9217,
    Armenian = 43,
    ArmenianArmenia = 1067,
    Assamese = 1101,
    Azeri = 44,
    AzeriCyrillic = 2092,
    AzeriLatin = 1068,
    Basque = 45,
    BasqueBasque = 1069,
    Belarusian = 35,
    BelarusianBelarus = 1059,
    Bengali = 1093,
    BengaliBangladesh = 2117,
    BosnianCyrillic = 8218,
    BosnianLatin = 5146,
    Breton = 1150,
    Bulgarian = 2,
    BulgarianBulgaria = 1026,
    Burmese = 1109,
    Catalan = 3,
    CatalanCatalan = 1027,
    Cherokee = 1116,
    ChineseHongKong = 3076,
    ChineseMacao = 5124,
    ChineseChina = 2052,
    ChineseSingapore = 4100,
    ChineseTaiwan = 1028,
    ChineseSimplified = 4,
    /// <summary>
    /// 31748 is 31 × 1024 + 4, so its low ten bits equal ChineseSimplified's 4; code that masks
    /// these values to their low ten bits sees the two as the same.
    /// </summary>
    ChineseTraditional = 31748,
    Croatian = 26,
    CroatianBozniaAndHerzegovina = 4122,
    CroatianCroatia = 1050,
    Czech = 5,
    CzechCzechRepublic = 1029,
    Danish = 6,
    DanishDenmark = 1030,
    Divehi = 101,
    DivehiMaldives = 1125,
    Dutch = 19,
    DutchBelgium = 2067,
    DutchNetherlands = 1043,
    Edo = 1126,
    English = 9,
    EnglishAustralia = 3081,
    EnglishBelize = 10249,
    EnglishCanada = 4105,
    EnglishCaribbean = 9225,
    EnglishHongKong = 15369,
    EnglishIndia = 16393,
    EnglishIndonesia = 14345,
    EnglishIreland = 6153,
    EnglishJamaica = 8201,
    EnglishMalaysia = 17417,
    EnglishNewZealand = 5129,
    EnglishPhilippines = 13321,
    EnglishSingapore = 18441,
    EnglishSouthAfrica = 7177,
    EnglishTrinidadAndTobago = 11273,
    EnglishUK = 2057,
    EnglishUS = 1033,
    EnglishZimbabwe = 12297,
    Estonian = 37,
    EstonianEstonia = 1061,
    Faeroese = 56,
    FaeroeseFaroeIslands = 1080,
    Filipino = 1124,
    Finnish = 11,
    FinnishFinland = 1035,
    French = 12,
    FrenchBelgium = 2060,
    FrenchCameroon = 11276,
    FrenchCanada = 3084,
    FrenchCongo = 9228,
    FrenchCoteDIvoire = 12300,
    FrenchFrance = 1036,
    FrenchHaiti = 15372,
    FrenchLuxembourg = 5132,
    FrenchMali = 13324,
    FrenchMonaco = 6156,
    FrenchMorocco = 14348,
    FrenchReunion = 8204,
    FrenchSenegal = 10252,
    FrenchSwitzerland = 4108,
    FrenchWestIndies = 7180,
    FrisianNetherlands = 1122,
    Fulfulde = 1127,
    GaelicScotland = 1084,
    Galician = 86,
    GalicianGalician = 1110,
    Georgian = 55,
    GeorgianGeorgia = 1079,
    German = 7,
    GermanAustria = 3079,
    GermanGermany = 1031,
    GermanLiechtenstein = 5127,
    GermanLuxembourg = 4103,
    GermanSwitzerland = 2055,
    Greek = 8,
    GreekGreece = 1032,
    Guarani = 1140,
    Gujarati = 71,
    GujaratiIndia = 1095,
    Hausa = 1128,
    Hawaiian = 1141,
    Hebrew = 13,
    HebrewIsrael = 1037,
    Hindi = 57,
    HindiIndia = 1081,
    Hungarian = 14,
    HungarianHungary = 1038,
    Ibibio = 1129,
    Icelandic = 15,
    IcelandicIceland = 1039,
    Igbo = 1136,
    Indonesian = 33,
    IndonesianIndonesia = 1057,
    Inuktitut = 1117,
    InuktitutLatinCanada = 2141,
    IrishIreland = 2108,
    Italian = 16,
    ItalianItaly = 1040,
    ItalianSwitzerland = 2064,
    Japanese = 17,
    JapaneseJapan = 1041,
    Kannada = 75,
    KannadaIndia = 1099,
    Kanuri = 1137,
    Kashmiri = 2144,
    KashmiriArabic = 1120,
    Kazakh = 63,
    KazakhKazakhstan = 1087,
    Khmer = 1107,
    Kiswahili = 65,
    KiswahiliKenya = 1089,
    Konkani = 87,
    KonkaniIndia = 1111,
    Korean = 18,
    KoreanKorea = 1042,
    Kyrgyz = 64,
    KyrgyzKyrgyzstan = 1088,
    Lao = 1108,
    Latin = 1142,
    Latvian = 38,
    LatvianLatvia = 1062,
    Lithuanian = 39,
    LithuanianLithuania = 1063,
    LuxembougishLuxemburg = 1134,
    Macedonian = 47,
    MacedonianFYROM = 1071,
    Malay = 62,
    MalayMalaysia = 1086,
    MalayBruneiDarussalam = 2110,
    Malayalam = 1100,
    Maltese = 1082,
    Manipuri = 1112,
    Maori = 1153,
    MapudungunChile = 1146,
    Marathi = 78,
    MarathiIndia = 1102,
    MohawkMohawk = 1148,
    Mongolian = 80,
    MongolianCyrillic = 1104,
    MongolianMongolian = 2128,
    Nepali = 1121,
    NepaliIndia = 2145,
    Norwegian = 20,
    NorwegianBokmal = 1044,
    NorwegianNynorsk = 2068,
    Oriya = 1096,
    Oromo = 1138,
    Papiamentu = 1145,
    Pashto = 1123,
    Persian = 41,
    PersianIran = 1065,
    Polish = 21,
    PolishPoland = 1045,
    Portuguese = 22,
    PortugueseBrazil = 1046,
    PortuguesePortugal = 2070,
    Punjabi = 70,
    PunjabiIndia = 1094,
    PunjabiPakistan = 2118,
    QuechuaBolivia = 1131,
    QuechuaEcuador = 2155,
    QuechuaPeru = 3179,
    Romanian = 24,
    RomanianMoldova = 2072,
    RomanianRomania = 1048,
    RomanshSwitzerland = 1047,
    Russian = 25,
    RussianMoldova = 2073,
    RussianRussia = 1049,
    SamiInariFinland = 9275,
    SamiLuleNorway = 4155,
    SamiLuleSweden = 5179,
    SamiNorthernFinland = 3131,
    SamiNorthernNorway = 1083,
    SamiNothernSweden = 2107,
    SamiSkoltFinland = 8251,
    SamiSouthernNorway = 6203,
    SamiSouthernSweden = 7227,
    Sanskrit = 79,
    SanskritIndia = 1103,
    Sepedi = 1132,
    /// <summary>
    /// 31770 is 31 × 1024 + 26 and SerbianLatin's 9242 is 9 × 1024 + 26, so both share Croatian's
    /// 26 in the low ten bits.
    /// </summary>
    Serbian = 31770,
    SerbianLatin = 9242,
    SerbianCyrillicBosniaAndHerzegovina = 7194,
    SerbianCyrillicSerbiaAndMontenegro = 3098,
    SerbianLatinBosniaAndHerzegovina = 6170,
    SerbianLatinSerbiaAndMontenegro = 2074,
    Sindhi = 2137,
    SindhiDevanagaric = 1113,
    Sinhalese = 1115,
    Slovak = 27,
    SlovakSlovakia = 1051,
    Slovenian = 36,
    SlovenianSlovenia = 1060,
    Somali = 1143,
    Sorbian = 1070,
    Spanish = 10,
    SpanishArgentina = 11274,
    SpanishBolivia = 16394,
    SpanishChile = 13322,
    SpanishColombia = 9226,
    SpanishCostaRica = 5130,
    SpanishDominicanRepublic = 7178,
    SpanishEcuador = 12298,
    SpanishElSalvador = 17418,
    SpanishGuatemala = 4106,
    SpanishHonduras = 18442,
    SpanishMexico = 2058,
    SpanishNicaragua = 19466,
    SpanishPanama = 6154,
    SpanishParaguay = 15370,
    SpanishPeru = 10250,
    SpanishPuertoRico = 20490,
    SpanishSpainModernSort = 3082,
    SpanishSpainTraditionalSort = 1034,
    SpanishUruguay = 14346,
    SpanishVenezuela = 8202,
    Sutu = 1072,
    Swedish = 29,
    SwedishFinland = 2077,
    SwedishSweden = 1053,
    Syriac = 90,
    SyriacSyria = 1114,
    Tajik = 1064,
    Tamazight = 1119,
    TamazightLatin = 2143,
    Tamil = 73,
    TamilIndia = 1097,
    Tatar = 68,
    TatarRussia = 1092,
    Telugu = 74,
    TeluguIndia = 1098,
    Thai = 30,
    ThaiThailand = 1054,
    TibetanButan = 2129,
    TibetanChina = 1105,
    TigrignaEritrea = 2163,
    TigrignaEthiopia = 1139,
    Tsonga = 1073,
    Tswana = 1074,
    Turkish = 31,
    TurkishTurkey = 1055,
    Turkmen = 1090,
    Ukrainian = 34,
    UkrainianUkraine = 1058,
    Urdu = 32,
    UrduPakistan = 1056,
    UrduIndian = 2080,
    Uzbek = 67,
    UzbekCyrillic = 2115,
    UzbekLatin = 1091,
    Venda = 1075,
    Vietnamese = 42,
    VietnameseVietnam = 1066,
    Welsh = 1106,
    Xhosa = 1076,
    Yi = 1144,
    Yiddish = 1085,
    Yoruba = 1130,
    Zulu = 1077,
    /// <summary>
    /// 1024 is 1 × 1024 + 0, so its low ten bits are zero, the same as LanguageNotSet.
    /// </summary>
    NoProof = 1024,
    InvariantCulture = 127,
}
/// <summary>
/// Nineteen members with consecutive values 0 through 18, so the values can index an array of
/// length 19; default(BidiClass) is LeftToRight.
/// </summary>
internal enum BidiClass : int
{
    LeftToRight = 0,
    RightToLeft = 1,
    ArabicLetter = 2,
    EuropeanNumber = 3,
    EuropeanSeparator = 4,
    EuropeanTerminator = 5,
    ArabicNumber = 6,
    CommonSeparator = 7,
    NonSpacingMark = 8,
    BoundaryNeutral = 9,
    ParagraphSeparator = 10,
    SegmentSeparator = 11,
    WhiteSpace = 12,
    OtherNeutral = 13,
    PopDirectionalFormat = 14,
    LeftToRightEmbedding = 15,
    LeftToRightOverride = 16,
    RightToLeftEmbedding = 17,
    RightToLeftOverride = 18,
}
/// <summary>
/// Twelve consecutive values 0 through 11; Elu is zero and so is what an unset field holds, not
/// Linear.
/// </summary>
internal enum ActivationFunction : int
{
    Elu = 0,
    HardSigmoid = 1,
    Linear = 2,
    LogSoftmax = 3,
    Relu = 4,
    Relu6 = 5,
    Selu = 6,
    Sigmoid = 7,
    Softmax = 8,
    Softplus = 9,
    Softsign = 10,
    Tanh = 11,
}
/// <summary>
/// Values run 0 through 6 in order; None is zero, so a zero-initialized field reads as None.
/// </summary>
internal enum LineEndStyle : int
{
    None = 0,
    Arrow = 1,
    Stealth = 2,
    Diamond = 3,
    Oval = 4,
    Open = 5,
    Custom = 6,
}
/// <summary>
/// Three consecutive values with Small as the zero default; the numeric order Small &lt; Medium
/// &lt; Large makes ordinal comparison of these members possible.
/// </summary>
internal enum SizeLevel : int
{
    Small = 0,
    Medium = 1,
    Large = 2,
}
/// <summary>
/// Flags lets members combine with bitwise OR and makes ToString list each set member: LayoutBuild
/// | LayoutReflow is 2 + 8 = 10 and formats as "LayoutBuild, LayoutReflow".
/// </summary>
[System.Flags]
internal enum LayoutUpdate : int
{
    /// <summary>
    /// None is zero, so (value &amp; LayoutUpdate.None) != 0 is never true and HasFlag(None) is
    /// always true; test for an empty set with value == LayoutUpdate.None.
    /// </summary>
    None = 0,
    /// <summary>
    /// Every member from here to the end is a distinct single bit, from 1 (2^0) through 4194304
    /// (2^22), so the twenty-three bits never overlap.
    /// </summary>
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
    /// <summary>
    /// Total is a single bit of its own, 2^22, not the OR of the members above it, so setting it
    /// sets none of the others; the OR of all preceding bits is 4194303.
    /// </summary>
    Total = 4194304,
}
/// <summary>
/// Ten consecutive values 0 through 9, with Abs as the zero default.
/// </summary>
internal enum TensorOp : int
{
    Abs = 0,
    Add = 1,
    Div = 2,
    Exp = 3,
    Log = 4,
    MatMul = 5,
    Max = 6,
    Mean = 7,
    Mul = 8,
    Sub = 9,
}
/// <summary>
/// None of the five members has a default implementation, so each implementer supplies all of them.
/// FieldCode is the only property and is get-only through this interface, though an implementing
/// class may still add a setter of its own.
/// </summary>
internal interface IFieldSource
{
    ZenbeMex.Document GetDocument();
    string GetFieldText(asv p0, ruj p1);
    string FieldCode { get; }
    LazyMap<string> GetFieldResult();
    string[] GetFieldNames();
}
/// <summary>
/// The signature has no found flag or out parameter, so a missing key can only be signalled through
/// the returned FieldKind2 or an exception.
/// </summary>
internal interface IKeyLookup2
{
    FieldKind2 FindEntry(string p0);
}
internal interface IRefreshable
{
    void Refresh();
}
/// <summary>
/// The out modifier makes the interface covariant, so for reference-type arguments an
/// IMatchEnumerator&lt;string&gt; can be used where an IMatchEnumerator&lt;object&gt; is expected;
/// T0 may therefore appear only in positions the compiler accepts as output-safe.
/// </summary>
internal interface IMatchEnumerator<out T0>
{
    System.Collections.Generic.IEnumerable<T0> EnumerateMatches(CertificateSet<T0> p0);
}
/// <summary>
/// ToColorName takes a LanguageId, a different type from the LanguageId3 enum declared above, so a
/// LanguageId3 value cannot be passed to it without conversion.
/// </summary>
internal interface IThemeColorMap
{
    string ToColorName(LanguageId p0);
    Block2 ResolveThemeColor(ZenbeMex.Themes.ThemeColor p0);
    /// <summary>
    /// GetColorByIndex and GetColorByOffset have the same signature, int to FillFormat, so calling
    /// one in place of the other still compiles; only the name selects the behavior.
    /// </summary>
    FillFormat GetColorByIndex(int p0);
    FillFormat GetColorByOffset(int p0);
    LineFormat2 GetBorder(int p0);
    ResolvedTarget GetShading(int p0);
    void Reset();
}
/// <summary>
/// Eight members cover int span arithmetic, building two kinds of record from a byte array, and the
/// Initialize, Flush and IsComplete group; the interface itself imposes no order in which they must
/// be called.
/// </summary>
internal interface ILayoutEngine
{
    int CalculateSpan(int p0);
    int CalculateSpanRange(int p0, int p1);
    int ComputeOffset(int p0);
    /// <summary>
    /// BuildRecord and BuildShortRecord share the leading long, short and CharContext and the two
    /// trailing ints after the byte array; BuildRecord alone takes an extra int before the array.
    /// </summary>
    ope BuildRecord(long p0, short p1, CharContext p2, int p3, byte[] p4, int p5, int p6);
    xng BuildShortRecord(long p0, short p1, CharContext p2, byte[] p3, int p4, int p5);
    /// <summary>
    /// A class implementing both ILayoutEngine and IInitializable satisfies both Initialize members
    /// with one public void Initialize() unless it implements either one explicitly.
    /// </summary>
    void Initialize();
    void Flush();
    bool IsComplete();
}
/// <summary>
/// Two int-to-int mappings with no inverse declared, so getting back from a mapped value to its
/// input depends entirely on the implementer.
/// </summary>
internal interface IIndexMap
{
    int MapIndex(int p0);
    int MapOffset(int p0);
}
internal interface IShapeTransformer
{
    kgm TransformShape(kgm p0);
}
/// <summary>
/// GetLineCount returns a count, but the interface does not tie the valid arguments of GetFontAt or
/// GetFontAtOffset to it.
/// </summary>
internal interface IFontProvider2
{
    int GetLineCount();
    Operand GetFontAt(int p0);
    Operand GetFontAtOffset(int p0);
}
/// <summary>
/// Input and output are separate PointF arrays in the signature, so the result's length is not
/// fixed to the input's; callers read the returned array's Length.
/// </summary>
internal interface ICurveSmoother
{
    System.Drawing.PointF[] SmoothPoints(System.Drawing.PointF[] p0, float p1, bool p2);
}
/// <summary>
/// IsFontDefault is the only member that returns a value and the only one that takes no font; every
/// other member is void and receives a ZenbeMex.Font, and ApplyFontSetting and SetFontFlag also
/// take extra arguments.
/// </summary>
internal interface IFontFormatter
{
    void ApplyFontSetting(ZenbeMex.Font p0, string p1, ScriptClass p2);
    void ApplyFont(ZenbeMex.Font p0);
    void ApplyBold(ZenbeMex.Font p0);
    void ApplyItalic(ZenbeMex.Font p0);
    void ApplyUnderline(ZenbeMex.Font p0);
    void ApplyStrikethrough(ZenbeMex.Font p0);
    void ApplyDoubleStrike(ZenbeMex.Font p0);
    void ApplySmallCaps(ZenbeMex.Font p0);
    void ApplyAllCaps(ZenbeMex.Font p0);
    void ApplyHidden(ZenbeMex.Font p0);
    void SetFontFlag(ZenbeMex.Font p0, bool p1);
    bool IsFontDefault();
    void ApplyColor(ZenbeMex.Font p0);
}
/// <summary>
/// Stream implements IDisposable, and this contract does not say whether the caller or the
/// implementer disposes the returned stream.
/// </summary>
internal interface IResourceOpener
{
    System.IO.Stream OpenResource(string p0, string p1);
}
/// <summary>
/// WriteEntry takes an int then a string, while WriteEntryDetail takes a string then two ints, so
/// the argument order differs between the two.
/// </summary>
internal interface ILogWriter
{
    void WriteEntry(int p0, string p1);
    void WriteEntryDetail(string p0, int p1, int p2);
    void FlushLog();
}
/// <summary>
/// Inherits all six IChartAxisHolder members and adds two, so an implementer supplies eight;
/// declaring the base interface after the derived one is legal in C#.
/// </summary>
internal interface IChartAxisSource : IChartAxisHolder
{
    int GetAxisId();
    ZenbeMex.Drawing.Charts.ChartAxis GetAxis();
}
/// <summary>
/// Primary and cross axes each have a get and set method pair rather than a property, and nothing
/// in the contract requires a get to return what the last set stored.
/// </summary>
internal interface IChartAxisHolder
{
    int GetAxisIndex();
    int GetAxisCount();
    ZenbeMex.Drawing.Charts.ChartAxis GetPrimaryAxis();
    void SetPrimaryAxis(ZenbeMex.Drawing.Charts.ChartAxis p0);
    ZenbeMex.Drawing.Charts.ChartAxis GetCrossAxis();
    void SetCrossAxis(ZenbeMex.Drawing.Charts.ChartAxis p0);
}
internal interface ITypeChecker
{
    bool IsAssignable(System.Type p0);
    bool IsExactType(System.Type p0);
    System.Type GetTargetType();
    System.Type GetSourceType();
}
internal interface IValueSource
{
    BigNumber GetSource();
    int GetCount();
}
/// <summary>
/// IValueSource is listed again although IIndexedSource already inherits it; the repetition is
/// legal and adds no members, so an implementer writes GetSource and GetCount once.
/// </summary>
internal interface IExtendedSource : IIndexedSource, IValueSource
{
    szd GetExtension();
}
internal interface IIndexedSource : IValueSource
{
    /// <summary>
    /// GetNext returns an IValueSource, not an IIndexedSource, so a caller walking further must
    /// test or cast the result before it can call GetIndex.
    /// </summary>
    IValueSource GetNext();
    int GetIndex();
}
internal interface IStyleProvider
{
    jat GetParagraphStyle();
    frg GetCharacterStyle();
}
/// <summary>
/// System.Drawing.FontStyle is a flags enum, so style arguments may combine values such as Bold |
/// Italic.
/// </summary>
internal interface IFontFactory
{
    dor CreateFont(string p0, float p1, System.Drawing.FontStyle p2);
    dor ResizeFont(float p0);
    dor CloneFont(dor p0, float p1, System.Drawing.FontStyle p2);
}
/// <summary>
/// Each With method returns IBuilderChain, so calls chain fluently and end in Build, which returns
/// cjp; whether each call returns the same object or a new one is not fixed by the interface.
/// </summary>
internal interface IBuilderChain
{
    IBuilderChain WithBorder();
    IBuilderChain WithShading();
    IBuilderChain WithSpacing();
    IBuilderChain WithIndent();
    IBuilderChain WithTabs();
    IBuilderChain WithKeepNext();
    IBuilderChain WithWidowControl();
    cjp Build();
}
/// <summary>
/// SetProperties accepts any IReadOnlyCollection&lt;string&gt;, so both arrays and
/// List&lt;string&gt; qualify; TryGetPropertyValue follows the Try pattern with an out string,
/// while GetPropertyValue takes an extra jjs argument instead.
/// </summary>
internal interface IPropertyStore
{
    ukr GetProperties();
    void SetProperties(System.Collections.Generic.IReadOnlyCollection<string> p0);
    string GetPropertyValue(string p0, jjs p1);
    bool TryGetPropertyValue(string p0, out string p1);
}
/// <summary>
/// Long and decimal values each have a getter and setter, and the Flag setter variants add a bool;
/// the remaining getters return arrays or object, so callers cast object results to the type they
/// expect.
/// </summary>
internal interface IMetricsReader
{
    long[] GetLongCounts();
    long[] GetTotals();
    int[] GetIntCounts();
    long[] GetSizes();
    object GetRawValue();
    object GetSnapshot();
    object GetState();
    long[] GetDeltas();
    object GetSummary();
    void SetDecimalValue(decimal p0);
    void SetLongValue(long p0);
    void SetLongValueFlag(long p0, bool p1);
    void SetDecimalValueFlag(decimal p0, bool p1);
    decimal GetDecimalValue();
    long GetLongValue();
}
/// <summary>
/// Rewind takes no arguments, so any read position it resets is held by the implementing object;
/// ReadBytes takes a buffer and an int, ReadBuffer only a buffer, and both return an int for the
/// caller to check.
/// </summary>
internal interface IBufferReader
{
    void Rewind();
    string GetName();
    int ReadBytes(byte[] p0, int p1);
    int ReadBuffer(byte[] p0);
}
/// <summary>
/// T0 carries no in or out modifier, so unlike IMatchEnumerator this interface is invariant and an
/// IFilterableList&lt;string&gt; is not an IFilterableList&lt;object&gt;.
/// </summary>
internal interface IFilterableList<T0> : IEntryStore<T0>, IAsyncCompletion
{
    /// <summary>
    /// MaybeNullWhen(false) tells the nullable analyzer that p1 may be null or default when the
    /// method returns false, so callers should read it only after a true result.
    /// </summary>
    bool TryFind2(System.Predicate<T0> p0, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out T0 p1);
    /// <summary>
    /// NotNullWhen(true) promises a non-null list on a true result; on false the analyzer treats
    /// the out value as possibly null.
    /// </summary>
    bool TryGetList([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out System.Collections.Generic.IList<T0> p0);
}
/// <summary>
/// Overloads differ only in parameter types and their order, such as Apply(ten, int), Apply(int,
/// ten) and Apply(int, ten, int), so passing an int and a ten in the opposite order compiles and
/// calls a different member.
/// </summary>
internal interface IElementWriter
{
    void Apply(xjy p0, ten p1, string p2, NumeralKind p3, CaseMode p4, bool p5);
    void Apply(xjy p0, ten p1, bool p2);
    void Apply(xjy p0, ten p1, cl p2);
    void Apply(xjy p0, ten p1, bool p2, bool p3, bool p4, bool p5);
    void Apply(xjy p0, ten p1, ten p2);
    void Apply(xjy p0, ifj p1, string p2, int p3, bool p4);
    void Apply(ten p0, int p1);
    void Apply(int p0, ten p1, int p2);
    void Apply(int p0, ten p1);
    void Remove(int p0, ten p1);
    void Select(int p0, ten p1);
    void Toggle(int p0, ten p1);
    void Apply(int p0, bool p1, bool p2, bool p3);
    void Clear(int p0, ten p1);
    void Apply();
    void Apply(xjy p0);
    void Apply(xjy p0, wbm p1);
    void Apply(xjy p0, eu p1, ten p2);
    void Remove(xjy p0);
    void Apply(xjy p0, ten p1);
    void Remove(xjy p0, ten p1, ten p2);
    void Apply(object p0, ifj p1, bool p2, bool p3, string p4);
    void Apply(object p0, bool p1, string p2);
    void Apply(object p0, bool p1, bool p2, string p3);
    void Remove(object p0, bool p1, string p2);
    void Apply(object p0, ten p1, bool p2, string p3);
    void Remove(object p0, bool p1, bool p2, string p3);
    void Remove(object p0, ten p1, bool p2, string p3);
    void Select(object p0, bool p1, string p2);
    void Select(object p0, ten p1, bool p2, string p3);
    void Toggle(object p0, bool p1, string p2);
    void Toggle(object p0, ten p1, bool p2, string p3);
    void Clear(object p0, bool p1, string p2);
    void Remove();
    bool IsSelected();
    bool IsToggled();
    bool IsCleared();
}
/// <summary>
/// A mutable value type with four public fields; assignment copies it, so changing a field on a
/// copy read from a property or collection leaves the stored original unchanged.
/// default(RecordHeader4) has Length, Version and Kind at zero and Owner at uuv's default.
/// </summary>
internal struct RecordHeader4
{
    /// <summary>
    /// DebuggerBrowsable(Never) hides the field from debugger windows only; code still reads and
    /// writes it normally.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Length;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Version;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uuv Owner;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Kind;
}
/// <summary>
/// Merge and Join take the same three streams and a string in the same order, so either compiles
/// wherever the other does and only the name selects the behavior.
/// </summary>
internal interface IStreamCombiner
{
    void Merge(System.IO.Stream p0, System.IO.Stream p1, System.IO.Stream p2, string p3);
    void Join(System.IO.Stream p0, System.IO.Stream p1, System.IO.Stream p2, string p3);
}
/// <summary>
/// GetCount, GetMin and GetMax are separate members, so nothing in the contract forces them to
/// agree with the array GetValues returns.
/// </summary>
internal interface IIntRange
{
    int GetStart();
    int GetEnd();
    int GetCount();
    int GetStep();
    int GetMin();
    int GetMax();
    int[] GetValues();
}
/// <summary>
/// Attributes are keyed by int and held as object, so value types are boxed when stored and callers
/// cast them on read; GetParent, SetParent and GetRoot link stores into a hierarchy.
/// </summary>
internal interface IAttributeStore
{
    object GetAttribute(int p0);
    object GetValue(int p0);
    bool HasAttribute(int p0);
    void SetAttribute(int p0, object p1);
    void RemoveAttribute(int p0);
    void ClearAttributes();
    ozm GetOwner();
    void SetOwner(ozm p0);
    IAttributeStore GetParent();
    void SetParent(IAttributeStore p0);
    IAttributeStore GetRoot();
    bool TryMoveTo(int[] p0, IAttributeStore p1);
    int GetAttributeCount();
}
/// <summary>
/// GetBoxedValue returns object, so a value type comes back boxed; unboxing it to any type other
/// than its exact type throws InvalidCastException.
/// </summary>
internal interface IBoxedValue
{
    object GetBoxedValue();
}
internal interface IInitializable
{
    void Initialize();
}
internal interface ISettingApplier
{
    void Apply(IObjectKey p0);
    void Reset();
}
/// <summary>
/// ComVisible(false) keeps this interface out of COM exposure even when the assembly is
/// COM-visible; managed callers are unaffected.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal interface ISerializer
{
    /// <summary>
    /// Overloads are chosen at compile time from static types: Serialize(object, object) and
    /// Serialize(IObjectKey, object) both exist, so an IObjectKey held in an object-typed variable
    /// binds to the object overload.
    /// </summary>
    void Serialize(bool p0, bool p1, string p2);
    string SerializeToString(IObjectKey p0);
    void Serialize(IObjectKey p0, System.Collections.IDictionary p1, object p2);
    void Serialize(object p0, object p1, bool p2, bool p3);
    /// <summary>
    /// The four Deserialize overloads differ only in their second parameter (byte[], Stream,
    /// object, string); a bare null there matches byte[], Stream and string equally and needs a
    /// cast to compile, and the string overload returns CheckState instead of bool.
    /// </summary>
    bool Deserialize(object p0, byte[] p1, kff p2, bool p3, bool p4, object p5);
    bool Deserialize(object p0, System.IO.Stream p1, kff p2, bool p3, bool p4, object p5);
    bool Deserialize(object p0, object p1, kff p2, bool p3, bool p4, object p5);
    CheckState Deserialize(object p0, string p1, kff p2, bool p3, bool p4, object p5);
    void Serialize(object p0, cl p1, byte[] p2);
    void Serialize(object p0, cl p1, System.IO.Stream p2);
    void Serialize(object p0, cl p1, System.Drawing.Image p2);
    /// <summary>
    /// This string form returns bool, while its byte[], Stream and Image siblings return void, so
    /// only it gives the caller a value back.
    /// </summary>
    bool Serialize(object p0, cl p1, string p2);
    void Serialize(object p0, string p1, string p2);
    void Persist(object p0, string p1, string p2);
    void Serialize(IObjectKey p0, string p1);
    void Serialize(System.Collections.IEnumerable p0, bool p1);
    void Serialize(object p0, bool p1);
    void Serialize(object p0, us[] p1);
    void Serialize(int p0, object p1, object p2, object p3, System.Drawing.Color p4);
    void Serialize(int p0, System.Drawing.Color p1);
    void Serialize();
    void Serialize(int p0);
    void Persist();
    void Validate();
    object Serialize(cqb p0, object p1);
    void Serialize(object p0, object p1);
    void Serialize(IObjectKey p0, object p1);
    void Persist(IObjectKey p0);
    void Serialize(IObjectKey p0, System.Drawing.Color p1);
    void Persist(IObjectKey p0, System.Drawing.Color p1);
    void Commit();
    object Serialize(object p0);
    object Persist(object p0);
    object Persist(object p0, object p1);
    object Persist(object p0, bool p1);
    object Serialize(object p0, int p1, int p2);
    bool IsSerializable(object p0);
    void Register(object p0);
    void Unregister(object p0);
    void Serialize(object p0, object p1, bool p2);
    string GetTypeName(object p0);
    int GetSize(object p0);
    int GetOffset(object p0);
    bool IsNull(object p0);
    bool IsEmpty(object p0);
    int GetVersion(object p0);
    int GetFlags(object p0);
    object Validate(object p0);
    object Normalize(object p0);
    object Serialize(object p0, int p1);
    int GetIndex(object p0);
    void Serialize(object p0, string p1);
    bool Validate(IObjectKey p0);
    bool Validate(object p0, object p1);
    /// <summary>
    /// Links the serializer contract to ISettingApplier, whose Apply also takes an IObjectKey.
    /// </summary>
    ISettingApplier GetSettingApplier();
    System.Type GetObjectType();
    bool IsReadOnly();
    string GetName();
    object GetValue();
}
internal interface IObjectKey
{
    object GetKey();
    object GetDisplayName();
    joo GetKeyType();
}
internal interface IVisitor2
{
    bool Accept(ISerializer p0);
}
/// <summary>
/// ISession, IStartable, IStoppable and IResumable each declare a single void method, so one class
/// can implement several of them; nothing here constrains the order in which those methods are
/// called.
/// </summary>
internal interface ISession
{
    void Close();
}
internal interface IStartable
{
    void Start();
}
internal interface IStoppable
{
    void Stop();
}
internal interface IResumable
{
    void Resume();
}
/// <summary>
/// RunAction and RunFunc both take a string, a delegate and a string dictionary. RunFunc returns T
/// directly rather than a Task, and T is inferred from the delegate: RunFunc(name, () =&gt; 5,
/// tags) infers int.
/// </summary>
internal interface IAsyncRunner
{
    void RunAction(string p0, System.Action p1, System.Collections.Generic.IDictionary<string, string> p2);
    T RunFunc<T>(string p0, System.Func<T> p1, System.Collections.Generic.IDictionary<string, string> p2);
}
/// <summary>
/// Report takes a string and a string dictionary, the same types as the first and last arguments of
/// IAsyncRunner's members, so one dictionary can be passed to both.
/// </summary>
internal interface IProgressReporter
{
    void Report(string p0, System.Collections.Generic.IDictionary<string, string> p1);
}
