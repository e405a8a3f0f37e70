/// <summary>
/// Turns path commands into shapes under a root CompositeShape, which receives a series of
/// ClosedShape figures. Line and curve calls add a segment that starts at the current point, then
/// move that point to the segment's end. Coordinates are narrowed from double to float.
/// </summary>
internal sealed class GraphicsPathBuilder2 : PathBuilderBase, IBoundsSource
{
	private CompositeShape root;
	private ClosedShape figure;
	private global::System.Drawing.PointF currentPoint;
	public GraphicsPathBuilder2(CompositeShape root)
	{
		this.root = root;
		this.figure = new ClosedShape();
		this.root.AddChild(this.figure);
	}
	/// <summary>
	/// Only moves the pen: it adds no segment and does not start a new figure.
	/// </summary>
	public void MoveTo(PointD2 point)
	{
		this.currentPoint = new System.Drawing.PointF((float)point.GetX(), (float)point.GetY());
	}
	public void LineTo(BarElement element)
	{
		System.Drawing.PointF end = new System.Drawing.PointF((float)element.GetX(), (float)element.GetY());
		PolylineShape line = new PolylineShape(this.currentPoint, end);
		this.figure.AddChild(line);
		this.currentPoint = end;
	}
	public void CurveTo(CoordinatePair points)
	{
		System.Drawing.PointF end = new System.Drawing.PointF((float)points.GetX3(), (float)points.GetY3());
		BezierCurve2 curve = new BezierCurve2(this.currentPoint, new System.Drawing.PointF((float)points.GetX1(), (float)points.GetY1()), new System.Drawing.PointF((float)points.GetX2(), (float)points.GetY2()), end);
		this.figure.AddChild(curve);
		this.currentPoint = end;
	}
	/// <summary>
	/// Closes the current figure and appends a fresh empty one, so the root always ends with an
	/// open figure.
	/// </summary>
	public void EndFigure()
	{
		this.figure.SetIsClosed(true);
		this.figure = new ClosedShape();
		this.root.AddChild(this.figure);
	}
}
