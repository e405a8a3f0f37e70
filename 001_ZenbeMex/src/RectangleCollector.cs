/*
 * Collects padded bounding rectangles from low shapes and later matches them against a text area.
 * Attach clears earlier results and visits each qualifying shape, and during the visit the path
 * callbacks gather points for each figure. They store one rectangle per path shape, or one for the
 * whole figure when no path shape yielded bounds, and map each rectangle to the shapes that
 * produced it. FindMatch then picks at most one upper and one lower candidate.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
internal sealed class RectangleCollector : INodeVisitor2, IRectNullable, IAcceptanceRule
{
	private readonly ISet<RectangleF> rectangles;

	/// <summary>
	/// Keyed by rectangle value, so identical bounds from different shapes share one set that holds
	/// all of them.
	/// </summary>
	private readonly ConcurrentDictionary<RectangleF, ISet<ShapeItem>> rectangleShapes;

	private readonly List<PointF> points;

	/// <summary>
	/// Set in BeginPage from dbyc()?.ceea(), defaulting to 0, and added around every computed
	/// rectangle.
	/// </summary>
	private float padding;

	/// <summary>
	/// Set once a path shape in the current figure yields non-empty bounds, which stops CanDecline
	/// from adding a figure-wide rectangle.
	/// </summary>
	private bool hasPathShape;

	private ShapeItem currentShape;

	public RectangleCollector()
	{
		rectangles = new HashSet<RectangleF>();
		points = new List<PointF>();
		rectangleShapes = new ConcurrentDictionary<RectangleF, ISet<ShapeItem>>();
	}

	public void Attach(IReadOnlyCollection<ShapeItem> shapes)
	{
		if (shapes == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077001131));
		}
		ClearState();
		foreach (ShapeItem shape in shapes)
		{
			FillSource2 fill = shape.bnqz().dbyd();
			// A shape qualifies when its fill exists with efxx() false or its dbyc() source exists
			// with ceee().efxx() false, and it is then visited only if shorter than 5 units.
			if (fill != null && !fill.efxx() || shape.bnqz().dbyc() != null && !shape.bnqz().dbyc().ceee().efxx())
			{
				if (shape.bnra().Height < 5f)
				{
					currentShape = shape;
					shape.aaec((INodeVisitor2)this);
				}
			}
		}
	}

	public Hit? FindMatch(RectangleF bounds, float? limit = default)
	{
		ISet<ShapeItem> lowerShapes, upperShapes, shapes;
		bool isUpper;
		RectangleF? lower;
		lower = default(RectangleF?);
		RectangleF? upper;
		upper = default(RectangleF?);
		lowerShapes = null;
		upperShapes = null;
		// This area has the same size as bounds, moved down by half its height. For Y 100 and
		// height 20 it spans 110 to 130, so a candidate with top 118 is upper (2 / 20 = 0.1) and
		// one with top 128 is lower (8 / 20 = 0.4).
		RectangleF lowerHalf = new RectangleF(new PointF(bounds.X, bounds.Y + bounds.Height / 2f), bounds.Size);
		foreach (RectangleF candidate in rectangles)
		{
			// Candidates must lie vertically inside the shifted area and pass IsThinOverlap. The
			// first upper and first lower in set enumeration order are kept.
			if (!(candidate.Top < lowerHalf.Top) && !(candidate.Bottom > lowerHalf.Bottom) && IsThinOverlap(candidate, lowerHalf))
			{
				shapes = rectangleShapes[candidate];
				// With no limit, a candidate is upper when its top lies within 0.3 of the bounds
				// height from the bottom of bounds.
				isUpper = limit.HasValue ? candidate.Top < limit.Value : System.Math.Abs(candidate.Top - bounds.Bottom) / bounds.Height < 0.3f;
				if (isUpper && !upper.HasValue)
				{
					upper = new RectangleF?(candidate);
					upperShapes = shapes;
				}
				else if (!isUpper && !lower.HasValue)
				{
					lower = new RectangleF?(candidate);
					lowerShapes = shapes;
				}
				if (lower.HasValue && upper.HasValue)
				{
					break;
				}
			}
		}
		if (upper.HasValue || lower.HasValue)
		{
			return new Hit?(new Hit(lower, upper, lowerShapes, upperShapes));
		}
		return default(Hit?);
	}

	public void ClearState()
	{
		rectangles.Clear();
		rectangleShapes.Clear();
		points.Clear();
	}

	public override void BeginPage(DrawingShape shape)
	{
		padding = shape.dbyc()?.ceea() ?? 0f;
		base.BeginPage(shape);
		shape.dbye().aegy((IAcceptanceRule)this);
		currentShape = null;
	}

	public bool CanAccept(PathFigure figure)
	{
		// Each figure starts with no points and no path rectangle.
		points.Clear();
		hasPathShape = false;
		return true;
	}

	public bool CanDecline(PathFigure figure)
	{
		// At the end of a figure with no path rectangle, its collected points are bounded as a
		// whole, but only when figure.copl() holds.
		if (!hasPathShape && figure.copl() && points.Count > 0)
		{
			RectangleF bounds = GeometryHelpers.GetBoundsWithPadding(points.ToArray(), padding);
			if (!bounds.IsEmpty)
			{
				rectangles.Add(bounds);
				rectangleShapes.AddOrUpdate(bounds, new System.Func<RectangleF, ISet<ShapeItem>>(this.CreateShapeSet), new System.Func<RectangleF, ISet<ShapeItem>, ISet<ShapeItem>>(this.AddCurrentShape));
			}
		}
		return true;
	}

	public bool CanHandle(PathShape3 shape)
	{
		PointF[] shapePoints = shape.dwdj().dmct();
		points.AddRange(shapePoints);
		RectangleF bounds = GeometryHelpers.GetBoundsWithPadding(shapePoints, padding);
		if (!bounds.IsEmpty)
		{
			hasPathShape = true;
			rectangles.Add(bounds);
			rectangleShapes.AddOrUpdate(bounds, new System.Func<RectangleF, ISet<ShapeItem>>(this.CreateShapeSet), new System.Func<RectangleF, ISet<ShapeItem>, ISet<ShapeItem>>(this.AddCurrentShape));
		}
		return true;
	}

	public bool CanProcess(BezierSegment2 segment)
	{
		return true;
	}

	private static bool IsThinOverlap(RectangleF candidate, RectangleF area)
	{
		RectangleF intersection = RectangleF.Intersect(candidate, area);
		// The overlap must cover more than 80% of the area's width, keep the candidate's full
		// height to within 0.001, and stay under 20% of the area's height, which means below 4 for
		// an area 20 high.
		return intersection.Width > 0.8f * area.Width && FloatComparer.ztq(intersection.Height, candidate.Height, 0.0010000000474974513) && intersection.Height < area.Height * 0.2f;
	}

	private ISet<ShapeItem> CreateShapeSet(RectangleF bounds)
	{
		return new HashSet<ShapeItem> { currentShape };
	}

	private ISet<ShapeItem> AddCurrentShape(RectangleF bounds, ISet<ShapeItem> shapes)
	{
		shapes.Add(currentShape);
		return shapes;
	}
}
