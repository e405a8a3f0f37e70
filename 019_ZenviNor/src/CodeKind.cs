/// <summary>
/// Four code kinds stored as ushort and numbered 1 to 4, with no member at zero.
/// </summary>
internal enum CodeKind : ushort
{
	FirstCode = 1,
	SecondCode,
	ThirdCode,
	FourthCode
}
