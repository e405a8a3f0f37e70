/// <summary>
/// Reports a single double measure.
/// </summary>
internal interface IMeasurable
{
    double GetMeasure();
}
