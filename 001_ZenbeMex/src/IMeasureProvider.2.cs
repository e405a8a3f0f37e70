/// <summary>
/// Measures the width and height of an item as double values.
/// </summary>
internal interface IMeasureProvider
{
    double MeasureWidth(hfn item);
    double MeasureHeight(hfn item);
}
