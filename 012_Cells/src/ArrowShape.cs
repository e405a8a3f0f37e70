/*
 * Builds GDI+ outlines for arrow-like shapes inside a bounding rectangle. CreatePath makes a
 * five-point arrow whose head depth comes from the shape's first adjustment value.
 * GetDiamondPoints returns four outline points whose horizontal offset comes from a preset
 * geometry item.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArrowShape : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF rect)
	{
		float x = rect.X;
		float y = rect.Y;
		float width = rect.Width;
		float height = rect.Height;
		float num = 0f;
		float num2 = Math.Min(width, height);
		if (ShapeSettings.bfno() != null)
		{
			// The first adjustment value is divided by 100000 and multiplied by the shorter side,
			// so a 200x100 rect with value 50000 gives a head depth of 50. With no settings or no
			// values, the depth is half the shorter side.
			num = ((ShapeSettings.bfno().avsr.Count <= 0) ? (num2 * 0.5f) : (num2 * (Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f)));
		}
		else
		{
			num = num2 * 0.5f;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] array = new PointF[5];
		switch (ShapeSettings.ShapeKind)
		{
		// Kinds 1 and 2 point right: the tip is at the middle of the right edge, and the head
		// starts num in from that edge.
		case 1:
		case 2:
			array[0] = new PointF(x, y);
			array[1] = new PointF(x + width - num, y);
			array[2] = new PointF(x + width, y + height / 2f);
			array[3] = new PointF(x + width - num, y + height);
			array[4] = new PointF(x, y + height);
			graphicsPath.AddPolygon(array);
			break;
		// Kinds 3 and 4 mirror this to point left, built from five separate segments back to the
		// start. Any other kind returns an empty path.
		case 3:
		case 4:
			array[0] = new PointF(x + width, y);
			array[1] = new PointF(x + num, y);
			array[2] = new PointF(x, y + height / 2f);
			array[3] = new PointF(x + num, y + height);
			array[4] = new PointF(x + width, y + height);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[4]);
			graphicsPath.AddLine(array[4], array[0]);
			break;
		}
		return graphicsPath;
	}

	internal static PointF[] GetDiamondPoints(RectangleF rect, CopyableItem prstGeom)
	{
		float x = rect.X;
		float y = rect.Y;
		float x2 = rect.X + rect.Width;
		float y2 = rect.Y + rect.Height;
		float num2 = y + rect.Height / 2f;
		float width = rect.Width;
		float height = rect.Height;
		float num3 = Math.Min(width, height);
		float num4 = num3 * 0.5f;
		if (prstGeom != null && prstGeom.GetOrCreateItems().Count > 0)
		{
			// The first item's value multiplies the shorter side directly, without the 100000
			// scaling that CreatePath uses.
			num4 = num3 * (float)prstGeom.GetOrCreateItems()[0].argg();
		}
		PointF[] points = new PointF[4];
		// The top and bottom points sit at x + (width - num4) / 2. For a 100x60 rect with the
		// default num4 of 30, that is x + 35.
		points[0] = new PointF(x + (width - num4) / 2f, y);
		points[1] = new PointF(x, num2);
		points[2] = new PointF(points[0].X, y2);
		points[3] = new PointF(x2, num2);
		return points;
	}
}
