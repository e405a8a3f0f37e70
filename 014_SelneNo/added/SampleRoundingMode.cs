/// <summary>
/// How samples are brought to another bit depth: cut to the narrower range or scaled out to the wider one.
/// </summary>
internal enum SampleRoundingMode
{
    Truncate,
    Extrapolate
}
