/*
 * Returns a rectangle of the requested size, placed by resizeType relative to the old rectangle's
 * edges or centre.
 */
using SelneNo;

internal static class ResizeRectangleHelper
{
	public static RectangleF ResizeRectangle(RectangleF currentRectangle, float width, float height, ResizeType resizeType)
	{
		// Width and height differences. For example, old (10, 20, 100, 50) resized to 60 by 30
		// gives 40 and 20.
		float num = currentRectangle.Width - width;
		float num2 = currentRectangle.Height - height;
		switch (resizeType)
		{
		// Keeps X and keeps Y + Height, so the example gives (10, 40, 60, 30).
		case ResizeType.LeftTopToLeftTop:
			return new RectangleF(currentRectangle.X, currentRectangle.Y + num2, width, height);
		case ResizeType.RightTopToRightTop:
			return new RectangleF(currentRectangle.X + num, currentRectangle.Y + num2, width, height);
		case ResizeType.RightBottomToRightBottom:
			return new RectangleF(currentRectangle.X + num, currentRectangle.Y, width, height);
		case ResizeType.LeftBottomToLeftBottom:
			return new RectangleF(currentRectangle.X, currentRectangle.Y, width, height);
		// Keeps the centre, so the example's centre (60, 45) gives (30, 30, 60, 30).
		case ResizeType.CenterToCenter:
			return new RectangleF(center_x(currentRectangle) - width / 2f, center_y(currentRectangle) - height / 2f, width, height);
		// Unlisted types behave like LeftBottomToLeftBottom and keep X and Y.
		default:
			return new RectangleF(currentRectangle.X, currentRectangle.Y, width, height);
		}
	}

	private static float center_x(RectangleF rect)
	{
		return rect.X + rect.Width / 2f;
	}

	private static float center_y(RectangleF rect)
	{
		return rect.Y + rect.Height / 2f;
	}
}
