/*
 * Holds four rectangles that are fixed at construction and read back through one getter each.
 */
using System.Drawing;

internal sealed class BoundsResult
{
	private Rectangle first;

	private Rectangle second;

	private Rectangle third;

	private Rectangle fourth;

	/// <summary>
	/// In the two-rectangle form, outer fills the first and second slots and inner fills the third
	/// and fourth, so GetFirst equals GetSecond.
	/// </summary>
	internal BoundsResult(Rectangle outer, Rectangle inner)
	{
		first = outer;
		second = outer;
		third = inner;
		fourth = inner;
	}

	internal BoundsResult(Rectangle first, Rectangle second, Rectangle third, Rectangle fourth)
	{
		this.first = first;
		this.second = second;
		this.third = third;
		this.fourth = fourth;
	}

	public Rectangle GetFirst()
	{
		return first;
	}

	public Rectangle GetSecond()
	{
		return second;
	}

	public Rectangle GetThird()
	{
		return third;
	}

	public Rectangle GetFourth()
	{
		return fourth;
	}
}
