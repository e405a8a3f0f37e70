/// <summary>
/// Byte-sized path fill rule: nonzero winding or even-odd, nonzero by default.
/// </summary>
internal enum FillRule : byte
{
    NonZero,
    EvenOdd
}
