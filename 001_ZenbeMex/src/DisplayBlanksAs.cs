/// <summary>
/// Three choices numbered 0 to 2; Ignore (0) is the default value.
/// </summary>
internal enum DisplayBlanksAs
{
	Ignore,
	LeaveGap,
	UseZero
}
