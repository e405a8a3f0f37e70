/*
 * Warps every shape of a group into the band between two guide paths. A point's horizontal
 * fraction within `bounds` picks matching points at that fraction of the length along the top and
 * bottom paths. Its vertical fraction then places it between those two points. As a visitor,
 * `ProcessShape` opens a new `Brush4`, and the `IAccessChecker` callbacks fill it with remapped
 * figures and segments through the shared `currentBrush` and `currentFigure`.
 */
using System.Collections.Generic;
using System.Drawing;
internal sealed class PathTransformer : NodeVisitor2, IAccessChecker
{
	private PathFigure currentFigure;
	private Brush4 currentBrush;
	private readonly List<DrawingShape> shapes;
	private readonly PathFigure topPath;
	private readonly PathFigure bottomPath;
	private readonly float topLength;
	private readonly float bottomLength;

	private RectangleF bounds = RectangleF.Empty;
	/// <summary>
	/// Both guide lengths are measured once, since `MapPoint` needs them for every point.
	/// </summary>
	private PathTransformer(RectangleF area, PathFigure top, PathFigure bottom)
	{
		bounds = area;
		topPath = top;
		bottomPath = bottom;
		shapes = new List<DrawingShape>();
		topLength = WidthMeasurer.MeasureWidth(topPath);
		bottomLength = WidthMeasurer.MeasureWidth(bottomPath);
	}

	public static DrawingShape[] TransformPath(GroupShape4 group, RectangleF area, PathFigure top, PathFigure bottom)
	{
		PathTransformer transformer = new PathTransformer(area, top, bottom);
		group.Accept(transformer);
		return transformer.shapes.ToArray();
	}

	/// <summary>
	/// Only geometry is remapped; fill and stroke are copied from the source shape.
	/// </summary>
	public override void ProcessShape(DrawingShape shape)
	{
		currentBrush = new Brush4();
		shape.GetPath().Accept(this);
		DrawingShape result = new DrawingShape(currentBrush);
		result.SetFill(shape.GetFill());
		result.SetStroke(shape.GetStroke());
		shapes.Add(result);
	}
	
	/// <summary>
	/// Creates the figure that later `AddCurve` and `MarkBreak` calls append to, so it has to run
	/// first for each figure.
	/// </summary>
	bool IAccessChecker.BeginPath(PathFigure figure)
	{
		currentFigure = new PathFigure();
		currentFigure.SetClosed(figure.IsClosed());
		currentBrush.GetFigures().Add(currentFigure);
		return true;
	}
	
	bool IAccessChecker.CanEdit(PathFigure figure)
	{
		return true;
	}
	
	bool IAccessChecker.AddCurve(CurveEvent curve)
	{
		CurveEvent mapped = new CurveEvent();
		for (int i = 0; i < curve.GetPoints().GetCount(); i++)
		{
			mapped.GetPoints().Add(this.MapPoint(curve.GetPoints()[i]));
		}

		currentFigure.GetSegments().Add(mapped);
		return true;
	}
	
	bool IAccessChecker.MarkBreak(QuadPointShape segment)
	{
		QuadPointShape mapped = new QuadPointShape(MapPoint(segment.GetFirstPoint()),
			MapPoint(segment.GetSecondPoint()),
			MapPoint(segment.GetThirdPoint()),
			MapPoint(segment.GetFourthPoint()));
		currentFigure.GetSegments().Add(mapped);
		return true;
	}

	/// <summary>
	/// Example: with bounds (0,0,100,50), point (25,40) gives x=0.25 and y=0.8. That takes points
	/// at a quarter of each guide's length, then passes 0.8 times their distance to
	/// `OffsetTowardPoint`. Fractions above 1 are clamped; values below 0 are not.
	/// </summary>
	private PointF MapPoint(PointF point)
	{
		float offsetX = point.X - bounds.Left;
		float offsetY = point.Y - bounds.Top;
		float x = offsetX / bounds.Width;
		float y = offsetY / bounds.Height;
		if (x > 1.0f)
		{
			x = 1.0f;
		}

		if (y > 1.0f)
		{
			y = 1.0f;
		}

		PointF top = PointAtLengthFinder.PointAtLength(topPath, x * topLength);
		PointF bottom = PointAtLengthFinder.PointAtLength(bottomPath, x * bottomLength);
		float distance = GeometryHelper2.PointDistance(top, bottom);
		return GeometryHelper2.OffsetTowardPoint(top, bottom, distance * y);
	}
}
