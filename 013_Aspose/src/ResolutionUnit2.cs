/// <summary>
/// Resolution units as 16-bit values: 1 for inch and 2 for centimeter.
/// </summary>
internal enum ResolutionUnit2 : ushort
{
    Inch = 1,
    Centimeter = 2,
}
