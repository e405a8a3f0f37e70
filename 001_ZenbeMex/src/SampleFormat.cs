/// <summary>
/// Starts at UINT = 1, so INT to COMPLEXIEEEFP run 2 to 6, and 0 has no name.
/// </summary>
internal enum SampleFormat
{
	UINT = 1,
	INT,
	IEEEFP,
	VOID,
	COMPLEXINT,
	COMPLEXIEEEFP
}
