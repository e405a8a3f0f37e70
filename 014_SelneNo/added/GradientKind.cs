/// <summary>
/// The kind of gradient a fill or overlay draws.
/// </summary>
internal enum GradientKind
{
    Linear,
    Radial,
    Angle,
    Reflected,
    Diamond,
    ShapeBurst
}
