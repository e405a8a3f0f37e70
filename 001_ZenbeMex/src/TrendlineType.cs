/// <summary>
/// Five members numbered 0 to 4; None is the default value.
/// </summary>
internal enum TrendlineType
{
    None,
    Exponential,
    Linear,
    Logarithmic,
    Power,
}
