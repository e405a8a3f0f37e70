/// <summary>
/// Turns shape elements into drawable shape objects and attaches stroke, fill, opacity, gradients
/// and end markers to them. BuildShape follows a reference element if there is one, then
/// ReadGeometry stores an eC0 on the target through s3, and CreateShape reads it back through y3,
/// so the read must come first. CreateShape picks a figure builder by element name and then styles
/// it: stroke, then fill, then opacity. Gradient fills are rebuilt by AdjustGradient from a
/// direction vector, the shape bounds and projected stop offsets. The public entry points d, c and
/// t differ only in which element they build and what they return.
/// </summary>
internal static class NC0
{
	/// <summary>
	/// Builds the shape for the element and hands it to context.V; AddMarkers runs only after that,
	/// so marker shapes follow their owner. A null result from BuildShape skips both steps.
	/// </summary>
	internal static void d(uC0 context, WCi element)
	{
		s0 shape = BuildShape(context, element);
		if (shape != null)
		{
			context.V(shape);
			AddMarkers(shape, element, context);
		}
	}

	/// <summary>
	/// Returns null unless the element has exactly one child, the child's name is one of the six
	/// listed, and HasOpaqueDefaultFill holds. The built shape gets the transform TC0.c derives
	/// from the outer element, and shape.g() is returned.
	/// </summary>
	internal static Ly c(uC0 context, WCi element)
	{
		System.Collections.Generic.List<WCi> children = element.D();
		if (children.Count != 1)
		{
			return null;
		}
		WCi child = children[0];
		string name = child.ZCriFu();
		if (name != YFP.O(-745954898) && name != YFP.O(-746003473) && name != YFP.O(-745882872) && name != YFP.O(-745917352) && name != YFP.O(-746090963) && name != YFP.O(-746561318))
		{
			return null;
		}
		if (!HasOpaqueDefaultFill(child))
		{
			return null;
		}
		s0 shape = BuildShape(context, child);
		if (shape == null)
		{
			return null;
		}
		ae transform = TC0.c(context, element, shape.e0iFd());
		if (transform != null)
		{
			shape.g().b(transform);
		}
		return shape.g();
	}

