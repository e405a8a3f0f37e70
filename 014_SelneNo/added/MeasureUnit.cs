/// <summary>
/// Units a measured value is given in.
/// </summary>
internal enum MeasureUnit
{
    Angle,
    Density,
    Percent,
    Pixel,
    Pixels,
    Point,
    Points
}
