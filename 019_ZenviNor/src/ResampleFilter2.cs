/// <summary>
/// Resampling filter choices numbered from zero, so the enum's default value is Adaptive.
/// </summary>
internal enum ResampleFilter2
{
    Adaptive = 0,
    Lanczos3 = 1,
    Wbrf = 2,
}
