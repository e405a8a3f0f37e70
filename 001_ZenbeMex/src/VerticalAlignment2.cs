/// <summary>
/// Default and Bottom share the value 1, so they compare equal; Top is zero.
/// </summary>
internal enum VerticalAlignment2
{
    Top = 0,
    Bottom = 1,
    Default = 1,
}
