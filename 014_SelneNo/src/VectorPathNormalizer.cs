/*
 * Crops the frame and remaps every Bezier knot's points into the crop, treating points as
 * fractions of the frame size and clamping them to 0..1; the crop itself runs inside
 * RunWithoutClipPath.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

internal sealed class VectorPathNormalizer : TiffFrameOwner
{
	public void ApplyCrop(Rectangle rectangle)
	{
		// Paths must be remapped first, because the relative bounds use the frame's size before
		// cropping.
		NormalizePaths(rectangle);
		RunWithoutClipPath(() => GetFrame().Crop(rectangle));
	}

	private void NormalizePaths(Rectangle rectangle)
	{
		RectangleF scale = GetRelativeBounds(rectangle);
		ForEachBezierKnot(record => NormalizeKnot(record, scale));
	}

	private void NormalizeKnot(BezierKnotRecord record, RectangleF bounds)
	{
		record.PathPoints = NormalizePoints(record.PathPoints, bounds);
	}

	private PointF[] NormalizePoints(IEnumerable<PointF> points, RectangleF bounds)
	{
		List<PointF> result = new List<PointF>();
		foreach (PointF point in points)
		{
			result.Add(NormalizePoint(point, bounds));
		}
		return result.ToArray();
	}

	private PointF NormalizePoint(PointF point, RectangleF bounds)
	{
		float x = NormalizeCoordinate(point.X, bounds.X, bounds.Right, bounds.Width);
		return new PointF(x, NormalizeCoordinate(point.Y, bounds.Y, bounds.Bottom, bounds.Height));
	}

	private float NormalizeCoordinate(float value, float min, float max, float size)
	{
		// Example: a 200 by 100 frame cropped at 50,25 to 100 by 50 gives bounds
		// 0.25,0.25,0.5,0.5, so point 0.1,0.6 maps to 0,0.7; a crop side of zero size maps to 0.
		if (value < min)
		{
			return 0f;
		}
		if (value > max)
		{
			return 1f;
		}
		return size == 0f ? 0f : (value - min) / size;
	}

	private RectangleF GetRelativeBounds(Rectangle rectangle)
	{
		float scaleX = 1f / GetFrame().Width;
		float scaleY = 1f / GetFrame().Height;
		return new RectangleF(rectangle.X * scaleX, rectangle.Y * scaleY, rectangle.Width * scaleX, rectangle.Height * scaleY);
	}
}
