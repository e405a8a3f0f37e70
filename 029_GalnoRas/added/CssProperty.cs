/// <summary>
/// The CSS properties that property values name (from their GetProperty implementations).
/// </summary>
internal enum CssProperty
{
    Width,
    Height,
    Left,
    Top,
    Right,
    Bottom,
    Margin,
    Padding,
    BorderWidth,
    Position,
    Float,
    Clear,
    TextAlign,
    Visibility,
    ZIndex,
    FontWeight,
    Percent
}
