/// <summary>
/// Computes the bounding rectangle of a path, figure or drawing element by acting as a sink that
/// the geometry paints itself into. Point paths, Bezier segments and the closing edge of closed
/// figures each report a rectangle, which is optionally inflated and merged into a running union.
/// Each static entry point builds a fresh calculator, so calls share no state, and only path bounds
/// are ever inflated.
/// </summary>
internal sealed class BoundsCalculator : IAnnotationSink
{
    private bool hasBounds;
    private float inflation;
    private bool inflatePoints;
    private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;

	public static System.Drawing.RectangleF GetBounds(PathBuilder path)
	{
		return GetPaddedBounds(path, 0f);
	}

	public static System.Drawing.RectangleF GetPaddedBounds(PathBuilder path, float inflateSize)
	{
		return ComputeBounds(path, inflateSize, inflatePathPointsInsteadOfRectangle: false);
	}

	public static System.Drawing.RectangleF GetBorderBounds(PathBuilder path, float inflateSize)
	{
		return ComputeBounds(path, inflateSize, inflatePathPointsInsteadOfRectangle: true);
	}

	private static System.Drawing.RectangleF ComputeBounds(PathBuilder path, float inflateSize, bool inflatePathPointsInsteadOfRectangle)
	{
		BoundsCalculator calculator = new BoundsCalculator()
		{
			inflation = inflateSize,
			inflatePoints = inflatePathPointsInsteadOfRectangle
		};
		path.Paint(calculator);
		return calculator.bounds;
	}

	public static System.Drawing.RectangleF GetBoundsOf(PathFigure figure)
	{
		BoundsCalculator calculator = new BoundsCalculator();
		figure.Paint(calculator);
		return calculator.bounds;
	}

	public static System.Drawing.RectangleF GetBoundsOfShape(DrawingElement element)
	{
		BoundsCalculator calculator = new BoundsCalculator();
		element.Draw(calculator);
		return calculator.bounds;
	}

	void IAnnotationSink.Visit(PathFigure figure)
	{
	}

	void IAnnotationSink.RebuildAfterChange(PathFigure figure)
	{
		// A closed figure with points contributes the box spanned by its first and last point,
		// which covers the edge that closes it.
		if (figure.IsClosed() && figure.GetPointCount() > 0)
		{
			AddRectangle(GeometryHelpers.GetBoundingBox(new System.Drawing.PointF[2]
			{
				figure.GetFirstPoint(),
				figure.GetLastPoint()
			}));
		}
	}

	void IAnnotationSink.Visit(PointPath path)
	{
		AddRectangle(GeometryHelpers.GetBoundingBox(path.GetPoints()));
	}

	void IAnnotationSink.Visit(BezierSegment segment)
	{
		AddRectangle(new BezierBounds().GetBoundsOf(segment));
	}

	private void AddRectangle(System.Drawing.RectangleF rectangle)
	{
		rectangle = InflateRectangle(rectangle);
		// The first rectangle is taken as is. After that, an empty union is replaced outright and
		// empty rectangles are not merged, so an empty piece never pulls the union toward the
		// origin.
		if (hasBounds)
		{
			if (bounds == System.Drawing.RectangleF.Empty)
			{
				bounds = rectangle;
			}
			else if (rectangle != System.Drawing.RectangleF.Empty)
			{
				bounds = System.Drawing.RectangleF.Union(bounds, rectangle);
			}
		}
		else
		{
			bounds = rectangle;
			hasBounds = true;
		}
	}

	private System.Drawing.RectangleF InflateRectangle(System.Drawing.RectangleF rectangle)
	{
		float width = inflation;
		float height = inflation;
		// For border bounds, an axis is not inflated when the piece has no extent on the other
		// axis. With inflation 2, a horizontal segment of height 0 keeps its width and grows by 2
		// above and below.
		if (inflatePoints)
		{
			width = (rectangle.Height == 0f) ? 0f : width;
			height = ((rectangle.Width == 0f) ? 0f : height);
		}
		return System.Drawing.RectangleF.Inflate(rectangle, width, height);
	}
}
