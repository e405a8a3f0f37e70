/// <summary>
/// Measures the width and height of a ShapeElement2 as doubles.
/// </summary>
internal interface IMeasureProvider
{
    [MarkerAttribute2(true)]
    double GetWidth(ShapeElement2 element);

    [MarkerAttribute2(true)]
    double GetHeight(ShapeElement2 element);
}
