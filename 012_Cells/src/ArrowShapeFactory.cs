/*
 * Builds triangle outlines and their text areas from a bounding rectangle, and computes six
 * vertices for an arrow-style shape. CreatePath and CalculateTextBounds each derive the same apex
 * offset. They take it from the shape's first adjustment value, or use half the width when there
 * is none. They then place the vertices according to ShapeSettings.ShapeKind. GetArrowPoints is
 * static and takes its offset from a separate item list instead of the shape settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Extended actions for TriangleShape
/// </summary>
internal sealed class ArrowShapeFactory : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF rectangleFVar)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] array = new PointF[3];
		float num;
		if (ShapeSettings.GetAdjustments() != null)
		{
			if (ShapeSettings.GetAdjustments().Values.Count > 0)
			{
				// The adjustment is scaled out of 100000. A value of 50000 on a width of 200 gives
				// 50000 * 200 / 100000 = 100, the same as the half-width default.
				num = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) * rectangleFVar.Width / 100000f;
			}
			else
			{
				num = rectangleFVar.Width / 2f;
			}
		}
		else
		{
			num = rectangleFVar.Width / 2f;
		}
		// Kinds 1 and 4 put the base on the bottom edge, and kinds 2 and 3 put it on the top edge.
		// Kinds 3 and 4 measure the offset from the right edge. Any other kind leaves all three
		// points at (0,0).
		switch (ShapeSettings.ShapeKind)
		{
		case 1:
			array[0] = new PointF(num + rectangleFVar.X, rectangleFVar.Y);
			array[1] = new PointF(rectangleFVar.Width + rectangleFVar.X, rectangleFVar.Height + rectangleFVar.Y);
			array[2] = new PointF(rectangleFVar.X, rectangleFVar.Height + rectangleFVar.Y);
			break;
		case 2:
			array[0] = new PointF(rectangleFVar.X, rectangleFVar.Y);
			array[1] = new PointF(rectangleFVar.Width + rectangleFVar.X, rectangleFVar.Y);
			array[2] = new PointF(num + rectangleFVar.X, rectangleFVar.Height + rectangleFVar.Y);
			break;
		case 3:
			array[0] = new PointF(rectangleFVar.Width + rectangleFVar.X - num, rectangleFVar.Height + rectangleFVar.Y);
			array[1] = new PointF(rectangleFVar.Width + rectangleFVar.X, rectangleFVar.Y);
			array[2] = new PointF(rectangleFVar.X, rectangleFVar.Y);
			break;
		case 4:
			array[0] = new PointF(rectangleFVar.Width + rectangleFVar.X - num, rectangleFVar.Y);
			array[1] = new PointF(rectangleFVar.Width + rectangleFVar.X, rectangleFVar.Height + rectangleFVar.Y);
			array[2] = new PointF(rectangleFVar.X, rectangleFVar.Height + rectangleFVar.Y);
			break;
		default:
			break;
		}
		graphicsPath.AddLine(array[0], array[1]);
		graphicsPath.AddLine(array[1], array[2]);
		graphicsPath.AddLine(array[2], array[0]);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	/// <summary>
	/// Processing text layout
	/// </summary>
	internal override RectangleF ApplyBounds(RectangleF rectangleFVar)
	{
		return this.CalculateTextBounds(rectangleFVar);
	}

	/// <summary>
	/// Processing text layout
	/// </summary>
	private RectangleF CalculateTextBounds(RectangleF rectangleFVar)
	{
		PointF[] array = new PointF[3];
		float num;
		if (ShapeSettings.GetAdjustments() != null)
		{
			if (ShapeSettings.GetAdjustments().Values.Count > 0)
			{
				num = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) * rectangleFVar.Width / 100000f;
			}
			else
			{
				num = rectangleFVar.Width / 2f;
			}
		}
		else
		{
			num = rectangleFVar.Width / 2f;
		}
		switch (ShapeSettings.ShapeKind)
		{
		case 1:
		// Kind 4 reuses kind 1's layout and kind 3 reuses kind 2's, so the text area does not
		// follow an offset measured from the right.
		case 4:
			array[0] = new PointF(num + rectangleFVar.X, rectangleFVar.Y);
			array[1] = new PointF(rectangleFVar.Width + rectangleFVar.X, rectangleFVar.Height + rectangleFVar.Y);
			array[2] = new PointF(rectangleFVar.X, rectangleFVar.Height + rectangleFVar.Y);
			break;
		case 2:
		case 3:
			array[0] = new PointF(rectangleFVar.X, rectangleFVar.Y);
			array[1] = new PointF(rectangleFVar.Width + rectangleFVar.X, rectangleFVar.Y);
			array[2] = new PointF(num + rectangleFVar.X, rectangleFVar.Height + rectangleFVar.Y);
			break;
		}
		// The box starts at the midpoint of the edge from array[2] to array[0] and is half the
		// rectangle tall. For (0,0,200,100) with offset 100 and kind 1 this gives x 50, y 50,
		// width (200+100)/2 - 50 = 100 and height 50.
		float x = (array[2].X + array[0].X) / 2f;
		float y = (array[2].Y + array[0].Y) / 2f;
		float width = (array[1].X + array[0].X) / 2f - x;
		float height = rectangleFVar.Height / 2f;
		return new RectangleF(x, y, width, height);
	}

	/// <summary>
	/// Get an array of six vertices
	/// </summary>
	internal static PointF[] GetArrowPoints(RectangleF rectangleFVar, CopyableItem itemVar)
	{
		PointF[] array = new PointF[6];
		float num = rectangleFVar.X;
		float num2 = rectangleFVar.Y;
		float num3 = num + rectangleFVar.Width;
		float num4 = num2 + rectangleFVar.Height;
		float y = num2 + rectangleFVar.Height / 2f;
		float num6 = rectangleFVar.Width / 2f;
		// Here the first item's value is a fraction of the width, not a value out of 100000. A
		// value of 0.25 on a width of 200 gives an offset of 50.
		if (itemVar != null && itemVar.GetOrCreateItems().Count > 0)
		{
			num6 = (float)(rectangleFVar.Width * itemVar.GetOrCreateItems()[0].GetValue());
		}
		// Points run apex, middle of the left edge, bottom left, bottom directly below the apex,
		// bottom right, then middle of the right edge.
		array[0] = new PointF(num + num6, num2);
		array[1] = new PointF(num + num6 / 2f, y);
		array[2] = new PointF(num, num4);
		array[3] = new PointF(array[0].X, array[2].Y);
		array[4] = new PointF(num3, array[2].Y);
		array[5] = new PointF(num + (rectangleFVar.Width + num6) / 2f, array[1].Y);
		return array;
	}
}
