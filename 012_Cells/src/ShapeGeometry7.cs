/*
 * Builds outline paths for a family of corner-cut triangular shapes and computes control points
 * for a callout. CreatePath turns the first adjust value into a vertical cut from the height and a
 * horizontal cut from the width. It then draws a triangle with one corner cut, a plain rectangle
 * or a full triangle, offset by currentX and currentY rather than by the rectangle's position.
 * CreateCalloutPoints works from the rectangle's own position and uses its adjust value as a plain
 * fraction.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

internal sealed class ShapeGeometry7 : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF rect)
	{
		GraphicsPath gph_path = new GraphicsPath();
		PointF[] basicPoints = new PointF[4];
		float adjVal = 0f;
		float adjVal2 = 0f;
		if (ShapeSettings.GetGeometry() != null)
		{
			if (ShapeSettings.GetGeometry().AdjustValues.Count > 0)
			{
				// The adjust value is read per 100000: a value of 25000 on a 200 by 100 rectangle
				// gives adjVal 25 and adjVal2 50. Without a geometry or adjust values, both cuts
				// are half the size.
				adjVal = (rect.Height * Convert.ToSingle(ShapeSettings.GetGeometry().AdjustValues[0])) / 100000f;
				adjVal2 = (rect.Width * Convert.ToSingle(ShapeSettings.GetGeometry().AdjustValues[0])) / 100000f;
			}
			else
			{
				adjVal = rect.Height * 0.5f;
				adjVal2 = rect.Width * 0.5f;
			}
		}
		else
		{
			adjVal = rect.Height * 0.5f;
			adjVal2 = rect.Width * 0.5f;
		}
		// For kinds 2 to 4 a non-positive cut is treated as zero, leaving that kind's full triangle.
		// Otherwise it draws the triangle through the top-left, top-right and bottom-left
		// corners instead.
		if (adjVal <= 0f && ShapeSettings.ShapeKind >= 2 && ShapeSettings.ShapeKind <= 4)
		{
			adjVal = 0f;
			adjVal2 = 0f;
		}
		else if (adjVal <= 0f)
		{
			basicPoints[0] = new PointF(0f + currentX, 0f + currentY);
			basicPoints[1] = new PointF(rect.Width + currentX, 0f + currentY);
			basicPoints[2] = new PointF(0f + currentX, rect.Height + currentY);
			gph_path.AddLine(basicPoints[0], basicPoints[1]);
			gph_path.AddLine(basicPoints[1], basicPoints[2]);
			gph_path.AddLine(basicPoints[2], basicPoints[0]);
			gph_path.CloseFigure();
			return gph_path;
		}
		// A cut equal to the full height, as an adjust value of 100000 gives, draws the whole
		// rectangle.
		if (Math.Abs(adjVal - rect.Height) < 0.00001)
		{
			gph_path.AddRectangle(new RectangleF(0f + currentX, 0f + currentY, rect.Width, rect.Height));
		}
		else
		{
			switch (ShapeSettings.ShapeKind)
			{
				// Kind 1 is the triangle through top-left, top-right and bottom-left, with the
				// top-left corner cut.
				case 1:
					basicPoints[0] = new PointF(0f + currentX, 0f + adjVal + currentY);
					basicPoints[1] = new PointF(adjVal2 + currentX, 0f + currentY);
					basicPoints[2] = new PointF(rect.Width + currentX, 0f + currentY);
					basicPoints[3] = new PointF(0f + currentX, rect.Height + currentY);
					break;
				// Kind 2 is the triangle through top-left, bottom-right and bottom-left, with the
				// bottom-left corner cut. A zero cut collapses the last two points onto that
				// corner.
				case 2:
					basicPoints[0] = new PointF(0f + currentX, 0f + currentY);
					basicPoints[1] = new PointF(rect.Width + currentX, rect.Height + currentY);
					basicPoints[2] = new PointF(adjVal2 + currentX, rect.Height + currentY);
					basicPoints[3] = new PointF(0f + currentX, rect.Height - adjVal + currentY);
					break;
				// Kind 3 is the triangle through top-right, bottom-right and bottom-left, with the
				// bottom-right corner cut.
				case 3:
					basicPoints[0] = new PointF(rect.Width + currentX, 0f + currentY);
					basicPoints[1] = new PointF(rect.Width + currentX, rect.Height - adjVal + currentY);
					basicPoints[2] = new PointF((rect.Width - adjVal2) + currentX, rect.Height + currentY);
					basicPoints[3] = new PointF(0f + currentX, rect.Height + currentY);
					break;
				// Kind 4 is the triangle through top-left, top-right and bottom-right, with the
				// top-right corner cut.
				case 4:
					basicPoints[0] = new PointF(0f + currentX, 0f + currentY);
					basicPoints[1] = new PointF((rect.Width - adjVal2) + currentX, 0f + currentY);
					basicPoints[2] = new PointF(rect.Width + currentX, 0f + adjVal + currentY);
					basicPoints[3] = new PointF(rect.Width + currentX, rect.Height + currentY);
					break;
			}
			gph_path.AddLine(basicPoints[0], basicPoints[1]);
			gph_path.AddLine(basicPoints[1], basicPoints[2]);
			gph_path.AddLine(basicPoints[2], basicPoints[3]);
			gph_path.AddLine(basicPoints[3], basicPoints[0]);
			gph_path.CloseFigure();
		}
		return gph_path;
	}
	/// <summary>
	/// Returns the centre, a point on the left edge, an inner point and a point on the top edge.
	/// With the default 0.5 and a rectangle at 0,0 of 100 by 80, these are (50,40), (0,60), (25,20)
	/// and (75,0).
	/// </summary>
	internal static PointF[] CreateCalloutPoints(RectangleF rect, CopyableItem avLst)
	{
		float adjVal;
		float x1 = rect.X;
		float y1 = rect.Y;
		float x2;
		float y2;
		float x3 = rect.X + rect.Width;
		float y3 = rect.Y + rect.Height;
		float centerX = x1 + rect.Width / 2;
		float centerY = y1 + rect.Height / 2;
		x2 = rect.Width;
		y2 = rect.Height;
		adjVal = 0.5f;
		if (avLst != null)
		{
			// Only the first item's value is used, and it is not divided by 100000.
			if (avLst.GetOrCreateItems().Count > 0)
			{
				adjVal = (float) avLst.GetOrCreateItems()[0].GetValue();
			}
		}
		PointF[] pts = new PointF[]{new PointF(centerX, centerY), new PointF(x1, y3 - y2 * (1 - adjVal) / 2), 
			new PointF(x1 + x2 * adjVal / 2, y1 + y2 * adjVal / 2), new PointF(x3 - x2 * (1 - adjVal) / 2, y1)};
		return pts;
	}
}
