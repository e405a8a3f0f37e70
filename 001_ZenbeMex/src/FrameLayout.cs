/*
 * Stores a rectangle together with the size it sits in. GetBottomAlignedBounds re-expresses the
 * rectangle's vertical position measured from the bottom edge of that size.
 */
using System.Drawing;

internal sealed class FrameLayout
{
	private readonly RectangleF bounds;

	private readonly SizeF size;

	public FrameLayout(RectangleF bounds, SizeF size)
	{
		this.bounds = bounds;
		this.size = size;
	}

	public RectangleF GetBounds()
	{
		return bounds;
	}

	public RectangleF GetBottomAlignedBounds()
	{
		SizeF sizeF = size;
		float height = sizeF.Height;
		RectangleF rect = GetBounds();
		// With a size height of 100 and bounds at y 10 with height 20, Bottom is 30, so y becomes
		// 70. X, width and height are kept.
		float y = height - rect.Bottom;
		rect = bounds;
		float x = rect.X;
		float y2 = y;
		rect = bounds;
		float width = rect.Width;
		rect = bounds;
		return new RectangleF(x, y2, width, rect.Height);
	}

	public SizeF GetSize()
	{
		return size;
	}

	/// <summary>
	/// RectangleF.IsEmpty is true when the width or height is zero or negative, whatever the
	/// position.
	/// </summary>
	public bool HasNoArea()
	{
		return bounds.IsEmpty;
	}
}
