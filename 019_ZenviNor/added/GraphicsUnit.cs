/// <summary>
/// The unit of a measure, as metafile records store it (World 0 to Millimeter 6); ByScale takes the current scale.
/// </summary>
internal enum GraphicsUnit
{
    World,
    Display,
    Pixel,
    Point,
    Inch,
    Document,
    Millimeter,
    ByScale
}
