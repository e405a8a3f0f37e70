/// <summary>
/// Five compound line styles, with Single as value 0.
/// </summary>
internal enum CompoundLineStyle
{
	Single,
	ThickBetweenThin,
	ThinThick,
	ThickThin,
	ThinThin
}
