/// <summary>
/// Item kind that reports the constant 76 as its measurement unit type.
/// </summary>
internal sealed class LargeDoubleConstant : ItemKindBase
{
    internal override double MeasurementUnitType => 76;
}
