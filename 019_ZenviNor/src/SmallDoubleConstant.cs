/// <summary>
/// Item kind that reports the constant 5 as its measurement unit type.
/// </summary>
internal sealed class SmallDoubleConstant : ItemKindBase
{
    internal override double MeasurementUnitType => 5;
}
