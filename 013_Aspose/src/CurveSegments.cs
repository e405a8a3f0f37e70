/// <summary>
/// Holds one curve segment as four control points, with line, quadratic and cubic forms all built
/// over the controlPoints array. shapeKind picks which form the indexer and OffsetPoints act on.
/// HitTestDistance first checks a point against the control-point box, then casts a short
/// perpendicular segment through it. It returns a value taken from the nearest intersection, or -1.
/// </summary>
internal sealed class CurveSegments
{
	public PointEquality[] controlPoints;

	public BoundingBox lineForm;

	public QuadPoints quadForm;

	public CubicPoints cubicForm;

	public PathCommand shapeKind;

	/// <summary>
	/// When shapeKind is None, get returns null and set does nothing.
	/// </summary>
	public PointEquality this[int index]
	{
		get
		{
			switch (shapeKind)
			{
			case PathCommand.Line:
				return lineForm[index];
			case PathCommand.Quadratic:
				return quadForm[index];
			case PathCommand.Cubic:
				return cubicForm[index];
			default:
				return null;
			}
		}
		set
		{
			switch (shapeKind)
			{
			case PathCommand.Line:
				lineForm[index] = value;
				break;
			case PathCommand.Quadratic:
				quadForm[index] = value;
				break;
			case PathCommand.Cubic:
				cubicForm[index] = value;
				break;
			}
		}
	}

	public CurveSegments()
	{
		controlPoints = new PointEquality[4]
		{
			new PointEquality(),
			new PointEquality(),
			new PointEquality(),
			new PointEquality()
		};
		lineForm = new BoundingBox(controlPoints);
		quadForm = new QuadPoints(controlPoints);
		cubicForm = new CubicPoints(controlPoints);
		shapeKind = PathCommand.None;
	}

	/// <summary>
	/// The quadratic's three points fill slots 0 to 2; slot 3 gets a fresh point so that the cubic
	/// form still has four entries.
	/// </summary>
	public CurveSegments(QuadPoints quad)
	{
		controlPoints = new PointEquality[4]
		{
			quad[0],
			quad[1],
			quad[2],
			new PointEquality()
		};
		lineForm = new BoundingBox(controlPoints);
		quadForm = new QuadPoints(controlPoints);
		cubicForm = new CubicPoints(controlPoints);
		shapeKind = PathCommand.Quadratic;
	}

	public BoundingBox GetLineForm()
	{
		return lineForm;
	}

	public void SetLineForm(BoundingBox line)
	{
		shapeKind = PathCommand.Line;
		lineForm.d(line.d());
	}

	public QuadPoints GetQuadForm()
	{
		return quadForm;
	}

	public void SetQuadForm(QuadPoints quad)
	{
		shapeKind = PathCommand.Quadratic;
		quadForm.d(quad.d());
	}

	public CubicPoints GetCubicForm()
	{
		return cubicForm;
	}

	public void SetCubicForm(CubicPoints cubic)
	{
		shapeKind = PathCommand.Cubic;
		cubicForm.d(cubic.d());
	}

	public PathCommand GetShapeKind()
	{
		return shapeKind;
	}

	public void SetShapeKind(PathCommand kind)
	{
		shapeKind = kind;
	}

	/// <summary>
	/// Reads all four points through source.cubicForm, whatever source.shapeKind is, wraps them in
	/// new PointEquality objects and rebuilds every form over the new array.
	/// </summary>
	public void CopyFrom(CurveSegments source)
	{
		controlPoints = new PointEquality[4]
		{
			new PointEquality(source.cubicForm[0]),
			new PointEquality(source.cubicForm[1]),
			new PointEquality(source.cubicForm[2]),
			new PointEquality(source.cubicForm[3])
		};
		lineForm = new BoundingBox(controlPoints);
		quadForm = new QuadPoints(controlPoints);
		cubicForm = new CubicPoints(controlPoints);
		shapeKind = source.shapeKind;
	}

