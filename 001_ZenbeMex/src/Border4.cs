/// <summary>
/// Names five choices numbered 0 to 4; None (0) is the default value.
/// </summary>
internal enum Border4
{
	None,
	Exponential,
	Linear,
	Logarithmic,
	Power
}
