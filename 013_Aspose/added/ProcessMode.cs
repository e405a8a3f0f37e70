/// <summary>
/// The JPEG coding process of a frame.
/// </summary>
internal enum ProcessMode
{
    Baseline,
    Progressive,
    Lossless,
    JpegLs,
}
