/// <summary>
/// The unit of the pixel density in a JFIF header, with the value it has there.
/// </summary>
internal enum DensityUnit
{
    None = 0,
    Inch = 1,
    Cm = 2,
}
