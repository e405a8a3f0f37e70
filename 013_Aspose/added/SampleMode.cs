/// <summary>
/// The quality of resampling.
/// </summary>
internal enum SampleMode
{
    Default,
    HighQuality,
}
