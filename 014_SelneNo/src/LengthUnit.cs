/// <summary>
/// Unit enum whose members carry large fixed integer values rather than 0 to n, so they must be
/// stored and compared exactly as given. A zeroed field holds 0, which matches no member, including
/// None.
/// </summary>
[Label]
internal enum LengthUnit
{
    Angle = 591490663,
    Density = 592606060,
    Distance = 592604276,
    None = 592342629,
    Percent = 592474723,
    Pixels = 592476268,
    Points = 592473716,
}
