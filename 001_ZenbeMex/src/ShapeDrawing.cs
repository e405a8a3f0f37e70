/*
 * Maps drawing-command kinds to canvas calls and clips a transformed bounding box to the display.
 * DrawFilled and DrawStroked switch on the command's cowx() kind: some kinds draw with coww(),
 * cowv() and the stroke bytes, others with cowv() alone, and kinds not listed draw nothing.
 */
using System.Drawing;

internal static class ShapeDrawing
{
	public static void DrawFilled(DrawingCommand state, ShapeCanvas graphics, byte[] stroke)
	{
		switch (state.cowx())
		{
		case (FlagSet)13369376:
			// This kind draws only when cowy() is true, and it passes the stroke even when it is
			// null.
			if (state.cowy())
			{
				graphics.cdyp(state.coww(), state.cowv(), stroke);
			}
			break;
		case (FlagSet)15728673:
			graphics.cdyp(state.cowv());
			break;
		}
	}

	public static void DrawStroked(DrawingCommand state, ShapeCanvas graphics, byte[] stroke)
	{
		switch (state.cowx())
		{
		case (FlagSet)4457256:
		case (FlagSet)6684742:
		case (FlagSet)8913094:
		case (FlagSet)12255782:
		case (FlagSet)15597702:
			// These kinds are skipped when no stroke bytes are given.
			if (stroke != null)
			{
				graphics.cdyp(state.coww(), state.cowv(), stroke);
			}
			break;
		case (FlagSet)5898313:
		case (FlagSet)10485961:
			graphics.cdyp(state.cowv());
			break;
		}
	}

	public static bool IsDrawableKind(FlagSet value)
	{
		// True for exactly three kinds; DrawFilled handles two of them.
		return value == (FlagSet)11141161 || value == (FlagSet)13369376 || value == (FlagSet)15728673;
	}

	public static bool IsFramedKind(FontInfo2 fill)
	{
		switch (fill)
		{
		default:
			return false;
		case (FontInfo2)1:
		case (FontInfo2)11:
		case (FontInfo2)13:
		case (FontInfo2)16:
			return true;
		}
	}

	public static Rectangle ToClippedRectangle(RectangleF boundBox, TransformMatrix worldTransformation, Size displaySize)
	{
		RectangleF rectangleF = worldTransformation.cdov(boundBox);
		// Each edge is floored and then passed to MathUtil.adye with 0 and the display width or
		// height.
		int lower = MathUtil.adye((int)System.Math.Floor(rectangleF.Left), 0, displaySize.Width);
		int upper = MathUtil.adye((int)System.Math.Floor(rectangleF.Right), 0, displaySize.Width);
		int lower2 = MathUtil.adye((int)System.Math.Floor(rectangleF.Top), 0, displaySize.Height);
		int upper2 = MathUtil.adye((int)System.Math.Floor(rectangleF.Bottom), 0, displaySize.Height);
		Rectangle result = Rectangle.FromLTRB(lower, lower2, upper, upper2);
		// A box with no width or height returns Rectangle.Empty; for example, left 2.2 and right
		// 2.9 both floor to 2, giving width 0.
		if (result.Width <= 0 || result.Height <= 0)
		{
			return Rectangle.Empty;
		}
		return result;
	}
}
