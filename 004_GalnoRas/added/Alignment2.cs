/// <summary>
/// Horizontal alignment of laid-out content.
/// </summary>
internal enum Alignment2
{
    Left,

    Center,

    Right,

    Justify
}
