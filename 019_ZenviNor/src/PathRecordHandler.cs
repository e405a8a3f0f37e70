/*
 * Builds a GraphicGroup from path callbacks. Add2 creates the group with the shape group's clip,
 * and Add3 starts a fresh CompositeShape. SetTarget and SetSource append polyline or Bezier items.
 * Remove3 sets the closed flag and adds the shape to the group if it has segments. Add2 must come
 * before Remove3, or group is null.
 */
using System;

internal class PathRecordHandler : VisualNode
{
	private GraphicGroup group;

	private CompositeShape currentShape = new CompositeShape();

	public GraphicGroup GetTarget()
	{
		return group;
	}

	protected void SetTarget(GraphicGroup value)
	{
		group = value;
	}

	public override void Add2(ShapeGroup shapeGroup)
	{
		group = new GraphicGroup((FlagKind3)shapeGroup.GetClip());
	}

	public override void Add3(PathGeometry3 geometry)
	{
		currentShape = new CompositeShape();
	}

	public override void Remove3(PathGeometry3 geometry)
	{
		if (currentShape.GetSegments().Length != 0)
		{
			if (currentShape != null)
			{
				currentShape.SetClosed(geometry.IsClosed());
			}
			group.Add(currentShape);
		}
	}

	public override void SetTarget(PointSequence3 sequence)
	{
		ZenviNor.PointF[] pts = GeometryConverters.ToPointFArray(sequence.GetPoints().ToArray());
		if (pts != null && pts.Length > 1)
		{
			bool allSame = true;
			ZenviNor.PointF first = pts[0];
			for (int i = 1; i < pts.Length; i++)
			{
				if (first != pts[i])
				{
					allSame = false;
					break;
				}
			}
			// When all points of a sequence coincide, the last point moves half a unit right, so
			// the line has nonzero length.
			if (allSame)
			{
				pts[pts.Length - 1] = new ZenviNor.PointF(first.X + 0.5f, first.Y);
			}
		}
		currentShape.AddItem(new PolylineShape(pts));
	}

	public override void SetSource(BezierSegment segment)
	{
		ZenviNor.PointF[] pts = null;
		CubicCurve curve = segment.GetCurve();
		// When all four control points agree to two decimals, the curve is a single point, so it
		// is emitted as a two-point line instead of a Bezier.
		if (Math.Round(curve.GetStartPoint().GetX(), 2) == Math.Round(curve.GetStartHandle().GetX(), 2)
			&& Math.Round(curve.GetStartPoint().GetY(), 2) == Math.Round(curve.GetStartHandle().GetY(), 2)
			&& Math.Round(curve.GetStartHandle().GetX(), 2) == Math.Round(curve.GetEndHandle().GetX(), 2)
			&& Math.Round(curve.GetStartHandle().GetY(), 2) == Math.Round(curve.GetEndHandle().GetY(), 2)
			&& Math.Round(curve.GetEndHandle().GetX(), 2) == Math.Round(curve.GetEndPoint().GetX(), 2)
			&& Math.Round(curve.GetEndHandle().GetY(), 2) == Math.Round(curve.GetEndPoint().GetY(), 2))
		{
			Vector3D2[] ends = new Vector3D2[2];
			ends[0] = curve.GetStartPoint();
			ends[1] = curve.GetEndPoint();
			pts = GeometryConverters.ToPointFArray(ends);
			currentShape.AddItem(new PolylineShape(pts));
		}
		else
		{
			Vector3D2[] controlPoints = new Vector3D2[4];
			controlPoints[0] = curve.GetStartPoint();
			controlPoints[1] = curve.GetStartHandle();
			controlPoints[2] = curve.GetEndHandle();
			controlPoints[3] = curve.GetEndPoint();
			pts = GeometryConverters.ToPointFArray(controlPoints);
			currentShape.AddItem(new BezierPathShape(pts));
		}
	}
}
