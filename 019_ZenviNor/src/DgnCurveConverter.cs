/*
 * Turns DGN curve elements into sampled polylines for drawing. When only bounds are wanted, it
 * feeds their points to the bounds provider and returns null instead. CreateElementGraphic picks
 * the path by element type. B-spline curves go through ConvertBSpline, which takes poles, Bezier
 * points and knots from BSplineCurveConverter, inserts knots and samples each span with
 * EvaluateCubicBezier. Curve-line elements are trimmed and then smoothed by
 * CubicSplineInterpolator2.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;
#pragma warning disable
#pragma warning disable

internal sealed class DgnCurveConverter : DgnElementConverter {

	[System.Runtime.CompilerServices.SpecialName]
	public override System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnElementType> SupportedTypes() {
		return new System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnElementType>() { ZenviNor.FileFormats.Dgn.DgnElementType.Curve, ZenviNor.FileFormats.Dgn.DgnElementType.BSplineCurveHeader };
	}

	public override ShapeGroup CreateElementGraphic(ZenviNor.FileFormats.Dgn.DgnElements.DgnDrawableEntityBase element, DgnBoundsProvider bounds, bool boundsOnly) {
		System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnPoint> vertices;
		ShapeGroup shape = null;
		if (element is ZenviNor.FileFormats.Dgn.DgnElements.DgnBSplineCurveElement) {
			shape = ConvertBSpline((ZenviNor.FileFormats.Dgn.DgnElements.DgnBSplineCurveElement)element, bounds, boundsOnly);
		}

		if (element is ZenviNor.FileFormats.Dgn.DgnElements.DgnCurveLineElement) {
			vertices = new System.Collections.Generic.List<ZenviNor.FileFormats.Dgn.DgnPoint>(((ZenviNor.FileFormats.Dgn.DgnElements.DgnCurveLineElement)element).Vertices);
			// Drops the first two and last two vertices, so the element needs at least four or
			// RemoveRange throws; six vertices leave two points to smooth.
			vertices.RemoveRange(0, 2);
			vertices.RemoveRange(vertices.Count - 2, 2);
			if (boundsOnly) {
				System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
				foreach (ZenviNor.FileFormats.Dgn.DgnPoint vertex in vertices) {
					points.Add(new Vector3D2(vertex.X, vertex.Y, vertex.Z));
				}

				bounds.ExpandBounds(points);
				return null;
			}

			shape = ShapeGroup.FromShapes(CubicSplineInterpolator2.ToSmoothedPoints(vertices.ToArray()), false);
		}

		// Reached with a null shape when the element matches neither type or ConvertBSpline
		// returned null.
		ApplyStyle(shape, bounds, element);
		return shape;
	}

	private static ShapeGroup ConvertBSpline(ZenviNor.FileFormats.Dgn.DgnElements.DgnBSplineCurveElement element, DgnBoundsProvider bounds, bool boundsOnly) {
		System.Collections.Generic.List<double> knots = new System.Collections.Generic.List<double>();
		System.Collections.Generic.List<Vector3D2> bezierPoints = new System.Collections.Generic.List<Vector3D2>();
		System.Collections.Generic.List<Vector3D2> poles = new System.Collections.Generic.List<Vector3D2>();
		BSplineCurveConverter converter = new BSplineCurveConverter(element, bounds.Context);
		// A failed computation returns null in both modes, so no bounds are expanded for that
		// element.
		if (converter.TryComputeCurve()) {
			poles.AddRange(converter.GetPoles());
			bezierPoints.AddRange(converter.GetBezierPoints());
			knots.AddRange(converter.GetKnotVector());
		} else {
			return null;
		}

		if (boundsOnly) {
			bounds.ExpandBounds(poles);
			bounds.ExpandBounds(bezierPoints);
			return null;
		}

		// requiredKnots is two per span between poles, and existingKnots is computed once before
		// the loop. Example: 4 poles need 6; with 10 knots and 6 Bezier points, existingKnots is
		// 10 - 2*3 = 4, so two knots are inserted. They go at indexes 4 and then 6 while
		// knots.Count minus bezierPoints.Count stays 4, because the index is recomputed from the
		// current list sizes on each pass.
		int requiredKnots = (poles.Count - 1) * 2;
		int existingKnots = knots.Count - 2 * (knots.Count - bezierPoints.Count - 1);
		for (int n = 0; n < requiredKnots - existingKnots; n++) {
			int index = knots.Count - bezierPoints.Count - 1 + 1 + n * 2;
			SplineHelper.InsertKnot(knots[index], knots, bezierPoints);
		}

		// Eight samples per span at t = p/7 with both ends included, so each span's last point
		// repeats as the next span's first. Span i runs from poles[i] to poles[i+1], with
		// bezierPoints[2i+1] and [2i+2] as its inner controls.
		int samples = 8;
		System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>();
		for (int i = 0; i < poles.Count - 1; i++) {
			for (int p = 0; p < samples; p++) {
				Vector3D2 point = EvaluateCubicBezier((float)p / (float)(samples - 1), poles[i], bezierPoints[i * 2 + 1], bezierPoints[i * 2 + 2], poles[i + 1]);
				result.Add(point);
			}
		}

		return ShapeGroup.FromShapes(result.ToArray(), false);
	}

	/// <summary>
	/// Evaluates a cubic Bezier in Bernstein form: p = (1-t)^3, 3*m*t = 3(1-t)^2 t, 3*j*k = 3(1-t)
	/// t^2 and n = t^3 weight the four points. At t = 0.5 the weights are 0.125, 0.375, 0.375 and
	/// 0.125.
	/// </summary>
	private static Vector3D2 EvaluateCubicBezier(float t, Vector3D2 start, Vector3D2 control1, Vector3D2 control2, Vector3D2 end) {
		float j = 1 - t;
		float k = t * t;
		float m = j * j;
		float n;
		float p = m * j;
		n = k * t;
		// The start term sets X, Y and Z here before the other terms are added.
		Vector3D2 q = new Vector3D2(start.GetX() * p, start.GetY() * p, start.GetZ() * p);
		q.SetX(q.GetX() + (control1.GetX() * (3 * m * t) + control2.GetX() * (3 * j * k) + end.GetX() * n));
		q.SetY(q.GetY() + (control1.GetY() * (3 * m * t) + control2.GetY() * (3 * j * k) + end.GetY() * n));
		q.SetZ(q.GetZ() + (control1.GetZ() * (3 * m * t) + control2.GetZ() * (3 * j * k) + end.GetZ() * n));
		return q;
	}
}
