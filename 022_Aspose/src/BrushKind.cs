/// <summary>
/// Five brush kinds, from solid to path gradient, numbered zero through four.
/// </summary>
internal enum BrushKind : int
{
    Solid = 0,
    Hatch = 1,
    Texture = 2,
    LinearGradient = 3,
    PathGradient = 4,
}
