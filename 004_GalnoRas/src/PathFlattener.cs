/*
 * Rebuilds a path so that every segment is a cubic Bezier. The flattener is handed to the path's
 * Paint as a sink: polyline edges become Beziers, and Bezier segments are copied unchanged.
 * Visit(PathFigure) opens a fresh figure and resets the start flag, and RebuildAfterChange appends
 * that figure to the result, so each figure's callbacks must come after its opening visit.
 * startPoint, lastPoint and hasStartPoint carry state across one figure's callbacks so that a
 * closed figure can be given its closing edge.
 */
using System.Drawing;

internal sealed class PathFlattener : IAnnotationSink {
	private PathFigure currentFigure;

	private bool hasStartPoint;

	private readonly PathBuilder result = new PathBuilder();

	private System.Drawing.PointF startPoint = System.Drawing.PointF.Empty;

	private System.Drawing.PointF lastPoint = System.Drawing.PointF.Empty;

	public PathFlattener()
	{
	}

	public static AnnotationShape ClonePathTree(AnnotationShape shape)
	{
		AnnotationShape clone = new AnnotationShape(Flatten(shape.GetGeometry()));
		clone.SetStyle(shape.GetStyle());
		clone.SetFill(shape.GetFill());
		return clone;
	}

	public static PathBuilder Flatten(PathBuilder path)
	{
		PathFlattener flattener = new PathFlattener();
		path.Paint(flattener);
		return flattener.result;
	}

	void IAnnotationSink.Visit(PathFigure figure)
	{
		currentFigure = new PathFigure();
		currentFigure.SetClosed(figure.IsClosed());
		hasStartPoint = false;
	}

	void IAnnotationSink.RebuildAfterChange(PathFigure figure)
	{
		if (currentFigure.IsClosed() && hasStartPoint)
		{
			// Adds the closing edge from the last point back to the first; for points (0,0),
			// (10,0), (10,10) this adds a line from (10,10) to (0,0).
			currentFigure.GetSegments().Add(CreateLine(lastPoint, startPoint));
		}
		result.Segments().Add(currentFigure);
	}

	void IAnnotationSink.Visit(PointPath path)
	{
		if (path.GetPoints().Count() == 0)
		{
			return;
		}
		PointF previous = path.GetPoints()[0];
		if (!hasStartPoint)
		{
			startPoint = previous;
			hasStartPoint = true;
		}
		for (int i = 1; i < path.GetPoints().Count(); i++)
		{
			PointF current = path.GetPoints()[i];
			currentFigure.GetSegments().Add(CreateLine(previous, current));
			previous = current;
		}
		lastPoint = previous;
	}

	private static BezierSegment CreateLine(PointF start, PointF end)
	{
		LineSegment line = new LineSegment(start, end);
		// Both control points sit at the edge's midpoint, so the curve stays straight; for
		// example, (0,0)-(10,0) gives controls (5,0) and (5,0).
		PointF middle = line.GetPointAtDistance(0.5f * line.GetLength());
		return new BezierSegment(start, middle, middle, end);
	}

	void IAnnotationSink.Visit(BezierSegment segment)
	{
		if (!hasStartPoint)
		{
			startPoint = segment.StartPoint2();
			hasStartPoint = true;
		}
		currentFigure.GetSegments().Add(segment);
		lastPoint = segment.EndPoint2();
	}
}
