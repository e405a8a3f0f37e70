/*
 * Turns a shape's horizontal and vertical placement into offsets measured from the section
 * margins. d resolves alignment against PageSetup.Q(), and v adjusts Top.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class DCi
{
	internal static double d(ShapeBase shape)
	{
		HorizontalAlignment horizontalAlignment = shape.HorizontalAlignment;
		double result;
		switch (horizontalAlignment)
		{
		case HorizontalAlignment.Center:
			// Centers the shape within Q(): with Q() 400 and Width 100, the result is 150.
			result = ((((Section)shape.GetAncestor(NodeType.Section)).PageSetup.Q() - shape.Width) / 2.0);
			break;
		case HorizontalAlignment.Left:
		case HorizontalAlignment.Inside:
			result = 0.0;
			break;
		case HorizontalAlignment.Right:
		case HorizontalAlignment.Outside:
			// Right or Outside places the shape flush against Q(): 400 - 100 gives 300.
			result = (((Section)shape.GetAncestor(NodeType.Section)).PageSetup.Q() - shape.Width);
			break;
		default:
		{
			result = shape.Left;
			if (shape.RelativeHorizontalPosition == RelativeHorizontalPosition.Page)
			{
				Section section = (Section)shape.GetAncestor(NodeType.Section);
				// Page-relative positions are shifted by the left margin: a Left of 100 with a
				// margin of 72 gives 28, and anything at or inside the margin becomes 0.
				if (result > section.PageSetup.LeftMargin)
				{
					result -= section.PageSetup.LeftMargin;
					break;
				}
				result = 0.0;
			}
			break;
		}
		}
		return result;
	}

	internal static double v(ShapeBase shape)
	{
		double num = shape.Top;
		// Applies the same margin shift as d's default case, using TopMargin; other relative
		// positions keep Top unchanged.
		if (shape.RelativeVerticalPosition == RelativeVerticalPosition.Page)
		{
			Section section = (Section)shape.GetAncestor(NodeType.Section);
			if (num > section.PageSetup.TopMargin)
			{
				num -= section.PageSetup.TopMargin;
			}
			else
			{
				num = 0.0;
			}
		}
		return num;
	}
}
