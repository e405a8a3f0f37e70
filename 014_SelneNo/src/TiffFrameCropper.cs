/*
 * Crops a TIFF frame while keeping its vector path knots aligned with the new area. CropTo first
 * rewrites every Bézier knot's points relative to the crop rectangle, then crops the frame through
 * RunWithoutFrameState. The two small context classes carry the owner and the rectangle into those
 * delegates.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.FileFormats.Tiff;

internal sealed class TiffFrameCropper : TiffFrameCacheBase
{
	public TiffFrameCropper(TiffFrame frame)
		: base(frame)
	{
	}

	public void CropTo(Rectangle rect)
	{
		CropContext context = new CropContext();
		context.owner = this;
		context.rect = rect;
		// Must run before the crop, because ToRelativeRect divides by the frame's current width
		// and height.
		AdjustVectorPathDataAccordingToCropArea(context.rect);
		RunWithoutFrameState(new IStartHandler(context.CropImage));
	}

	private void AdjustVectorPathDataAccordingToCropArea(Rectangle rect)
	{
		NormalizationContext context = new NormalizationContext();
		context.owner = this;
		context.normalizedRect = ToRelativeRect(rect);
		ForEachBezierKnot(context.ApplyTo);
	}

	private void AdjustKnot(BezierKnotRecord record, RectangleF area)
	{
		record.PathPoints = NormalizePoints(record.PathPoints, area);
	}

	private PointF[] NormalizePoints(IEnumerable<PointF> points, RectangleF area)
	{
		List<PointF> list = new List<PointF>();
		foreach (PointF item in points)
		{
			list.Add(NormalizePoint(item, area));
		}
		return list.ToArray();
	}

	private PointF NormalizePoint(PointF point, RectangleF area)
	{
		return new PointF(NormalizeCoordinate(point.X, area.X, area.Right, area.Width), NormalizeCoordinate(point.Y, area.Y, area.Bottom, area.Height));
	}

	/// <summary>
	/// Example: in an area starting at 0.25 with length 0.5, a value of 0.5 gives 0.5, 0.1 gives 0
	/// and 0.9 gives 1.
	/// </summary>
	private float NormalizeCoordinate(float value, float start, float end, float length)
	{
		if (value < start)
		{
			return 0f;
		}
		if (value > end)
		{
			return 1f;
		}
		// A zero-length crop area maps a value equal to the start to 0.
		return length == 0f ? 0f : (value - start) / length;
	}

	private RectangleF ToRelativeRect(Rectangle rect)
	{
		// Example: a 200 by 100 frame and rect (50, 25, 100, 50) give (0.25, 0.25, 0.5, 0.5). Knot
		// coordinates are compared against this in the same fractional units.
		float scaleX = 1f / (float)GetFrame().Width;
		float scaleY = 1f / (float)GetFrame().Height;
		return new RectangleF((float)rect.X * scaleX, (float)rect.Y * scaleY, (float)rect.Width * scaleX, (float)rect.Height * scaleY);
	}

	private sealed class NormalizationContext
	{
		public TiffFrameCropper owner;

		public RectangleF normalizedRect;

		internal void ApplyTo(BezierKnotRecord record)
		{
			owner.AdjustKnot(record, normalizedRect);
		}
	}

	private sealed class CropContext
	{
		public TiffFrameCropper owner;

		public Rectangle rect;

		internal void CropImage()
		{
			owner.GetFrame().Crop(rect);
		}
	}
}
