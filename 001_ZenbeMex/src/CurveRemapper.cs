/*
 * Warps every shape of a ShapeGroup into the band between two paths, acting both as a visitor over
 * the group and as the rule its path traversal calls back. VisitShape starts a fresh PathData per
 * shape. CanAccept opens a new figure for each source figure, and CanHandle and CanProcess append
 * mapped segments to it, so each relies on a CanAccept for the same figure first. Every point goes
 * through MapPoint, and both styles are copied onto each rebuilt shape.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System.Drawing;
using System.Collections.Generic;

internal sealed class CurveRemapper : INodeVisitor2, IAcceptanceRule
{
	private PathFigure currentFigure;

	private PathData pathData;

	private readonly List<DrawingShape> shapes;

	private RectangleF bounds = RectangleF.Empty;

	private readonly PathFigure topPath;

	private readonly PathFigure bottomPath;

	private readonly float topLength;

	private readonly float bottomLength;

	private CurveRemapper(RectangleF bounds, PathFigure topPath, PathFigure bottomPath)
	{
		this.bounds = bounds;
		this.topPath = topPath;
		this.bottomPath = bottomPath;
		shapes = new List<DrawingShape>();
		// Both path lengths are measured once here, so MapPoint can turn a horizontal fraction
		// into a distance along each path.
		topLength = WidthMeasurer.MeasureWidth(this.topPath);
		bottomLength = WidthMeasurer.MeasureWidth(this.bottomPath);
	}

	public static DrawingShape[] RemapCurves(ShapeGroup group, RectangleF bounds, PathFigure topPath, PathFigure bottomPath)
	{
		CurveRemapper remapper = new CurveRemapper(bounds, topPath, bottomPath);
		group.Accept(remapper);
		return remapper.shapes.ToArray();
	}

	public override void VisitShape(DrawingShape shape)
	{
		pathData = new PathData();
		shape.GetPath().Traverse(this);
		DrawingShape item = new DrawingShape(pathData);
		item.SetPrimaryStyle(shape.GetPrimaryStyle());
		item.SetSecondaryStyle(shape.GetSecondaryStyle());
		shapes.Add(item);
	}

	bool IAcceptanceRule.CanAccept(PathFigure figure)
	{
		currentFigure = new PathFigure();
		currentFigure.SetStartPoint(MapPoint(figure.GetStartPoint()));
		pathData.GetFigures().Add(currentFigure);
		return true;
	}

	bool IAcceptanceRule.CanDecline(PathFigure figure)
	{
		return true;
	}

	bool IAcceptanceRule.CanHandle(PathShape3 shape)
	{
		PathShape3 mapped = new PathShape3();
		for (int i = 0; i < shape.GetPoints().GetCount(); i++)
		{
			mapped.GetPoints().Add(MapPoint(shape.GetPoints()[i]));
		}
		currentFigure.GetSegments().Add(mapped);
		return true;
	}

	bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
	{
		// Only the four defining points are mapped, each one separately.
		BezierSegment2 value = new BezierSegment2(MapPoint(segment.GetStartPoint()), MapPoint(segment.GetControlPoint1()), MapPoint(segment.GetControlPoint2()), MapPoint(segment.GetEndPoint()));
		currentFigure.GetSegments().Add(value);
		return true;
	}

	private PointF MapPoint(PointF point)
	{
		// Example: bounds (0,0,100,50) and point (25,10) give ratioX 0.25 and ratioY 0.2, so the
		// result lies 20% of the way from the point 25% along the top path to the point 25% along
		// the bottom path.
		float offsetX = point.X - bounds.Left;
		float offsetY = point.Y - bounds.Top;
		float ratioX = offsetX / bounds.Width;
		float ratioY = offsetY / bounds.Height;
		// Only the upper end is clamped, so a point left of or above the bounds gives a negative
		// ratio.
		if (ratioX > 1f)
		{
			ratioX = 1f;
		}
		if (ratioY > 1f)
		{
			ratioY = 1f;
		}
		PointF topPoint = PathLengthLimiter.FindPointAtLength(topPath, ratioX * topLength);
		PointF bottomPoint = PathLengthLimiter.FindPointAtLength(bottomPath, ratioX * bottomLength);
		float distance = GeometryHelper3.Distance(topPoint, bottomPoint);
		return GeometryHelper3.MoveTowards(topPoint, bottomPoint, distance * ratioY);
	}
}
