/*
 * Declares code sets whose members all have explicit values, so a member's meaning comes from its
 * number and not from its place in the list. The underlying type (ushort, uint or int) sets the
 * range a cast from raw data accepts.
 */
using System;

/// <summary>
/// Codes 14 and 15 have no member, so casting either raw value gives an unnamed TiffFieldType that
/// matches no named case.
/// </summary>
internal enum TiffFieldType : ushort
{
    Byte = 1,
    Ascii = 2,
    Short = 3,
    Long = 4,
    Rational = 5,
    Sbyte = 6,
    Undefined = 7,
    Sshort = 8,
    Slong = 9,
    Srational = 10,
    Float = 11,
    Double = 12,
    Ifd = 13,
    Long8 = 16,
    SLong8 = 17,
    IFD8 = 18,
}

/// <summary>
/// As a Flags enum the bits combine: a value of 3 means both EmbeddedProfile and
/// UseWithEmbeddedDataOnly are set.
/// </summary>
[Flags]
internal enum ProfileFlags : uint
{
    EmbeddedProfile = 1u,
    UseWithEmbeddedDataOnly = 2u,
}

internal enum FontCharset : int
{
    Ansi = 0,
    Default = 1,
    Symbol = 2,
    Shiftjis = 128,
    /// <summary>
    /// Hangeul and Hangul share 129, so turning 129 back into a name can give either one.
    /// </summary>
    Hangeul = 129,
    Hangul = 129,
    Gb2312 = 134,
    ChineseBig5 = 136,
    Oem = 255,
    Johab = 130,
    Hebrew = 177,
    Arabic = 178,
    Greek = 161,
    Turkish = 162,
    Vietnamese = 163,
    Thai = 222,
    Easteurope = 238,
    Russian = 204,
    Mac = 77,
    Baltic = 186,
}

/// <summary>
/// No member has value 0, so default(SampleKind) is an unnamed value.
/// </summary>
internal enum SampleKind : ushort
{
    First = 1,
    Second = 2,
    Third = 3,
    Fourth = 4,
}

internal enum ColorSpace2 : int
{
    Grayscale = 0,
    YCbCr = 1,
    Cmyk = 2,
    Ycck = 3,
    Rgb = 4,
    Auto = 5,
}

public enum FontFormat : int
{
    TTF = 0,
    Type1 = 1,
    CFF = 2,
}

internal enum ResultCode : int
{
    Invalid = -2,
    Zero = 0,
    One = 1,
    Two = 2,
}

internal enum PixelLayout2 : ushort
{
    First = 0,
    Second = 1,
    Third = 2,
}

internal enum Compression2 : int
{
    None = 1,
    Rle = 2,
    Lzw = 5,
    Ccitt3 = 3,
    Ccitt4 = 4,
    Jpeg = 6,
    PackBits = 32773,
}

/// <summary>
/// Four names share 0 and cannot be told apart once stored. Level1 to Level8 stay in the low byte,
/// while Bit8 (256) to Bit13 (8192) sit above it.
/// </summary>
internal enum FlagBits : ushort
{
    NoneA = 0,
    NoneB = 0,
    NoneC = 0,
    NoneD = 0,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Level4 = 4,
    Level5 = 5,
    Level6 = 6,
    Level7 = 7,
    Level8 = 8,
    Bit8 = 256,
    Bit9 = 512,
    Bit12 = 4096,
    Bit13 = 8192,
}

internal enum PlanarMode : ushort
{
    First = 1,
    Second = 2,
}

internal enum CustomCode : uint
{
    /// <summary>
    /// Every value is at or above 2^31, so the high bit is always set and none fits in a signed
    /// int; an unchecked cast of Custom0 to int gives -2147483648.
    /// </summary>
    Custom0 = 2147483648u,
    Custom1 = 2147483649u,
    Custom2 = 2147483650u,
    Custom3 = 2147483651u,
    Custom4 = 2147483652u,
    Custom5 = 2147483653u,
    Custom6 = 2147483654u,
    Custom7 = 2147483655u,
    Custom8 = 2147483656u,
    Custom9 = 2147483658u,
    Custom10 = 2147483659u,
    Custom11 = 2147483660u,
    Custom12 = 2147483661u,
    Custom13 = 2147483662u,
    Custom14 = 2147483663u,
    Custom15 = 2147483664u,
    Custom16 = 2147483665u,
    Custom17 = 2147483666u,
    Custom18 = 2147483667u,
}

internal enum ByteOrder : ushort
{
    BigEndian = 19789,
    LittleEndian = 18761,
}

internal enum PngColorType : int
{
    Grayscale = 0,
    /// <summary>
    /// TruecolorWithAlpha is Truecolor 2 plus 4, and GrayscaleWithAlpha is Grayscale 0 plus the
    /// same 4.
    /// </summary>
    Truecolor = 2,
    IndexedColor = 3,
    GrayscaleWithAlpha = 4,
    TruecolorWithAlpha = 6,
}

internal enum IccColorSpace : uint
{
    PelviliaData = 1482250784u,
    LabData = 1281450528u,
    LuvData = 1282766368u,
    YCbCrData = 1497588338u,
    YxyData = 1501067552u,
    RgbData = 1380401696u,
    GrayData = 1196573017u,
    HsvData = 1213421088u,
    HlsData = 1212961568u,
    CmykData = 1129142603u,
    CmyData = 1129142560u,
    N2ColorData = 843271250u,
    N3ColorData = 860048466u,
    N4ColorData = 876825682u,
    N5ColorData = 893602898u,
    N6ColorData = 910380114u,
    N7ColorData = 927157330u,
    N8ColorData = 943934546u,
    N9ColorData = 960711762u,
    N10CcolorData = 1094929490u,
    N11ColorData = 1111706706u,
    N12ColorData = 1128483922u,
    N13ColorData = 1145261138u,
    N14ColorData = 1162038354u,
    N15ColorData = 1178815570u,
    NamedData = 1852662636u,
    UnknownData = 1061109567u,
}

internal enum StorageMode : int
{
    /// <summary>
    /// FileStream is 0, so a StorageMode field that is never assigned reads as FileStream.
    /// </summary>
    FileStream = 0,
    FlatArray = 1,
}
