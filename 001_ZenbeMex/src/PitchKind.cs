/// <summary>
/// Stored as ushort: Fixed is 0 and Proportional is 65535, the largest ushort.
/// </summary>
internal enum PitchKind : ushort
{
	Fixed,
	Proportional = ushort.MaxValue
}
