/// <summary>
/// Distinguishes no resource, a font or an image, numbered 0 to 2.
/// </summary>
internal enum ResourceKind
{
    None = 0,
    Font = 1,
    Image = 2,
}
