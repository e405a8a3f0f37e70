/// <summary>
/// A side of a box border (the numbered ones name the second edge of a double border).
/// </summary>
internal enum BorderSide
{
    Top,
    Right,
    Bottom,
    Left,
    Top2,
    Right2,
    Bottom2,
    Left2
}