	/// <summary>
	/// Every test must pass for true: the fill attribute is present and not flagged VU9.t or VU9.c,
	/// its colour is non-null and equals ue.aK, and the opacity is unset (NaN) or at least 1. For
	/// example, an opacity of 0.8 returns false.
	/// </summary>
	private static bool HasOpaqueDefaultFill(WCi element)
	{
		if (element.t3()[YFP.O(-745955640)] == null)
		{
			return false;
		}
		TUw fillValue = element.t3()[YFP.O(-745955640)].B();
		if (fillValue.m(VU9.t) || fillValue.m(VU9.c))
		{
			return false;
		}
		ue fillColor = TC0.N(element, YFP.O(-745955640));
		if (!(fillColor != null) || !fillColor.Equals(ue.aK))
		{
			return false;
		}
		float opacity = TC0.e(element, YFP.O(-745953375));
		if (!float.IsNaN(opacity) && !(opacity >= 1f))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Builds only the last entry of element.h() and applies the outer element's transform to it.
	/// An empty list returns null.
	/// </summary>
	internal static Ly t(uC0 context, WCi element)
	{
		if (element.h().Count == 0)
		{
			return null;
		}
		WCi last = element.h()[element.h().Count - 1];
		s0 shape = BuildShape(context, last);
		if (shape == null)
		{
			return null;
		}
		ae transform = TC0.c(context, element, shape.e0iFd());
		if (transform != null)
		{
			shape.g().b(transform);
		}
		return shape.g();
	}

	/// <summary>
	/// For the reference-element name, the target becomes the element that context.p finds for the
	/// reference attribute. A reference that MN.t rejects, or one that finds nothing, returns null
	/// before any geometry is read.
	/// </summary>
	private static s0 BuildShape(uC0 context, WCi element)
	{
		WCi target = element;
		if (element.ZCriFu() == YFP.O(-745954330))
		{
			string reference = element.ZCriFB(YFP.O(-745916337));
			if (!MN.t(reference))
			{
				return null;
			}
			WCi referenced = context.p(reference);
			if (referenced == null)
			{
				return null;
			}
			target = referenced;
		}
		ReadGeometry(context, target);
		return CreateShape(target, context);
	}

	/// <summary>
	/// Each j and p call passes the value left by the previous read as its fallback argument, so
	/// all three attributes feed the same slot in turn. A and r start from a default of 0.
	/// </summary>
	private static void ReadGeometry(uC0 context, WCi element)
	{
		eC0 geometry = new eC0();
		geometry.a(TC0.B(element, YFP.O(-746561375), geometry.f()));
		geometry.H(TC0.B(element, YFP.O(-745837210), geometry.Q()));
		geometry.L(TC0.m(context, element, YFP.O(-745846600), geometry.X()));
		geometry.i(TC0.m(context, element, YFP.O(-745954481), geometry.F()));
		geometry.j(TC0.m(context, element, YFP.O(-745846577), geometry.M()));
		geometry.j(TC0.m(context, element, YFP.O(-745954555), geometry.M()));
		geometry.j(TC0.m(context, element, YFP.O(-745954467), geometry.M()));
		geometry.p(TC0.m(context, element, YFP.O(-745835818), geometry.T()));
		geometry.p(TC0.m(context, element, YFP.O(-745954546), geometry.T()));
		geometry.p(TC0.m(context, element, YFP.O(-745954490), geometry.T()));
		geometry.A(TC0.m(context, element, YFP.O(-746557670), 0f));
		geometry.r(TC0.m(context, element, YFP.O(-746557693), 0f));
		// When both attributes are present and either value fails YJ.f, both are set back to 0.
		if (element.C(YFP.O(-746557670)) && element.C(YFP.O(-746557693)) && (YJ.f(geometry.V()) || YJ.f(geometry.U())))
		{
			geometry.r(0f);
			geometry.A(0f);
		}
		// If this attribute is set, it overrides both values: A takes its reading and r copies
		// V().
		if (MN.t(element.ZCriFB(YFP.O(-745837306))))
		{
			geometry.A(TC0.m(context, element, YFP.O(-745837306), geometry.V()));
			geometry.r(geometry.V());
		}
		geometry.z(TC0.c(context, element, geometry.w()));
		geometry.y((float)TC0.n(context, element, YFP.O(-745882745), 0.0));
		geometry.s((float)TC0.n(context, element, YFP.O(-745882753), 0.0));
		string clipReference = element.t3().e(YFP.O(-745954863));
		if (MN.t(clipReference))
		{
			geometry.x(context.U(clipReference));
		}
		string startMarker = element.t3().e(YFP.O(-746480467));
		if (MN.t(startMarker))
		{
			geometry.R(context.j(startMarker));
		}
		string endMarker = element.t3().e(YFP.O(-746480445));
		if (MN.t(endMarker))
		{
			geometry.P(context.j(endMarker));
		}
		element.s3(geometry);
	}

	/// <summary>
	/// When geometry.l() is present and its Y() is 0, a bare s0 is returned with no figure, style
	/// or l() set.
	/// </summary>
	private static s0 CreateShape(WCi element, uC0 context)
	{
		eC0 geometry = element.y3();
		if (geometry.l() != null && geometry.l().Y() == 0)
		{
			return new s0();
		}
		s0 shape = new s0();
		if (geometry.w() != null)
		{
			shape.e0iFv(geometry.w());
		}
		string name = element.ZCriFu();
		// Two-point figure from (M, T) to (X, F).
		if (name == YFP.O(-746009153))
		{
			shape.g().g().Add(Qy.B(new System.Drawing.PointF(geometry.M(), geometry.T()), new System.Drawing.PointF(geometry.X(), geometry.F())));
		}
		else if (name == YFP.O(-745917352))
		{
			// Path data is parsed only when MN.t accepts Q(); otherwise the shape keeps no figure
			// but is still styled.
			if (MN.t(geometry.Q()))
			{
				bC0 pathReader = new bC0(shape.g());
				pathReader.m(geometry.Q(), context);
			}
		}
		else if (name == YFP.O(-745954898))
		{
			// A size that fails YJ.f in either direction yields null, so nothing is drawn. The
			// rectangle is (M, T, K, I) with radii V and U.
			if (YJ.f(geometry.I()) || YJ.f(geometry.K()))
			{
				return null;
			}
			shape.g().g().Add(CreateRoundedRectangle(new System.Drawing.RectangleF(geometry.M(), geometry.T(), geometry.K(), geometry.I()), geometry.V(), geometry.U()));
		}
		else if (name == YFP.O(-746003473) || name == YFP.O(-745882872))
		{
			Qy ellipse = new Qy();
			// The rectangle is centred on (M, T) with extents 2V by 2U. For example, centre (50,
			// 40) with V = 10 and U = 5 gives (40, 35, 20, 10).
			ellipse.T(new Vy(new System.Drawing.RectangleF(geometry.M() - geometry.V(), geometry.T() - geometry.U(), geometry.V() * 2f, geometry.U() * 2f)));
			shape.g().g().Add(ellipse);
		}
		else if (name == YFP.O(-746561318) || name == YFP.O(-746090963))
		{
			bool isClosed = element.ZCriFu() == YFP.O(-746090963);
			System.Drawing.PointF[] points = ParsePoints(geometry.f());
			// A closed list needs 3 points and an open one needs 2. Fewer points returns null.
			int minCount = (isClosed ? 3 : 2);
			if (points.Length < minCount)
			{
				return null;
			}
			Qy figure = Qy.t(points, false, isClosed);
			shape.g().g().Add(figure);
		}
		else
		{
			// An unmatched name only logs a warning. Execution falls through, so a styled shape
			// with no figure is still returned.
			context.I(ZenbeMex.WarningType.UnexpectedContent, string.Format(YFP.O(-746139287), element.ZCriFu()));
		}
		ApplyStyle(shape, element, context);
		shape.N0iFv(geometry.l());
		return shape;
	}

	/// <summary>
	/// Only the two-point, point-list and path-data names get markers. Each figure with segments
	/// yields its own start and end marker, built from its first two and last two points. The
	/// stroke width passed is the pen's s(), or 1 when there is no pen.
	/// </summary>
	private static void AddMarkers(s0 shape, WCi element, uC0 context)
	{
		eC0 geometry = element.y3();
		if (geometry.k() == null && geometry.S() == null)
		{
			return;
		}
		string name = element.ZCriFu();
		if (name != YFP.O(-746009153) && name != YFP.O(-746561318) && name != YFP.O(-746090963) && name != YFP.O(-745917352))
		{
			return;
		}
		float strokeWidth = ((shape.m() != null) ? shape.m().s() : 1f);
		for (int i = 0; i < shape.g().g().Count; i++)
		{
			Qy figure = shape.g().g()[i];
			if (figure == null || figure.p() == 0)
			{
				continue;
			}
			System.Drawing.PointF[] points = GetPathPoints(figure);
			System.Drawing.PointF[] startSegment = GetStartSegment(points);
			System.Drawing.PointF[] endSegment = GetEndSegment(points);
			if (geometry.k() != null && startSegment != null)
			{
				Y0 startMarker = geometry.k().M(startSegment[0], startSegment[1], strokeWidth);
				context.V(startMarker);
			}
			if (geometry.S() != null && endSegment != null)
			{
				Y0 endMarker = geometry.S().Y(endSegment[0], endSegment[1], strokeWidth);
				context.V(endMarker);
			}
		}
	}

	/// <summary>
	/// A point list with one or zero points gives null, so no marker direction can be formed.
	/// </summary>
	private static System.Drawing.PointF[] GetStartSegment(System.Drawing.PointF[] points)
	{
		if (points == null || points.Length <= 1)
		{
			return null;
		}
		return new System.Drawing.PointF[2] { points[0], points[1] };
	}

	private static System.Drawing.PointF[] GetEndSegment(System.Drawing.PointF[] points)
	{
		if (points == null || points.Length <= 1)
		{
			return null;
		}
		return new System.Drawing.PointF[2]
		{
			points[points.Length - 2],
			points[points.Length - 1]
		};
	}

	/// <summary>
	/// Line segments add their n() points and bezier segments add four points each. When figure.s()
	/// holds and points exist, the first point is appended again, so the end segment runs back to
	/// the start.
	/// </summary>
	private static System.Drawing.PointF[] GetPathPoints(Qy figure)
	{
		Sg points = new Sg();
		for (int i = 0; i < figure.p(); i++)
		{
			sy segment = figure.y()[i];
			if (segment is Ry line)
			{
				points.M(line.n());
			}
			if (segment is Ay bezier)
			{
				points.K(bezier.u());
				points.K(bezier.g());
				points.K(bezier.e());
				points.K(bezier.N());
			}
		}
		if (points.k() > 0 && figure.s())
		{
			points.K(points[0]);
		}
		return points.l();
	}

	/// <summary>
	/// When only one radius fails YJ.f, it takes the other's value. Each corner arc uses a 2rx by
	/// 2ry box and a 90-degree sweep starting at 180, 270, 0 and 90. For example, bounds (0, 0,
	/// 100, 50) with radii 10 put the top-right box at (80, 0, 20, 20).
	/// </summary>
	private static Qy CreateRoundedRectangle(System.Drawing.RectangleF bounds, float radiusX, float radiusY)
	{
		if (YJ.f(radiusX) && YJ.f(radiusY))
		{
			return Qy.b(bounds);
		}
		radiusX = (YJ.f(radiusX) ? radiusY : radiusX);
		radiusY = (YJ.f(radiusY) ? radiusX : radiusY);
		Vy topLeft = new Vy(new System.Drawing.RectangleF(bounds.Left, bounds.Top, radiusX * 2f, radiusY * 2f), 180.0, 90.0);
		Vy topRight = new Vy(new System.Drawing.RectangleF(bounds.Right - radiusX * 2f, bounds.Top, radiusX * 2f, radiusY * 2f), 270.0, 90.0);
		Vy bottomRight = new Vy(new System.Drawing.RectangleF(bounds.Right - radiusX * 2f, bounds.Bottom - radiusY * 2f, radiusX * 2f, radiusY * 2f), 0.0, 90.0);
		Vy bottomLeft = new Vy(new System.Drawing.RectangleF(bounds.Left, bounds.Bottom - radiusY * 2f, radiusX * 2f, radiusY * 2f), 90.0, 90.0);
		Qy figure = new Qy();
		figure.T(topLeft);
		figure.T(topRight);
		figure.T(bottomRight);
		figure.T(bottomLeft);
		figure.A(true);
		return figure;
	}

	/// <summary>
	/// Opacity is applied last, so it also scales any brush that ApplyFill set, using the same
	/// attribute that HasOpaqueDefaultFill checks.
	/// </summary>
	private static void ApplyStyle(s0 shape, WCi element, uC0 context)
	{
		ApplyStroke(shape, element);
		ApplyFill(shape, element, context);
		if (shape.O() != null)
		{
			ApplyOpacity(shape.O(), TC0.e(element, YFP.O(-745953375)));
		}
	}

	private static void ApplyFill(s0 shape, WCi element, uC0 context)
	{
		// Elements whose name takes the two-point branch in CreateShape get no fill at all.
		if (element.ZCriFu() == YFP.O(-746009153))
		{
			return;
		}
		// The winding rule is used unless the rule value equals this one string, which selects
		// Alternate.
		shape.g().N((element.t3().g(YFP.O(-745953424)) != YFP.O(-745953406)) ? YFs.Winding : YFs.Alternate);
		// With no fill attribute, the default brush ue.m is set. A VU9.t or VU9.c value leaves the
		// fill unset.
		if (element.t3()[YFP.O(-745955640)] == null)
		{
			shape.u(new Re(ue.m));
			return;
		}
		TUw fillValue = element.t3()[YFP.O(-745955640)].B();
		if (fillValue.m(VU9.t) || fillValue.m(VU9.c))
		{
			return;
		}
		string fillReference = element.t3().e(YFP.O(-745955640));
		if (!MN.t(fillReference))
		{
			ue fillColor = TC0.N(element, YFP.O(-745955640));
			// A null colour, or one for which vr() holds, falls back to ue.m.
			shape.u((fillColor != null && !fillColor.vr()) ? new Re(fillColor) : new Re(ue.m));
			return;
		}
		WCi fillElement = context.p(fillReference);
		if (fillElement == null)
		{
			return;
		}
		// Bounds are measured after the figure and stroke are in place, and both paint-server
		// branches use them.
		ua boundsCalculator = new ua();
		System.Drawing.RectangleF bounds = boundsCalculator.e(shape);
		if (fillElement.ZCriFu() == YFP.O(-745954721))
		{
			// When K holds, context.F builds the brush. Otherwise mC0.v handles the fill with the
			// bounds and the shape.
			if (K(context, fillElement))
			{
				shape.u(context.F(fillElement, bounds));
			}
			else
			{
				mC0.v(context, fillElement, bounds, shape);
			}
			return;
		}
		if (fillElement.ZCriFu() == YFP.O(-745954412) || fillElement.ZCriFu() == YFP.O(-745954520))
		{
			Be brush = context.F(fillElement, bounds);
			shape.u((brush is Qe gradientBrush) ? AdjustGradient(shape, context, gradientBrush, fillElement) : brush);
		}
	}

	/// <summary>
	/// Holds when the tree, after following references, contains no basic shape. Containers need
	/// every child to pass, so an empty container gives true, and names outside both lists also
	/// give true. A reference that cannot be resolved gives false.
	/// </summary>
	internal static bool K(uC0 context, WCi element)
	{
		if (element.ZCriFu() == YFP.O(-745954330))
		{
			string reference = element.ZCriFB(YFP.O(-745916337));
			if (!MN.t(reference))
			{
				return false;
			}
			WCi referenced = context.p(reference);
			if (referenced == null)
			{
				return false;
			}
			return K(context, referenced);
		}
		if (IsContainer(element))
		{
			foreach (WCi child in element.h())
			{
				if (!K(context, child))
				{
					return false;
				}
			}
			return true;
		}
		if (IsBasicShape(element))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The last name is also the paint element that ApplyFill checks with K.
	/// </summary>
	private static bool IsContainer(WCi element)
	{
		string name = element.ZCriFu();
		if (!(name == YFP.O(-746355991)) && !(name == YFP.O(-745829918)) && !(name == YFP.O(-745954092)) && !(name == YFP.O(-745849484)) && !(name == YFP.O(-745954721)))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// These are the seven names CreateShape branches on.
	/// </summary>
	private static bool IsBasicShape(WCi element)
	{
		string name = element.ZCriFu();
		if (!(name == YFP.O(-746009153)) && !(name == YFP.O(-745917352)) && !(name == YFP.O(-745954898)) && !(name == YFP.O(-745882872)) && !(name == YFP.O(-746090963)) && !(name == YFP.O(-746003473)) && !(name == YFP.O(-746561318)))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Works on a clone of the brush. The gradient's own coordinates are rewritten by
	/// ApplyGradientTransform. Stops and the rectangle are set from bounds that span both the shape
	/// and the vector. The matrix is cleared, then set only when f() is false. When gradient.y()
	/// holds, V's matrix is appended to map the reference bounds onto the shape.
	/// </summary>
	private static Qe AdjustGradient(s0 shape, uC0 context, Qe brush, WCi gradientElement)
	{
		Qe result = (Qe)brush.BeiFc();
		GCi gradient = gradientElement.F3();
		ApplyGradientTransform(gradient);
		System.Drawing.RectangleF shapeBounds = GetBounds(shape);
		float size = System.Math.Max(shapeBounds.Width, shapeBounds.Height);
		// Without gradient.p(), the reference bounds are a square at the shape's origin. For
		// example, a 100 by 40 shape at (10, 20) gives (10, 20, 100, 100). With p(), they are the
		// page size from context.S().
		System.Drawing.RectangleF referenceBounds = (gradient.p() ? new System.Drawing.RectangleF(0f, 0f, (float)context.S().e3(), (float)context.S().N3()) : new System.Drawing.RectangleF(shapeBounds.X, shapeBounds.Y, size, size));
		tC0 vector = CreateGradientVector(referenceBounds, gradient);
		System.Drawing.RectangleF gradientBounds = GetGradientBounds(shapeBounds, context, vector, gradient.p());
		result.n(ConvertGradientStops(result.t(), gradientBounds, vector));
		result.t(GetGradientRectangle(gradientBounds, vector.I()));
		ae matrix = CreateGradientMatrix(gradientBounds, vector.I(), vector.r(), gradient);
		result.t(null);
		if (!matrix.f())
		{
			result.t(matrix);
		}
		if (gradient.y())
		{
			ae scale = V(referenceBounds, shapeBounds);
			result.c().T(scale, IFs.Append);
		}
		return result;
	}

	/// <summary>
	/// Passes the negated origin of d, then the width and height ratios of v to d, then v's origin,
	/// all appended. For example, d = (0, 0, 200, 100) and v = (10, 20, 50, 50) give ratios 0.25
	/// and 0.5.
	/// </summary>
	public static ae V(System.Drawing.RectangleF d, System.Drawing.RectangleF v)
	{
		ae matrix = new ae();
		matrix.g(0f - d.X, 0f - d.Y, IFs.Append);
		matrix.e(v.Width / d.Width, v.Height / d.Height, IFs.Append);
		matrix.g(v.X, v.Y, IFs.Append);
		return matrix;
	}

	/// <summary>
	/// Measures the object returned by shape.X() after clearing the values set through e0iFv and b,
	/// which are the setters used for geometry.w() and the stroke pen.
	/// </summary>
	private static System.Drawing.RectangleF GetBounds(s0 shape)
	{
		shape = shape.X();
		shape.e0iFv(null);
		shape.b(null);
		return new ua().e(shape);
	}

	/// <summary>
	/// Unless ae.S holds for P(), both endpoints are passed through P().F and written back, and
	/// then E(null) clears P.
	/// </summary>
	private static void ApplyGradientTransform(GCi gradient)
	{
		if (!ae.S(gradient.P()))
		{
			System.Drawing.PointF start = gradient.P().F(gradient.q(), gradient.D());
			System.Drawing.PointF end = gradient.P().F(gradient.h(), gradient.C());
			gradient.J(start.X);
			gradient.G(start.Y);
			gradient.Z(end.X);
			gradient.d3(end.Y);
			gradient.E(null);
		}
	}

	/// <summary>
	/// Takes the union of the shape bounds and both vector endpoints. For example, shape (0, 0,
	/// 100, 50) and a vector from (-20, 10) to (80, 60) give (-20, 0, 120, 60). With page bounds,
	/// the left and top edges are pulled to 0 or below and the right and bottom edges to the page
	/// size or beyond.
	/// </summary>
	private static System.Drawing.RectangleF GetGradientBounds(System.Drawing.RectangleF shapeBounds, uC0 context, tC0 vector, bool usePageBounds)
	{
		float startX = vector.g();
		float endX = vector.N();
		float startY = vector.e();
		float endY = vector.Y();
		float left = System.Math.Min(shapeBounds.Left, System.Math.Min(startX, endX));
		float top = System.Math.Min(shapeBounds.Top, System.Math.Min(startY, endY));
		float right = System.Math.Max(shapeBounds.Right, System.Math.Max(startX, endX));
		float bottom = System.Math.Max(shapeBounds.Bottom, System.Math.Max(startY, endY));
		if (usePageBounds)
		{
			double pageWidth = context.S().e3();
			double pageHeight = context.S().N3();
			if (left > 0f)
			{
				left = 0f;
			}
			if (top > 0f)
			{
				top = 0f;
			}
			if (right < pageWidth)
			{
				right = (float)pageWidth;
			}
			if (bottom < pageHeight)
			{
				bottom = (float)pageHeight;
			}
		}
		return new System.Drawing.RectangleF(left, top, right - left, bottom - top);
	}

	/// <summary>
	/// Only the size of the rotated bounds is kept, placed at the origin.
	/// </summary>
	private static System.Drawing.RectangleF GetGradientRectangle(System.Drawing.RectangleF bounds, float angle)
	{
		System.Drawing.RectangleF rotated = Ny.K(bounds, angle);
		return new System.Drawing.RectangleF(0f, 0f, rotated.Width, rotated.Height);
	}

	/// <summary>
	/// The start point chosen depends on y() and fromEnd. The rotation by angle is prepended after
	/// the translation is chosen.
	/// </summary>
	private static ae CreateGradientMatrix(System.Drawing.RectangleF bounds, float angle, bool fromEnd, GCi gradient)
	{
		ae matrix = new ae();
		if (gradient.y())
		{
			if (fromEnd)
			{
				matrix.g(bounds.X + bounds.Width, bounds.Y, IFs.Prepend);
			}
			else
			{
				matrix.g(bounds.X, bounds.Y, IFs.Prepend);
			}
		}
		else if (!fromEnd)
		{
			matrix.g(bounds.X, bounds.Y, IFs.Prepend);
		}
		else
		{
			System.Drawing.PointF[] corners = Ny.X(Ny.K(bounds, angle), angle);
			matrix.g(corners[0].X, corners[0].Y, IFs.Prepend);
		}
		matrix.Y(angle, IFs.Prepend);
		return matrix;
	}

	/// <summary>
	/// Each stop is cloned, so the input stops stay unchanged. Its offset is projected along the
	/// rotated width, and negative results are clamped to 0. The colour of the first stop is copied
	/// to offset 0 if the list starts later, and the last colour is copied to offset 1 if it ends
	/// early. Only the last stop is clamped when it lies above 1.
	/// </summary>
	private static je[] ConvertGradientStops(je[] stops, System.Drawing.RectangleF bounds, tC0 vector)
	{
		if (stops.Length == 0)
		{
			return new je[0];
		}
		System.Collections.Generic.List<je> result = new System.Collections.Generic.List<je>();
		System.Drawing.RectangleF rotated = Ny.K(bounds, vector.I());
		float width = rotated.Width;
		float startOffset = GetStartOffset(vector, rotated);
		System.Collections.Generic.List<je> source = new System.Collections.Generic.List<je>(stops);
		if (vector.A())
		{
			source.Reverse();
		}
		foreach (je stop in source)
		{
			je projected = ProjectStop(CloneStop(stop), vector, width, startOffset);
			if (projected.n() < 0f)
			{
				projected.B(0f);
			}
			result.Add(projected);
		}
		if (result[0].n() > 0f)
		{
			result.Insert(0, new je(result[0].c(), 0f));
		}
		je last = result[result.Count - 1];
		if (last.n() < 1f)
		{
			result.Add(new je(last.c(), 1f));
		}
		else if (last.n() > 1f)
		{
			last.B(1f);
		}
		return result.ToArray();
	}

	private static float GetStartOffset(tC0 vector, System.Drawing.RectangleF bounds)
	{
		System.Drawing.PointF[] corners = Ny.X(bounds, vector.I());
		return GetDistanceToLine(corners[0], corners[3], new System.Drawing.PointF(vector.g(), vector.e()));
	}

	private static je CloneStop(je stop)
	{
		return new je(stop.c(), stop.n());
	}

	/// <summary>
	/// Position is startOffset plus or minus K() times the offset, divided by the width. For
	/// example, startOffset 10, K 80, width 100 and offset 0.5 give (10 + 40) / 100 = 0.5.
	/// </summary>
	private static je ProjectStop(je stop, tC0 vector, float width, float startOffset)
	{
		float distance = vector.K() * stop.n();
		float position = (vector.A() ? (startOffset - distance) : (startOffset + distance));
		stop.B(position / width);
		return stop;
	}

	/// <summary>
	/// Each coordinate is scaled into the bounds only when its own flag is set. The angle comes
	/// from Acos(|dx| / length) through YJ.B, and the sign cases then flip it and set L and i.
	/// </summary>
	private static tC0 CreateGradientVector(System.Drawing.RectangleF bounds, GCi gradient)
	{
		tC0 vector = new tC0();
		vector.V(gradient.s() ? (float)(bounds.Width * gradient.q()) + bounds.X : gradient.q());
		vector.U(gradient.A() ? (float)(bounds.Height * gradient.D()) + bounds.Y : gradient.D());
		vector.X(gradient.r() ? (float)(bounds.Width * gradient.h()) + bounds.X : gradient.h());
		vector.F(gradient.L() ? (float)(bounds.Height * gradient.C()) + bounds.Y : gradient.C());
		vector.j(vector.N() - vector.g());
		vector.p(vector.Y() - vector.e());
		vector.y(GetLength(vector.M(), vector.T()));
		vector.s((float)YJ.B(System.Math.Acos((double)System.Math.Abs(vector.M() / vector.K()))));
		if (vector.M() < 0f && vector.T() > 0f)
		{
			vector.s(vector.I() * -1f);
			vector.L(true);
			vector.i(true);
		}
		else if (vector.M() <= 0f && vector.T() <= 0f)
		{
			vector.L(true);
		}
		else if (vector.M() > 0f && vector.T() < 0f)
		{
			vector.s(vector.I() * -1f);
			vector.L(false);
			vector.i(true);
		}
		return vector;
	}

	private static float GetLength(double dx, double dy)
	{
		return (float)System.Math.Sqrt(System.Math.Pow(dx, 2.0) + System.Math.Pow(dy, 2.0));
	}

	/// <summary>
	/// Standard distance from a point to a line. For example, the line (0, 0) to (0, 10) and the
	/// point (5, 3) give |-50| / 10 = 5.
	/// </summary>
	private static float GetDistanceToLine(System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd, System.Drawing.PointF point)
	{
		float numerator = (lineStart.Y - lineEnd.Y) * point.X - (lineStart.X - lineEnd.X) * point.Y + lineStart.X * lineEnd.Y - lineStart.Y * lineEnd.X;
		float length = (float)System.Math.Sqrt(System.Math.Pow(lineStart.Y - lineEnd.Y, 2.0) + System.Math.Pow(lineStart.X - lineEnd.X, 2.0));
		return System.Math.Abs(numerator) / length;
	}

	private static void ApplyStroke(s0 shape, WCi element)
	{
		// Stroking is skipped when YJ.Y holds for the width or the stroke attribute is missing. A
		// VU9.c value uses ue.kK as the colour.
		if (YJ.Y(element.t3().b(YFP.O(-745953712))) || element.t3()[YFP.O(-745955341)] == null)
		{
			return;
		}
		TUw strokeValue = element.t3()[YFP.O(-745955341)].B();
		if (strokeValue == null || strokeValue.m(VU9.t))
		{
			return;
		}
		ue strokeColor = (strokeValue.m(VU9.c) ? ue.kK : TC0.N(element, YFP.O(-745955341)));
		if (strokeColor == null && !strokeValue.m(VU9.c))
		{
			return;
		}
		shape.b(new ze(strokeColor));
		// Width must be set before ApplyDashPattern, which divides the dash lengths by
		// shape.m().s(). AdjustDashPattern then reads the caps set here.
		ApplyStrokeWidth(shape, element);
		ApplyLineCap(shape, element);
		ApplyLineJoin(shape, element);
		ApplyDashPattern(shape, element);
		AdjustDashPattern(shape.m());
		ApplyOpacity(shape.m().x(), TC0.e(element, YFP.O(-745953307)));
	}

	private static void ApplyLineJoin(s0 shape, WCi element)
	{
		string lineJoin = element.t3().g(YFP.O(-745953757));
		if (string.IsNullOrEmpty(lineJoin))
		{
			return;
		}
		if (lineJoin == YFP.O(-745953767))
		{
			shape.m().l(KFs.Miter);
		}
		else if (lineJoin == YFP.O(-745953994))
		{
			shape.m().l(KFs.Round);
		}
		else if (lineJoin == YFP.O(-745954001))
		{
			shape.m().l(KFs.Bevel);
		}
	}

	private static void ApplyLineCap(s0 shape, WCi element)
	{
		string lineCap = element.t3().g(YFP.O(-745953725));
		if (string.IsNullOrEmpty(lineCap))
		{
			return;
		}
		// Only H becomes Square in this case; w and S stay Flat.
		if (lineCap == YFP.O(-745953736))
		{
			shape.m().H(TFs.Flat);
			shape.m().w(TFs.Flat);
			shape.m().S(eFs.Flat);
		}
		else if (lineCap == YFP.O(-745953994))
		{
			shape.m().H(TFs.Round);
			shape.m().w(TFs.Round);
			shape.m().S(eFs.Round);
		}
		else if (lineCap == YFP.O(-745953990))
		{
			shape.m().H(TFs.Square);
			shape.m().w(TFs.Flat);
			shape.m().S(eFs.Flat);
		}
	}

	private static void ApplyStrokeWidth(s0 shape, WCi element)
	{
		double width = element.t3().b(YFP.O(-745953712));
		// A width that YJ.Y or YJ.M flags becomes one pixel converted to points.
		if (YJ.Y(width) || YJ.M(width))
		{
			width = ZenbeMex.ConvertUtil.PixelToPoint(1.0);
		}
		shape.m().L((float)width);
	}

	private static void ApplyDashPattern(s0 shape, WCi element)
	{
		pU9 dashValue = element.t3()[YFP.O(-745953334)];
		if (dashValue != null && !dashValue.B().m(VU9.t) && !dashValue.B().m(VU9.O))
		{
			float[] pattern = new float[dashValue.B().t()];
			for (int i = 0; i < dashValue.B().t(); i++)
			{
				pattern[i] = (float)SC3.B(dashValue.B()[i]);
			}
			// Lengths and offset are divided by the pen's s(). For example, {6, 3} with s() = 3
			// becomes {2, 1}.
			if (pattern.Length != 0)
			{
				ScaleValues(pattern, shape.m().s());
				shape.m().C(pattern);
				double offset = element.t3().b(YFP.O(-745953326));
				if (!YJ.M(offset))
				{
					shape.m().f((float)offset / shape.m().s());
				}
			}
		}
	}

	private static void ScaleValues(float[] values, float divisor)
	{
		for (int i = 0; i < values.Length; i++)
		{
			values[i] /= divisor;
		}
	}

	private static System.Drawing.PointF[] ParsePoints(string text)
	{
		// A trailing unpaired value is dropped. For example, five numbers give two points, and a
		// null result gives none.
		float[] values = hCi.d(text, true);
		int count = ((values != null) ? (values.Length / 2) : 0);
		System.Drawing.PointF[] points = new System.Drawing.PointF[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = new System.Drawing.PointF(values[i * 2], values[i * 2 + 1]);
		}
		return points;
	}

	private static void ApplyOpacity(Be brush, float opacity)
	{
		// Unset (NaN), negative or full opacity leaves the brush unchanged.
		if (brush == null || float.IsNaN(opacity) || opacity < 0f || opacity >= 1f)
		{
			return;
		}
		// For example, 0.5 gives 127. The solid-colour case recomputes the same value.
		int alpha = (int)(255f * opacity);
		switch (brush.t())
		{
		case me.SolidColor:
		{
			Re solid = (Re)brush;
			solid.v(new ue((int)(255f * opacity), solid.c()));
			return;
		}
		case me.HatchFill:
		{
			Xe hatch = (Xe)brush;
			hatch.O(new ue(alpha, hatch.b()));
			hatch.m(new ue(alpha, hatch.B()));
			return;
		}
		case me.TextureFill:
			((Pe)brush).O(opacity);
			return;
		case me.LinearGradient:
		{
			Qe gradient = (Qe)brush;
			gradient.m(new ue(alpha, gradient.B()));
			gradient.O(new ue(alpha, gradient.b()));
			return;
		}
		case me.MultiColorGradient:
			foreach (je stop in ((ke)brush).t())
			{
				stop.t(new ue(alpha, stop.c()));
			}
			return;
		default:
			return;
		}
	}

	private static void AdjustDashPattern(ze pen)
	{
		// When the pattern is used with either listed cap pair, a copy is edited rather than the
		// array from pen.D(). Indices that pass YJ.d3 shrink by 1 and the others grow by 1. With
		// Flat, the offset r() is also moved forward by 0.5.
		if (pen.R() == NFs.Custom)
		{
			float[] pattern = RepeatOddPattern(pen.D());
			if ((pen.k() == eFs.Round && pen.Q() == TFs.Round) || (pen.k() == eFs.Flat && pen.Q() == TFs.Square))
			{
				pattern = (float[])pattern.Clone();
				for (int i = 0; i < pattern.Length; i++)
				{
					if (YJ.d3(i))
					{
						pattern[i]--;
					}
					else
					{
						pattern[i]++;
					}
				}
				if (pen.k() == eFs.Flat)
				{
					pen.f(pen.r() + 0.5f);
				}
			}
			pen.C(pattern);
		}
	}

	/// <summary>
	/// When YJ.d3 holds for the length, the pattern is written twice end to end. For example, {3,
	/// 1, 2} becomes {3, 1, 2, 3, 1, 2}.
	/// </summary>
	private static float[] RepeatOddPattern(float[] pattern)
	{
		if (pattern != null && YJ.d3(pattern.Length))
		{
			float[] doubled = new float[pattern.Length * 2];
			for (int i = 0; i < pattern.Length; i++)
			{
				doubled[i] = pattern[i];
				doubled[i + pattern.Length] = pattern[i];
			}
			pattern = doubled;
		}
		return pattern;
	}

}
