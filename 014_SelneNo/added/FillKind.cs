/// <summary>
/// The kind of a fill: normal (none), solid or color, gradient or pattern.
/// </summary>
internal enum FillKind
{
    Normal,
    Solid,
    Color,
    Gradient,
    Pattern
}
