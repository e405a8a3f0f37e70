/// <summary>
/// The shape a gradient spreads in.
/// </summary>
internal enum GradientShape
{
    Linear,
    Radial,
    Angle,
    Reflected,
    Diamond,
    ShapeBurst
}
