/*
 * Turns a curve-to object into cubic Bézier control points and adds them to the rasterizer path.
 * The given points are laid out after the current point. Each segment's first control point is
 * filled in by reflecting the previous control point through the last end point. The result is
 * stored on the context, so the next curve can reflect off its last two points.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdCurveToHandler2 : OdObjectVisitor
{
	public OdCurveToHandler2()
	{
	}

	protected override void WriteContent(OdRasterizationContext context, OdObject objCurveTo)
	{
		OdCurveTo odCurveTo = objCurveTo as OdCurveTo;
		if (odCurveTo == null)
		{
			return;
		}
		PointF[] points = odCurveTo.Points;
		PointF origin = new PointF(context.GetRasterizer().GetPath().GetCurrentPoint().X, context.GetRasterizer().GetPath().GetCurrentPoint().Y);
		if (!odCurveTo.AbsoluteCoordinates)
		{
			points = NormalizeRelCoordinates(origin, points, context.GetPoints());
		}
		else
		{
			points = NormalizeAbsCoordinates(origin, points, context.GetPoints());
		}
		if (points.Length > 1)
		{
			context.SetPoints(points);
			context.GetRasterizer().AddPoints(points);
			context.GetRasterizer().GetPath().SetCurrentPoint(points[points.Length - 1]);
		}
	}

	private PointF[] NormalizeRelCoordinates(PointF origin, PointF[] points, PointF[] controls)
	{
		// The array has n*3/2+1 slots. For example, 4 given points give 7 slots laid out as
		// origin, c1, p0, p1, reflected c1, p2, p3, which makes two cubic segments.
		PointF[] result = new PointF[points.Length * 3 / 2 + 1];
		result[0] = origin;
		if (points.Length == 0)
		{
			return result;
		}
		if (controls != null && controls.Length > 1)
		{
			result[1] = GetStartControlPoint(controls, controls.Length);
		}
		else
		{
			result[1] = PointF.Empty;
		}
		// Relative points are offset from the start of the current segment, and that start moves
		// to each segment's end point once it is written.
		PointF previous = origin;
		int index = 2;
		for (int i = 0; i < points.Length; i++)
		{
			PointF point = points[i];
			result[index] = new PointF(point.X + previous.X, point.Y + previous.Y);
			if (i > 0 && index % 3 == 0 && index < result.Length - 1)
			{
				previous = result[index];
				index++;
				result[index] = GetStartControlPoint(result, index);
			}
			index++;
		}
		return result;
	}

	private PointF[] NormalizeAbsCoordinates(PointF origin, PointF[] points, PointF[] controls)
	{
		PointF[] result = new PointF[points.Length * 3 / 2 + 1];
		result[0] = origin;
		if (points.Length == 0)
		{
			return result;
		}
		if (controls != null && controls.Length > 1)
		{
			result[1] = GetStartControlPoint(controls, controls.Length);
		}
		else
		{
			result[1] = PointF.Empty;
		}
		int index = 2;
		for (int i = 0; i < points.Length; i++)
		{
			result[index] = points[i];
			if (i > 0 && index % 3 == 0 && index < result.Length - 1)
			{
				index++;
				result[index] = GetStartControlPoint(result, index);
			}
			index++;
		}
		return result;
	}

	/// <summary>
	/// Returns controls[p-1] + (controls[p-1] - controls[p-2]). For example, (1,1) followed by
	/// (2,3) gives (3,5).
	/// </summary>
	private static PointF GetStartControlPoint(IList<PointF> controls, int p)
	{
		int index = p - 2;
		float dx = (controls[++index].X - controls[index - 1].X);
		float dy = (controls[index].Y - controls[index - 1].Y);
		return new PointF(controls[index].X + dx, controls[index].Y + dy);
	}
}
