/// <summary>
/// Names five ways a shape can be filled, from a solid colour to a path gradient.
/// </summary>
internal enum FillType : int
{
    Solid = 0,
    Hatch = 1,
    Texture = 2,
    LinearGradient = 3,
    PathGradient = 4,
}
