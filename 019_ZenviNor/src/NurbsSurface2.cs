/*
 * Holds a NURBS surface read from indexed integer and double parameters: degree bounds, closure,
 * periodicity and rational flags, two knot vectors, a weight grid, a control-point grid and the
 * parameter range. WriteValue fills every field from the parameter list in one fixed order.
 * CreateDrawables then turns the control-point grid into polygons: one quad when the grid has four
 * points, and otherwise two triangles per grid cell. The drawn shape follows the control net, not
 * the evaluated surface.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class NurbsSurface2 : ContentBlock, ISurfaceData, IIgesDrawableSource, DrawableBase
{
	private bool closedU;

	private bool closedV;

	private bool periodicU;

	private bool periodicV;

	private bool rational;

	/// <summary>
	/// Knot lists are replaced as a whole by WriteValue and can only be set from inside the class.
	/// </summary>
	private List<double> knotsU;

	private List<double> knotsV;

	/// <summary>
	/// Both grids are indexed [u, v], with sizes upperIndexU+1 by upperIndexV+1.
	/// </summary>
	private double[,] weights;

	private Point3D[,] controlPoints;

	/// <summary>
	/// The parameter range is the last four values read, in the order minU, maxU, minV, maxV.
	/// </summary>
	private double minU;

	private double maxU;

	private double minV;

	private double maxV;

	public bool GetClosedU()
	{
		return closedU;
	}

	public void SetClosedU(bool value)
	{
		closedU = value;
	}

	public bool GetClosedV()
	{
		return closedV;
	}

	public void SetClosedV(bool value)
	{
		closedV = value;
	}

	public bool GetPeriodicU()
	{
		return periodicU;
	}

	public void SetPeriodicU(bool value)
	{
		periodicU = value;
	}

	public bool GetPeriodicV()
	{
		return periodicV;
	}

	public void SetPeriodicV(bool value)
	{
		periodicV = value;
	}

	public bool GetRational()
	{
		return rational;
	}

	public void SetRational(bool value)
	{
		rational = value;
	}

	public List<double> GetKnotsU()
	{
		return knotsU;
	}

	private void SetKnotsU(List<double> value)
	{
		knotsU = value;
	}

	public List<double> GetKnotsV()
	{
		return knotsV;
	}

	private void SetKnotsV(List<double> value)
	{
		knotsV = value;
	}

	public double[,] GetWeights()
	{
		return weights;
	}

	public void SetWeights(double[,] value)
	{
		weights = value;
	}

	public Point3D[,] GetControlPoints()
	{
		return controlPoints;
	}

	public void SetControlPoints(Point3D[,] value)
	{
		controlPoints = value;
	}

	public double GetMinU()
	{
		return minU;
	}

	public void SetMinU(double value)
	{
		minU = value;
	}

	public double GetMaxU()
	{
		return maxU;
	}

	public void SetMaxU(double value)
	{
		maxU = value;
	}

	public double GetMinV()
	{
		return minV;
	}

	public void SetMinV(double value)
	{
		minV = value;
	}

	public double GetMaxV()
	{
		return maxV;
	}

	public void SetMaxV(double value)
	{
		maxV = value;
	}

	/// <summary>
	/// Reads nothing and returns 0; the surface's data comes in through WriteValue.
	/// </summary>
	protected override int ReadValue(ContextScope scope, IStringLookup lookup)
	{
		return 0;
	}

	/// <summary>
	/// Consumes parameters strictly in sequence through the running index. A change in count
	/// anywhere shifts every later value.
	/// </summary>
	protected override void WriteValue(ContextScope scope)
	{
		// Parameters are read from position 1 onward.
		int index = 1;
		int upperIndexU = byteReader.GetIntValue(scope, index++);
		int upperIndexV = byteReader.GetIntValue(scope, index++);
		int degreeU = byteReader.GetIntValue(scope, index++);
		int degreeV = byteReader.GetIntValue(scope, index++);
		// Any nonzero integer counts as true for the five flags.
		SetClosedU(byteReader.GetIntValue(scope, index++) != 0);
		SetClosedV(byteReader.GetIntValue(scope, index++) != 0);
		SetPeriodicU(byteReader.GetIntValue(scope, index++) != 0);
		SetPeriodicV(byteReader.GetIntValue(scope, index++) != 0);
		SetRational(byteReader.GetIntValue(scope, index++) != 0);
		// The knot count works out to upperIndex + degree + 2. For example, upperIndexU 3 and
		// degreeU 2 give segmentsU 2, lastKnotU 6, and 7 knots read.
		int segmentsU = 1 + upperIndexU - degreeU;
		int segmentsV = 1 + upperIndexV - degreeV;
		int lastKnotU = segmentsU + 2 * degreeU;
		int lastKnotV = segmentsV + 2 * degreeV;
		SetKnotsU(new List<double>());
		for (int i = 0; i < lastKnotU + 1; i++)
		{
			GetKnotsU().Add(byteReader.GetDoubleValue(scope, index++));
		}
		SetKnotsV(new List<double>());
		for (int j = 0; j < lastKnotV + 1; j++)
		{
			GetKnotsV().Add(byteReader.GetDoubleValue(scope, index++));
		}
		// Weights are read with u changing fastest: for each v, every u in turn.
		SetWeights(new double[upperIndexU + 1, upperIndexV + 1]);
		for (int k = 0; k < upperIndexV + 1; k++)
		{
			for (int l = 0; l < upperIndexU + 1; l++)
			{
				GetWeights()[l, k] = byteReader.GetDoubleValue(scope, index++);
			}
		}
		SetControlPoints(new Point3D[upperIndexU + 1, upperIndexV + 1]);
		// Each control point takes three consecutive doubles, x then y then z, in the same
		// u-fastest order as the weights.
		for (int m = 0; m < upperIndexV + 1; m++)
		{
			for (int n = 0; n < upperIndexU + 1; n++)
			{
				double x = byteReader.GetDoubleValue(scope, index++);
				double y = byteReader.GetDoubleValue(scope, index++);
				double z = byteReader.GetDoubleValue(scope, index++);
				GetControlPoints()[n, m] = new Point3D(x, y, z);
			}
		}
		SetMinU(byteReader.GetDoubleValue(scope, index++));
		SetMaxU(byteReader.GetDoubleValue(scope, index++));
		SetMinV(byteReader.GetDoubleValue(scope, index++));
		SetMaxV(byteReader.GetDoubleValue(scope, index++));
	}

	/// <summary>
	/// A grid with a single row or column whose point total isn't four yields an empty array.
	/// </summary>
	public IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
	{
		List<IIgesDrawable> items = new List<IIgesDrawable>();
		int length = GetControlPoints().GetLength(0);
		int length2 = GetControlPoints().GetLength(1);
		// The test is on the total point count; the quad takes its corners in the order (0,0),
		// (1,0), (1,1), (0,1).
		if (length * length2 == 4)
		{
			items.Add(new Polygon(properties, new Point3D[4]
			{
				GetControlPoints()[0, 0],
				GetControlPoints()[1, 0],
				GetControlPoints()[1, 1],
				GetControlPoints()[0, 1]
			}));
		}
		else
		{
			// Each cell is split along its (i,j) to (i+1,j+1) diagonal. A 3 by 3 grid gives 4
			// cells and so 8 triangles.
			for (int i = 0; i < length - 1; i++)
			{
				for (int j = 0; j < length2 - 1; j++)
				{
					List<Point3D> list = new List<Point3D>();
					list.Add(GetControlPoints()[i, j]);
					list.Add(GetControlPoints()[i + 1, j]);
					list.Add(GetControlPoints()[i + 1, j + 1]);
					items.Add(new Polygon(properties, list.ToArray()));
					// A new list is needed for the second triangle so it shares no storage with
					// the first.
					list = new List<Point3D>();
					list.Add(GetControlPoints()[i, j]);
					list.Add(GetControlPoints()[i + 1, j + 1]);
					list.Add(GetControlPoints()[i, j + 1]);
					items.Add(new Polygon(properties, list.ToArray()));
				}
			}
		}
		return items.ToArray();
	}
}
