/// <summary>
/// Two JPEG process kinds as 16-bit values: Baseline is 0 and Extended is 1.
/// </summary>
internal enum JpegProcess : ushort
{
    Baseline,
    Extended,
}
