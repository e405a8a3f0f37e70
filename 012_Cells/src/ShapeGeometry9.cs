/*
 * Builds outline geometry inside a bounding rectangle. CreatePath alternates eight points on the
 * ellipse inscribed in the bounds with eight points on a smaller concentric ellipse, joining them
 * into sixteen line segments. GetEllipseVertices returns only eight points on the inscribed
 * ellipse.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeGeometry9 : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		int index = 0;
		float x = bounds.X;
		float y = bounds.Y;
		float w = bounds.Width;
		float h = bounds.Height;
		float radius = 0f;
		if (ShapeSettings.bfno() != null && ShapeSettings.bfno().avsr.Count > 0)
		{
			// Both branches reduce to height × adjustment / 100000, since min(w,h) is h when w > h
			// and max(w,h) is h otherwise. The adjustment is the first avsr entry, or 38542 when
			// there is none; with h = 100 the default gives radius = 38.542.
			radius = ((!(w > h)) ? (System.Math.Max(w, h) * System.Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f) : (System.Math.Min(w, h) * System.Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f));
		}
		else
		{
			radius = ((!(w > h)) ? (System.Math.Max(w, h) * 38542f / 100000f) : (System.Math.Min(w, h) * 38542f / 100000f));
		}
		// innerHeight works out to 2 × radius. For w = 200 and h = 100 this gives inset = 11.458,
		// innerHeight = 77.084 and innerWidth = 154.168, which keeps the bounds' aspect ratio.
		float inset = bounds.Height / 2f - radius;
		float innerHeight = h - inset * 2f;
		float innerWidth = innerHeight * w / h;
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] array = new PointF[3];
		for (index = 0; index < 8; index++)
		{
			// Coordinates are truncated to whole numbers and the sine term is subtracted from the
			// centre y, unlike GetEllipseVertices, which keeps fractions and adds it.
			array[0] = new PointF((int)(x + w / 2f + System.Math.Cos(AngleMath2.bunz(index * 45)) * w / 2.0), (int)(y + h / 2f - System.Math.Sin(AngleMath2.bunz(index * 45)) * h / 2.0));
			array[2] = new PointF((int)(x + w / 2f + System.Math.Cos(AngleMath2.bunz((index + 1) * 45)) * w / 2.0), (int)(y + h / 2f - System.Math.Sin(AngleMath2.bunz((index + 1) * 45)) * h / 2.0));
			array[1] = new PointF((int)(x + w / 2f + System.Math.Cos(AngleMath2.bunz(22.5 + index * 45)) * innerWidth / 2.0), (int)(y + h / 2f - System.Math.Sin(AngleMath2.bunz(22.5 + index * 45)) * innerHeight / 2.0));
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
		}
		return graphicsPath;
	}

	internal static PointF[] GetEllipseVertices(RectangleF bounds)
	{
		int index = 0;
		float width = bounds.Width;
		float height = bounds.Height;
		float left = bounds.X;
		float top = bounds.Y;
		PointF[] array = new PointF[8];
		for (index = 0; index < array.Length; index++)
		{
			array[index] = new PointF((float)(left + width / 2f + System.Math.Cos(AngleMath2.bunz(45 * index)) * width / 2.0), (float)(top + height / 2f + System.Math.Sin(AngleMath2.bunz(45 * index)) * height / 2.0));
		}
		return array;
	}
}
