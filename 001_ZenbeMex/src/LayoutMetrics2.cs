/*
 * Holds layout results for one item: the original and bounds sizes are fixed at construction,
 * while bounds, runs, points, shapes and a valid flag can be set. Bounds starts as
 * RectangleF.Empty, the arrays stay null until set, and valid is false until SetValid.
 */
using System.Drawing;

internal sealed class LayoutMetrics2
{
	private readonly SizeF boundsSize;

	private readonly SizeF originalSize;

	private RectangleF bounds = RectangleF.Empty;

	private Segment[] runs;

	private PointF[] points;

	private InsetPair[] shapes;

	private bool valid;

	internal LayoutMetrics2(SizeF originalSize, SizeF boundsSize)
	{
		this.originalSize = originalSize;
		this.boundsSize = boundsSize;
	}

	internal Segment[] GetRuns()
	{
		return runs;
	}

	internal void SetRuns(Segment[] value)
	{
		runs = value;
	}

	internal PointF[] GetPoints()
	{
		return points;
	}

	internal void SetPoints(PointF[] value)
	{
		points = value;
	}

	internal InsetPair[] GetShapes()
	{
		return shapes;
	}

	internal void SetShapes(InsetPair[] value)
	{
		shapes = value;
	}

	internal InsetPair GetShape(int index)
	{
		// Returns null while no shapes array is set; otherwise index must lie within the array.
		if (shapes == null)
		{
			return null;
		}
		return shapes[index];
	}

	internal RectangleF GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(RectangleF value)
	{
		bounds = value;
	}

	internal SizeF GetBoundsSize()
	{
		return boundsSize;
	}

	internal SizeF GetOriginalSize()
	{
		return originalSize;
	}

	internal bool IsValid()
	{
		return valid;
	}

	internal void SetValid(bool value)
	{
		valid = value;
	}
}
