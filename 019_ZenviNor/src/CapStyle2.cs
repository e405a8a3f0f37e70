/// <summary>
/// Three line-cap shapes, numbered from Butt at 0 to Square at 2.
/// </summary>
internal enum CapStyle2
{
	Butt,
	Round,
	Square
}
