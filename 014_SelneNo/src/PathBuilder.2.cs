/*
 * Turns a sequence of drawing calls into path figures. WritePage moves the current point without
 * drawing. WriteHeader adds a straight segment and WriteFooter a cubic Bezier segment using
 * control points 1 and 2 and end point 3 of the TriangleBounds; each starts at the current point
 * and moves it to the segment's end. Flush closes the open figure and adds a new one, so the path
 * always ends with an open, possibly empty figure.
 */
using System.Drawing;
using Aspose.Rendering;

internal sealed class PathBuilder : IPageWriter, IRenderTarget
{
	private GarmenixPath path;

	private GarmenixPathFigure figure;

	private PointF current;

	public PathBuilder(GarmenixPath path)
	{
		this.path = path;
		this.figure = new GarmenixPathFigure();
		this.path.AddChild(this.figure);
	}

	public void WritePage(Point2D point)
	{
		this.current = new PointF((float)point.GetX(), (float)point.GetY());
	}

	public void WriteHeader(MutablePoint point)
	{
		PointF pointF = new PointF((float)point.GetX(), (float)point.GetY());
		GarmenixPolyLineSegment garmenixPathSegment = new GarmenixPolyLineSegment(this.current, pointF);
		this.figure.AddChild(garmenixPathSegment);
		this.current = pointF;
	}

	public void WriteFooter(TriangleBounds bounds)
	{
		PointF pointF = new PointF((float)bounds.GetX3(), (float)bounds.GetY3());
		BezierNode garmenixPathSegment = new BezierNode(this.current, new PointF((float)bounds.GetX1(), (float)bounds.GetY1()), new PointF((float)bounds.GetX2(), (float)bounds.GetY2()), pointF);
		this.figure.AddChild(garmenixPathSegment);
		this.current = pointF;
	}

	/// <summary>
	/// The current point is kept across Flush, so a segment written afterwards without WritePage
	/// starts where the last one ended.
	/// </summary>
	public void Flush()
	{
		this.figure.SetClosed(true);
		this.figure = new GarmenixPathFigure();
		this.path.AddChild(this.figure);
	}
}
