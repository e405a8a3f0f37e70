/// <summary>
/// Three units numbered 0 to 2; Unknown (0) is the default.
/// </summary>
internal enum ResolutionUnit
{
	Unknown,
	DotsInch,
	DotsCm
}
