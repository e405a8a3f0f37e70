/// <summary>
/// The values of ImageMode that its callers name; the members are those its uses name, listed by name.
/// </summary>
internal enum ImageMode
{
    ASCIIString,
    Clockwise180Degree,
    Clockwise270Degree,
    Clockwise90Degree,
}
