/// <summary>
/// Three resampling modes numbered zero to two; Adaptive is the default value.
/// </summary>
internal enum ResamplingMode : int
{
    Adaptive = 0,
    Lanczos3 = 1,
    Wbrf = 2,
}
