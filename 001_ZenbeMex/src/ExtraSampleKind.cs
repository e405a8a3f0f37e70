/// <summary>
/// Three explicit values, 0, 1 and 2; UNSPECIFIED (0) is the default.
/// </summary>
internal enum ExtraSampleKind
{
	UNSPECIFIED = 0,
	ASSOCALPHA = 1,
	UNASSALPHA = 2
}
