/// <summary>
/// Anything that reports a single double measurement on request.
/// </summary>
internal interface IMeasurable
{
    double Measure();
}