	/// <summary>
	/// Returns -1 when the point lies outside the box of control points 0 to CurveDegree.d(axis),
	/// when no intersection is found, or when FloatMath.m rejects the nearest distance against the
	/// curve's extent.
	/// </summary>
	public double HitTestDistance(PathCommand axis, PointEquality point, PointEquality end)
	{
		int degree = CurveDegree.d(axis);
		double minX = cubicForm.d()[0].d();
		double maxX = minX;
		for (int i = 1; i <= degree; i++)
		{
			minX = System.Math.Min(minX, cubicForm.d()[i].d());
			maxX = System.Math.Max(maxX, cubicForm.d()[i].d());
		}
		if (!FloatMath.c(minX, point.d(), maxX))
		{
			return -1.0;
		}
		double minY = cubicForm.d()[0].v();
		double maxY = minY;
		for (int j = 1; j <= degree; j++)
		{
			minY = System.Math.Min(minY, cubicForm.d()[j].v());
			maxY = System.Math.Max(maxY, cubicForm.d()[j].v());
		}
		if (!FloatMath.c(minY, point.v(), maxY))
		{
			return -1.0;
		}
		IntersectionSolver intercepts = new IntersectionSolver();
		// The second end is point plus (end - point) turned a quarter turn: with point (0,0) and
		// end (2,1) it is (1,-2).
		BoundingBox ray = new BoundingBox(new PointEquality(point), new PointEquality(point.d() + end.v() - point.v(), point.v() + point.d() - end.d()));
		CurveDegree.gph[(int)axis](this, ray, intercepts);
		int index = -1;
		// index stays -1 when there are no intercepts.
		double bestDistance = float.MaxValue;
		for (int k = 0; k < intercepts.v(); k++)
		{
			double distance = point.nna(intercepts.mnt(k));
			if (bestDistance > distance)
			{
				bestDistance = distance;
				index = k;
			}
		}
		if (index < 0)
		{
			return -1.0;
		}
		// This is the box's largest coordinate magnitude: x in [-5,3] and y in [1,4] give max(4,
		// 5) = 5.
		double extent = System.Math.Max(System.Math.Max(maxX, maxY), 0.0 - System.Math.Min(minX, minY));
		if (!FloatMath.m(extent, extent + bestDistance))
		{
			return -1.0;
		}
		return FloatMath.d(intercepts[0][index]);
	}

	/// <summary>
	/// Shifts points 0 to the degree of axis by offset.d() in x and offset.v() in y, in the form
	/// shapeKind selects. With None, nothing moves.
	/// </summary>
	public void OffsetPoints(PathCommand axis, CurveSamples offset)
	{
		int degree = CurveDegree.d(axis);
		for (int i = 0; i <= degree; i++)
		{
			switch (shapeKind)
			{
			case PathCommand.Line:
			{
				PointEquality pointX = lineForm[i];
				pointX.d(pointX.d() + offset.d());
				PointEquality pointY = lineForm[i];
				pointY.v(pointY.v() + offset.v());
				break;
			}
			case PathCommand.Quadratic:
			{
				PointEquality pointX = quadForm[i];
				pointX.d(pointX.d() + offset.d());
				PointEquality pointY = quadForm[i];
				pointY.v(pointY.v() + offset.v());
				break;
			}
			case PathCommand.Cubic:
			{
				PointEquality pointX = cubicForm[i];
				pointX.d(pointX.d() + offset.d());
				PointEquality pointY = cubicForm[i];
				pointY.v(pointY.v() + offset.v());
				break;
			}
			}
		}
	}

	/// <summary>
	/// CurveBoundsCalc.d combines the curve built from points with this segment's cubic form and
	/// the angle range. Its four results go into bounds in d, v, c, t order.
	/// </summary>
	public void ComputeCubicBounds(ControlPoint[] points, float tension, double minAng, double maxAng, ref BoundingRect bounds)
	{
		CubicPoints curve = new CubicPoints();
		curve.d(points);
		CurveBoundsCalc calc = new CurveBoundsCalc();
		calc.d(curve, GetCubicForm(), minAng, maxAng);
		bounds.SetBounds((float)calc.d(), (float)calc.v(), (float)calc.c(), (float)calc.t());
	}

	public void ComputeQuadBounds(ControlPoint[] points, float tension, double minAng, double maxAng, ref BoundingRect bounds)
	{
		QuadPoints curve = new QuadPoints();
		curve.d(points);
		CurveBoundsCalc calc = new CurveBoundsCalc();
		calc.d(curve, GetQuadForm(), minAng, maxAng);
		bounds.SetBounds((float)calc.d(), (float)calc.v(), (float)calc.c(), (float)calc.t());
	}
}
