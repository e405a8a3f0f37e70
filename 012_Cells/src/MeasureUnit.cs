/// <summary>
/// Three measure units: Inch 0, Millimeter 1, TenthsOfAMillimeter 2.
/// </summary>
internal enum MeasureUnit
{
	Inch,
	Millimeter,
	TenthsOfAMillimeter
}
