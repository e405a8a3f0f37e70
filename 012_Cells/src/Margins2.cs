/// <summary>
/// Holds four float margins, given in left, top, right, bottom order.
/// </summary>
internal sealed class Margins2
{
	internal float Left;

	internal float Top;

	internal float Right;

	internal float Bottom;

	public Margins2(float left, float top, float right, float bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}
}
