/// <summary>
/// Mutable pair of int X and Y coordinates, both zero by default.
/// </summary>
struct IntPoint
{
	public int X;
	public int Y;
}
