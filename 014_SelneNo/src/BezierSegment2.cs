/*
 * Holds a cubic Bezier segment as a start point, an end point and two control points, and draws it
 * with the inherited pen. It draws either as a path through PathRenderer or directly with GDI+
 * DrawBezier. Equality and hashing both combine the base state with all four points.
 */
using SelneNo;
using SelneNo.Extensions;
internal sealed class BezierSegment2 : PenRenderer, IGraphicsPainter
{
	private PointF startPoint;

	private PointF endPoint;

	private PointF control1;

	private PointF control2;

	public PointF GetStartPoint()
	{
		return startPoint;
	}

	public void SetStartPoint(PointF value)
	{
		startPoint = value;
	}

	public PointF GetEndPoint()
	{
		return endPoint;
	}

	public void SetEndPoint(PointF value)
	{
		endPoint = value;
	}

	public PointF GetControl1()
	{
		return control1;
	}

	public void SetControl1(PointF value)
	{
		control1 = value;
	}

	public PointF GetControl2()
	{
		return control2;
	}

	public void SetControl2(PointF value)
	{
		control2 = value;
	}

	/// <summary>
	/// Only the start and end points are measured, converted with the current page unit. Control
	/// points are left out, so a curve that bulges past its ends can reach outside the returned
	/// rectangle.
	/// </summary>
	public override Rectangle MeasureBounds(System.Drawing.Graphics graphics)
	{
		GraphicsUnit unit = PageUnit;
		PointF[] points = new PointF[2];
		points[0] = startPoint;
		points[1] = endPoint;
		return RenderSurfaceBase.ToDevicePointsBounds(graphics, unit, points);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		BezierSegment2 other = obj as BezierSegment2;
		if (other == null)
		{
			return false;
		}
		return EqualsCore(other);
	}

	public override int GetHashCode()
	{
		// Each step multiplies by 397 before mixing in the next point, so the order of the points
		// affects the hash.
		int hash = base.GetHashCode() * 397;
		hash = (hash ^ startPoint.GetHashCode()) * 397;
		hash = (hash ^ endPoint.GetHashCode()) * 397;
		hash = (hash ^ control1.GetHashCode()) * 397;
		return hash ^ control2.GetHashCode();
	}

	public void __n8030d65253cafe937d3586e6(Graphics graphics)
	{
		// The points go in Bezier order: start, first control, second control, end; the GDI+
		// overload below uses the same order.
		PathRenderer.DrawPath(ClosedShape.FromBezierPoints(new System.Drawing.PointF[]
		{
			GeometryConverter2.ToDrawing(startPoint),
			GeometryConverter2.ToDrawing(control1),
			GeometryConverter2.ToDrawing(control2),
			GeometryConverter2.ToDrawing(endPoint)
		}), GetPen(), graphics.cwdd());
	}

	protected override void __n9cb79ce605120d2debbdab70(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
	{
		graphics.DrawBezier(pen, PointExtensions.ToGdiPoint(startPoint), PointExtensions.ToGdiPoint(control1), PointExtensions.ToGdiPoint(control2), PointExtensions.ToGdiPoint(endPoint));
	}

	private bool EqualsCore(BezierSegment2 other)
	{
		// The base comparison runs first, so segments with the same points but different pen state
		// are not equal.
		if (!base.Equals(other))
		{
			return false;
		}
		if (!startPoint.Equals(other.startPoint))
		{
			return false;
		}
		if (endPoint.Equals(other.endPoint) && control1.Equals(other.control1))
		{
			return control2.Equals(other.control2);
		}
		return false;
	}
}
