/// <summary>
/// How the samples of a channel are stored: integer or float widths and the packed 10-, 11- and 12-bit layouts.
/// </summary>
internal enum SampleFormat
{
    Unknown,
    N8Bit,
    N10Bit,
    N10Bit3Word,
    N10Bit4Word,
    N11Bit,
    N12Bit,
    N12Bit3Word,
    N12Bit4Word,
    UInt16,
    UInt32,
    Float32,
    Float64
}
