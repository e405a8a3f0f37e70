/// <summary>
/// Three line cap styles with explicit values 0, 1 and 2.
/// </summary>
internal enum LineCapStyle2
{
	Butt = 0,
	Round = 1,
	ProjectingSquare = 2,
}
