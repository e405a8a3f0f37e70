/// <summary>
/// Each named value is a PNG chunk's four-byte type code read as a big-endian 32-bit integer, as
/// the PNG format defines it. Unknown is zero, which matches none of the chunk codes listed here.
/// </summary>
internal enum PngChunkType
{
    Header = 0x49484452,
    Palette = 0x504C5445,
    ImageData = 0x49444154,
    End = 0x49454E44,
    Histogram = 0x68495354,
    Background = 0x624B4744,
    Transparency = 0x74524E53,
    Gamma = 0x67414D41,
    Chromaticity = 0x6348524D,
    SignificantBits = 0x73424954,
    Text = 0x74455874,
    CompressedText = 0x7A545874,
    Time = 0x74494D45,
    PhysicalDimensions = 0x70485973,
    InternationalText = 0x69545874,
    Unknown = 0,
}
