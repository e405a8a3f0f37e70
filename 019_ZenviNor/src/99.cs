/*
 * Builds and evaluates cubic splines. One helper inserts a knot into a knot list and blends the
 * neighbouring control points. A one-dimensional interpolator solves a tridiagonal system for the
 * slope at each node and evaluates each segment from two stored coefficients, so Fit must run
 * before Evaluate. A solver turns data points, end tangents and per-point parameters into clamped
 * knots and B-spline control points, and parameter helpers give points 0..1 values by uniform,
 * chord-length or centripetal spacing. Small classes follow for reading a record header, equality
 * by a source value, loading a pen before an arc body, TIFF handler registration and a one-kind
 * factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Tiff.Enums;

internal partial class SplineHelper
{
	/// <summary>
	/// Inserts x into the sorted knot list t and updates points so both lists grow by one; elements
	/// of points may be Point3D or Vector3D2, and each keeps its own type.
	/// </summary>
	internal static void InsertKnot(double x, List<double> t, IList points)
	{
		int j;
		double u;
		int index;
		int n = t.BinarySearch(x);

		// A miss gives ~n as the insertion point, so ~n - 1 is the last knot not above x; for
		// example t = [0,0,0,0.5,1,1,1] and x = 0.25 give ~n = 3 and index = 2.
		if (n < 0)
			index = ~n - 1;
		else
			index = n;

		int order = 3;
		// Duplicating points[index] grows the list before the loop overwrites entries
		// index-2..index with blends of each point and its predecessor.
		points.Insert(index, points[index]);

		for (j = index; j > index - order; j--)
		{
			double div = t[j + order] - t[j];
			// When the two knots are closer than double.Epsilon, the blend weight falls back to x
			// itself, which avoids dividing by zero.
			if (System.Math.Abs(div) < double.Epsilon)
				u = x;
			else
				u = (x - t[j]) / div;

			// At j = 0 there is no predecessor, so index 0 is reused to stay in range.
			int i = j != 0 ? j - 1 : 0;
			Point3D p0;
			Point3D p1;
			if (points[j] is Point3D)
			{
				p0 = (Point3D)points[i];
				p1 = (Point3D)points[j];
			}
			else if (points[j] is Vector3D2)
			{
				// Vector3D2 values are lifted to Point3D with z = 0 and w = 1 so that one blend
				// formula serves both types.
				p0 = new Point3D(((Vector3D2)points[i]).GetX(), ((Vector3D2)points[i]).GetY(), 0.0, 1.0);
				p1 = new Point3D(((Vector3D2)points[j]).GetX(), ((Vector3D2)points[j]).GetY(), 0.0, 1.0);
			}
			else
			{
				// Any other element type returns at once, without adding x to t.
				return;
			}

			// Linear blend (1-u)·p0 + u·p1, rounded to float precision before it is stored.
			float xx = (float)((1 - u) * p0.X + u * p1.X);
			float yy = (float)((1 - u) * p0.Y + u * p1.Y);
			float zz = (float)((1 - u) * p0.Z + u * p1.Z);

			if (points[j] is Point3D)
			{
				Point3D point = new Point3D(xx, yy, zz, 1.0);
				points[j] = point;
			}
			else if (points[j] is Vector3D2)
			{
				Vector3D2 point = new Vector3D2(xx, yy);
				points[j] = point;
			}
		}

		// t[index] <= x, so inserting at index + 1 keeps t sorted.
		t.Insert(index + 1, x);
	}

	/// <summary>
	/// Piecewise cubic through points given as {x, y} pairs with x ascending; Fit finds the slopes
	/// and per-segment coefficients, and Evaluate reads them together with the same points array.
	/// </summary>
	protected sealed class SplineInterpolator
	{
		private double[] startCoefficients;
		private double[] endCoefficients;
		private double[][] points;
		/// <summary>
		/// Segment cursor used by FindSegment; it only moves forward and is reset to 0 at the start
		/// of each batch Evaluate.
		/// </summary>
		private int currentSegment;

		public SplineInterpolator()
		{
			this.currentSegment = 0;
		}

		public double[] Interpolate(double[][] points, double[] xs)
		{
			this.Fit(points);
			return this.Evaluate(xs);
		}

		/// <summary>
		/// Finds a slope k at every node from a tridiagonal system, with at least two points
		/// needed. NaN for an end slope gives a zero second derivative there, and a finite value
		/// fixes the slope directly; an infinite value throws.
		/// </summary>
		public void Fit(double[][] points, double startSlope, double endSlope)
		{
			if (double.IsInfinity(startSlope) || double.IsInfinity(endSlope))
			{
				throw new Exception(ResourceStrings2.GetString(-923307659));
			}
			this.points = points;
			int count = points.Length;
			double[] rightSide = new double[count];
			TridiagonalMatrix matrix = new TridiagonalMatrix(count);
			if (double.IsNaN(startSlope))
			{
				// Natural end row: 2k0/w + k1/w = 3(y1-y0)/w².
				double width = points[1][0] - points[0][0];
				matrix.GetUpperDiagonal()[0] = 1.0 / width;
				matrix.GetMainDiagonal()[0] = 2.0 * matrix.GetUpperDiagonal()[0];
				rightSide[0] = 3.0 * (points[1][1] - points[0][1]) / (width * width);
			}
			else
			{
				matrix.GetMainDiagonal()[0] = 1.0;
				rightSide[0] = startSlope;
			}
			int i = 1;
			// Each interior row makes the second derivative continuous across node i.
			while (i < count - 1)
			{
				double leftWidth = points[i][0] - points[i - 1][0];
				double rightWidth = points[i + 1][0] - points[i][0];
				matrix.GetLowerDiagonal()[i] = 1.0 / leftWidth;
				matrix.GetUpperDiagonal()[i] = 1.0 / rightWidth;
				matrix.GetMainDiagonal()[i] = 2.0 * (matrix.GetLowerDiagonal()[i] + matrix.GetUpperDiagonal()[i]);
				double leftRise = points[i][1] - points[i - 1][1];
				double rightRise = points[i + 1][1] - points[i][1];
				rightSide[i] = 3.0 * (leftRise / (leftWidth * leftWidth) + rightRise / (rightWidth * rightWidth));
				i++;
			}
			if (double.IsNaN(endSlope))
			{
				double width = points[count - 1][0] - points[count - 2][0];
				double rise = points[count - 1][1] - points[count - 2][1];
				matrix.GetLowerDiagonal()[count - 1] = 1.0 / width;
				matrix.GetMainDiagonal()[count - 1] = 2.0 * matrix.GetLowerDiagonal()[count - 1];
				rightSide[count - 1] = 3.0 * (rise / (width * width));
			}
			else
			{
				matrix.GetMainDiagonal()[count - 1] = 1.0;
				rightSide[count - 1] = endSlope;
			}
			// With two points (0,0) and (1,1) and NaN ends, the rows are [2 1; 1 2]·k = [3 3], so
			// k = [1, 1].
			double[] slopes = matrix.Solve(rightSide);
			this.startCoefficients = new double[count - 1];
			this.endCoefficients = new double[count - 1];
			for (int j = 1; j < count; j++)
			{
				double width = points[j][0] - points[j - 1][0];
				double rise = points[j][1] - points[j - 1][1];
				// Each segment stores a = k0·Δx - Δy and b = -k1·Δx + Δy; for the two-point
				// example both are 0, so the segment is the straight line.
				this.startCoefficients[j - 1] = slopes[j - 1] * width - rise;
				this.endCoefficients[j - 1] = -slopes[j] * width + rise;
			}
		}

		public void Fit(double[][] points)
		{
			this.Fit(points, double.NaN, double.NaN);
		}

		/// <summary>
		/// xs must be ascending because the segment cursor never moves back; values outside the
		/// node range extrapolate with the first or last segment, since t falls below 0 or above 1.
		/// </summary>
		public double[] Evaluate(double[] xs)
		{
			int count = xs.Length;
			double[] results = new double[count];
			this.currentSegment = 0;
			for (int i = 0; i < count; i++)
			{
				int segment = this.FindSegment(xs[i]);
				double t = (xs[i] - this.points[segment][0]) / (this.points[segment + 1][0] - this.points[segment][0]);
				// Straight-line blend of the segment's end values plus the cubic bump
				// t(1-t)(a(1-t) + bt), which is zero at both ends.
				results[i] = (1.0 - t) * this.points[segment][1] + t * this.points[segment + 1][1] + t * (1.0 - t) * (this.startCoefficients[segment] * (1.0 - t) + this.endCoefficients[segment] * t);
			}
			return results;
		}

		/// <summary>
		/// The caller chooses the segment, so no search runs and the cursor is left untouched;
		/// indexes outside 0..count-2 throw.
		/// </summary>
		public double Evaluate(double x, int segmentIndex)
		{
			if (segmentIndex < 0 || this.startCoefficients.Length <= segmentIndex)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923307741));
			}
			int segment = segmentIndex;
			double t = (x - this.points[segment][0]) / (this.points[segment + 1][0] - this.points[segment][0]);
			return (1.0 - t) * this.points[segment][1] + t * this.points[segment + 1][1] + t * (1.0 - t) * (this.startCoefficients[segment] * (1.0 - t) + this.endCoefficients[segment] * t);
		}

		private int FindSegment(double x)
		{
			// Moves forward while x lies past the current segment's right node, stopping at the
			// last segment (count - 2).
			while (this.currentSegment < this.points.Length - 2 && x > this.points[this.currentSegment + 1][0])
			{
				this.currentSegment++;
			}
			return this.currentSegment;
		}
	}

	protected static class SplineSolver
	{
		/// <summary>
		/// Interpolates points with a cubic B-spline whose knots come from parameters and whose end
		/// derivatives come from the tangents; the parameter choice only sets how far the tangents
		/// are scaled. Only degree 3 is accepted.
		/// </summary>
		public static void Fit(double[][] points, int degree, double[] startTangent, double[] endTangent, double[] parameters, SplineFlags parameterSelection, out double[][] controlPoints, out double[] knots)
		{
			if (degree != 3)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923307625));
			}
			double[] uniformParameters;
			double totalLength;
			double startLength;
			if (parameterSelection == SplineFlags.Uniform)
			{
				ParameterizationUtils.UniformParameters(points, out uniformParameters, out totalLength);
				// With uniform spacing both tangents are scaled by count - 1; otherwise the start
				// tangent uses the first chord and the end tangent the total chord length.
				startLength = totalLength;
			}
			else
			{
				ParameterizationUtils.GetChordLengths(points, out startLength, out totalLength);
			}
			CreateClampedKnots(parameters, out knots);
			int lastIndex = points.Length - 1;
			SetEndControlPoints(points, knots, startTangent, endTangent, startLength, totalLength, out controlPoints);
			SolveInteriorControlPoints(lastIndex, points, knots, ref controlPoints);
		}

		private static void SetEndControlPoints(double[][] points, double[] knots, double[] startTangent, double[] endTangent, double startScale, double endScale, out double[][] controlPoints)
		{
			int lastIndex = points.Length - 1;
			int dimension = points[0].Length;
			// n+1 data points need n+3 control points: the two end points plus one extra point
			// beside each end, set from the tangent.
			controlPoints = CreateMatrix(lastIndex + 3, dimension);
			Buffer.BlockCopy(points[0], 0, controlPoints[0], 0, dimension * sizeof(double));
			Buffer.BlockCopy(points[lastIndex], 0, controlPoints[lastIndex + 2], 0, dimension * sizeof(double));
			// Combine subtracts factor·other, so the negative factor gives Q1 = P0 +
			// (knots[4]/3)·scale·T0, which matches the clamped curve's start derivative.
			Combine(ref controlPoints[1], points[0], -knots[4] / 3.0 * startScale, startTangent);
			// Mirror of the start: Q(n+1) = Pn - ((1 - knots[n+2])/3)·scale·Tn.
			Combine(ref controlPoints[lastIndex + 1], points[lastIndex], (1.0 - knots[lastIndex + 2]) / 3.0 * endScale, endTangent);
		}

		/// <summary>
		/// Solves the tridiagonal system for control points 2..lastIndex by forward elimination,
		/// storing each row's factor, then back substitution; the first two and last two control
		/// points must already be set.
		/// </summary>
		private static void SolveInteriorControlPoints(int lastIndex, double[][] points, double[] knots, ref double[][] controlPoints)
		{
			double[][] interiorPoints = new double[lastIndex + 1][];
			double[] factors = new double[lastIndex + 1];
			double[] basis = new double[4];
			for (int i = 3; i < lastIndex; i++)
			{
				// Data point i-1 is the right-hand side for control point i.
				interiorPoints[i] = points[i - 1];
			}
			EvaluateBasis(4, knots[4], 3, knots, out basis);
			double pivot = basis[1];
			// First interior row: Q2 = (P1 - N0·Q1)/N1, where the basis values are taken at the
			// first interior knot.
			Combine(ref controlPoints[2], points[1], basis[0], controlPoints[1], pivot);
			for (int j = 3; j < lastIndex; j++)
			{
				factors[j] = basis[2] / pivot;
				EvaluateBasis(j + 2, knots[j + 2], 3, knots, out basis);
				pivot = basis[1] - basis[0] * factors[j];
				// Each row removes the previous unknown using the stored factor, and pivot becomes
				// the reduced diagonal.
				Combine(ref controlPoints[j], interiorPoints[j], basis[0], controlPoints[j - 1], pivot);
			}
			factors[lastIndex] = basis[2] / pivot;
			EvaluateBasis(lastIndex + 2, knots[lastIndex + 2], 3, knots, out basis);
			pivot = basis[1] - basis[0] * factors[lastIndex];
			// The last row also moves the known Q(n+1) term to the right-hand side.
			Combine(ref controlPoints[lastIndex], points[lastIndex - 1], basis[2], controlPoints[lastIndex + 1], basis[0], controlPoints[lastIndex - 1], pivot);
			for (int k = lastIndex - 1; k > 1; k--)
			{
				// Back substitution from the end: Qk -= factor(k+1)·Q(k+1), which leaves every
				// interior point solved.
				Combine(ref controlPoints[k], controlPoints[k], factors[k + 1], controlPoints[k + 1]);
			}
		}

		/// <summary>
		/// The Combine overloads write only three components, so points and control points need at
		/// least three coordinates.
		/// </summary>
		private static void Combine(ref double[] target, double[] source, double factor, double[] other)
		{
			target[0] = source[0] - factor * other[0];
			target[1] = source[1] - factor * other[1];
			target[2] = source[2] - factor * other[2];
		}

		private static void Combine(ref double[] target, double[] source, double factor, double[] other, double divisor)
		{
			target[0] = (source[0] - factor * other[0]) / divisor;
			target[1] = (source[1] - factor * other[1]) / divisor;
			target[2] = (source[2] - factor * other[2]) / divisor;
		}

		private static void Combine(ref double[] target, double[] source, double factor, double[] other, double secondFactor, double[] second, double divisor)
		{
			target[0] = (source[0] - factor * other[0] - secondFactor * second[0]) / divisor;
			target[1] = (source[1] - factor * other[1] - secondFactor * second[1]) / divisor;
			target[2] = (source[2] - factor * other[2] - secondFactor * second[2]) / divisor;
		}

		/// <summary>
		/// Interior knots are averages of degree consecutive parameters, with degree+1 zeros and
		/// ones at the ends; for degree 3 and parameters [0,0.2,0.5,0.8,1] it gives
		/// [0,0,0,0,0.5,1,1,1,1].
		/// </summary>
		private static void CreateAveragedKnots(double[] parameters, int degree, out double[] knots)
		{
			knots = new double[parameters.Length + degree + 1];
			for (int i = 1; i < parameters.Length - degree; i++)
			{
				double sum = 0.0;
				for (int j = i; j <= i + degree - 1; j++)
				{
					sum += parameters[j];
				}
				knots[i + degree] = sum / degree;
			}
			for (int k = 0; k <= degree; k++)
			{
				knots[k] = 0.0;
			}
			for (int m = knots.Length - 1; m >= knots.Length - degree - 1; m--)
			{
				knots[m] = 1.0;
			}
		}

		/// <summary>
		/// Uses the interior parameters themselves as knots, with four zeros and four ones at the
		/// ends, giving n+7 knots for n+3 cubic control points; parameters [0,0.4,1] give
		/// [0,0,0,0,0.4,1,1,1,1].
		/// </summary>
		private static void CreateClampedKnots(double[] parameters, out double[] knots)
		{
			int degree = 3;
			int lastIndex = parameters.Length - 1;
			knots = new double[lastIndex + 7];
			for (int i = 1; i <= lastIndex - 1; i++)
			{
				knots[i + 3] = parameters[i];
			}
			for (int j = 0; j <= degree; j++)
			{
				knots[j] = 0.0;
			}
			for (int k = lastIndex + 3; k <= lastIndex + 6; k++)
			{
				knots[k] = 1.0;
			}
		}

		/// <summary>
		/// Binary search for the span with knots[span] &lt;= x &lt; knots[span+1]; x at or below
		/// the first knot maps to the first span, degree.
		/// </summary>
		private static int FindSpan(double x, int degree, double[] knots)
		{
			if (x <= knots[0])
			{
				return degree;
			}
			int low = degree - 1;
			int high = knots.Length - degree - 1;
			int middle = (low + high) / 2;
			while (x < knots[middle] || x >= knots[middle + 1])
			{
				if (x < knots[middle])
				{
					high = middle;
				}
				else
				{
					low = middle;
				}
				middle = (low + high) / 2;
			}
			return middle;
		}

		private static void EvaluateBasis(double x, int degree, double[] knots, out double[] basis)
		{
			EvaluateBasis(FindSpan(x, degree, knots), x, degree, knots, out basis);
		}

		/// <summary>
		/// Builds the degree+1 basis functions that are nonzero on the span, raising the degree one
		/// step at a time from basis[0] = 1; left and right hold the distances from x to nearby
		/// knots, and the results sum to 1.
		/// </summary>
		private static void EvaluateBasis(int span, double x, int degree, double[] knots, out double[] basis)
		{
			basis = new double[degree + 1];
			basis[0] = 1.0;
			double[] left = new double[degree + 1];
			double[] right = new double[degree + 1];
			left[0] = 0.0;
			right[0] = 0.0;
			for (int i = 1; i <= degree; i++)
			{
				left[i] = x - knots[span + 1 - i];
				right[i] = knots[span + i] - x;
				double saved = 0.0;
				for (int j = 0; j < i; j++)
				{
					// saved carries the right-hand part of the previous term into the next
					// function of the row.
					double temp = basis[j] / (right[j + 1] + left[i - j]);
					basis[j] = saved + right[j + 1] * temp;
					saved = left[i - j] * temp;
				}
				basis[i] = saved;
			}
		}

		/// <summary>
		/// Allocates a jagged array of zeroed rows.
		/// </summary>
		private static double[][] CreateMatrix(int rows, int columns)
		{
			double[][] matrix = new double[rows][];
			for (int i = 0; i < rows; i++)
			{
				matrix[i] = new double[columns];
			}
			return matrix;
		}
	}

	protected static class ParameterizationUtils
	{
		/// <summary>
		/// Picks the spacing rule by flag; CentripetalNormalized and unknown flags throw different
		/// exception types.
		/// </summary>
		public static void Parameterize(double[][] points, SplineFlags parameterSelection, out double[] parameters, out double totalDistance)
		{
			switch (parameterSelection)
			{
				case SplineFlags.Chordal:
					ChordalParameters(points, out parameters, out totalDistance);
					return;
				case SplineFlags.Centripetal:
					CentripetalParameters(points, out parameters, out totalDistance);
					return;
				case SplineFlags.Uniform:
					UniformParameters(points, out parameters, out totalDistance);
					return;
				case SplineFlags.CentripetalNormalized:
					throw new ArgumentException(ResourceStrings2.GetString(-923307736));
				default:
					throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923307323));
			}
		}

		public static void Scale(double[] values, double factor)
		{
			MultiplyBy(values, factor);
		}

		public static void GetChordLengths(double[][] points, out double firstLength, out double totalLength)
		{
			int count = points.Length;
			double length = 0.0;
			firstLength = 0.0;
			// The loop runs through the last point, so every chord is included in the total.
			// firstLength is the first chord alone.
			for (int i = 1; i < count; i++)
			{
				// Euclidean distance over the first three coordinates.
				length += System.Math.Sqrt(System.Math.Pow(points[i][0] - points[i - 1][0], 2.0) + System.Math.Pow(points[i][1] - points[i - 1][1], 2.0) + System.Math.Pow(points[i][2] - points[i - 1][2], 2.0));
				if (i == 1)
				{
					firstLength = length;
				}
			}
			totalLength = length;
		}

		private static void ChordalParameters(double[][] points, out double[] parameters, out double totalDistance)
		{
			ComputeParameters(points, false, out parameters, out totalDistance);
		}

		private static void CentripetalParameters(double[][] points, out double[] parameters, out double totalDistance)
		{
			ComputeParameters(points, true, out parameters, out totalDistance);
		}

		/// <summary>
		/// Parameters are cumulative distances divided by the total: the exponent 0.5 on squared
		/// lengths gives chord length, and 0.25 gives its square root (centripetal). Chords of 5
		/// and 5 give [0, 0.5, 1]; centripetal chords of 1 and 9 become 1 and 3, giving [0, 0.25,
		/// 1].
		/// </summary>
		private static void ComputeParameters(double[][] points, bool isCentripetal, out double[] parameters, out double totalDistance)
		{
			int count = points.Length;
			totalDistance = 0.0;
			parameters = new double[count];
			double exponent = isCentripetal ? 0.25 : 0.5;
			for (int j = 1; j < count; j++)
			{
				totalDistance += System.Math.Pow(System.Math.Pow(points[j][0] - points[j - 1][0], 2.0) + System.Math.Pow(points[j][1] - points[j - 1][1], 2.0) + System.Math.Pow(points[j][2] - points[j - 1][2], 2.0), exponent);
			}
			double distance = 0.0;
			for (int i = 1; i < count - 1; i++)
			{
				distance += System.Math.Pow(System.Math.Pow(points[i][0] - points[i - 1][0], 2.0) + System.Math.Pow(points[i][1] - points[i - 1][1], 2.0) + System.Math.Pow(points[i][2] - points[i - 1][2], 2.0), exponent);
				// When all points coincide, totalDistance is 0 and interior parameters become NaN.
				parameters[i] = distance / totalDistance;
			}
			parameters[0] = 0.0;
			// The ends are set outright so rounding cannot leave the last value below 1.
			parameters[count - 1] = 1.0;
		}

		/// <summary>
		/// Evenly spaced values i/(count-1), so five points give 0, 0.25, 0.5, 0.75, 1; the out
		/// distance is count - 1 and not a measured length.
		/// </summary>
		public static void UniformParameters(double[][] points, out double[] parameters, out double totalDistance)
		{
			int count = points.Length;
			parameters = new double[count];
			totalDistance = points.Length - 1;
			for (int i = 0; i < count; i++)
			{
				parameters[i] = i / totalDistance;
			}
			parameters[count - 1] = 1.0;
		}

		/// <summary>
		/// Scales the array in place.
		/// </summary>
		private static void MultiplyBy(double[] values, double factor)
		{
			for (int i = 0; i < values.Length; i++)
			{
				values[i] *= factor;
			}
		}
	}
}

internal sealed class ReferenceCleanupHandler : ArrayWriterBase
{
	/// <summary>
	/// The key must be a KeyedItem2, or the cast throws; the context's bitmap handle is set to that
	/// key only when the object stored under it is a StyleRecord3 or a DicomFileInfo.
	/// </summary>
	internal override void Apply(FileCacheKey key, DeviceContext context)
	{
		KeyedItem2 item = (KeyedItem2)key;
		ShallowCloneable target = context.GetObjectTable().GetObject(item.GetKey());
		if (target is StyleRecord3 || target is DicomFileInfo)
		{
			context.SetBitmapHandle(item.GetKey());
		}
	}
}

internal sealed class HeaderReader9 : RecordReaderBase
{
	/// <summary>
	/// Reads a little-endian ushort variant; an undefined value returns false and leaves record
	/// unchanged, and on success record is replaced by the holder.
	/// </summary>
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		ItemHolder2 holder = new ItemHolder2(record);
		// The reader is not disposed, so the caller's stream stays open.
		BinaryReader reader = new BinaryReader(stream);
		ushort variant = reader.ReadUInt16();
		if (Enum.IsDefined(typeof(CodecVariant), variant))
		{
			holder.SetItem((CodecVariant)variant);
		}
		else
		{
			return false;
		}
		// A signed 16-bit level follows only when the holder's flags exceed 4.
		if (holder.GetFlags() > 4u)
		{
			holder.SetLevel(reader.ReadInt16());
		}
		record = holder;
		return true;
	}
}

internal sealed class KeyedEntity : ValueBase3
{
	private PairSize source;

	internal PairSize GetSource()
	{
		return this.source;
	}

	internal void SetSource(PairSize value)
	{
		this.source = value;
	}

	public override string ToString()
	{
		// The format string receives the base text as argument 0 and the source as argument 1.
		string format = ResourceStrings2.GetString(-923736807);
		string baseText = base.ToString();
		string text = string.Format(format, baseText, this.GetSource());
		return text;
	}

	/// <summary>
	/// The base IsSameAs check runs first; source is then compared with object.Equals, so two null
	/// sources count as equal.
	/// </summary>
	protected bool IsEqualTo(KeyedEntity other)
	{
		if (this.IsSameAs(other))
		{
			bool equal = object.Equals(this.source, other.source);
			return equal;
		}
		return false;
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
		// The runtime types must match exactly, so a derived instance never equals a base one.
		if (obj.GetType() != this.GetType())
			return false;
		return this.IsEqualTo((KeyedEntity)obj);
	}

	public override int GetHashCode()
	{
		int sourceHash = 0;
		// Base hash times 397 XOR the source hash, where a null source adds 0.
		int hash = base.GetHashCode() * 397;
		if (this.source != null)
		{
			sourceHash = this.source.GetHashCode();
		}
		return hash ^ sourceHash;
	}
}

internal sealed class BinaryPayload2 : RecordBase3
{
	/// <summary>
	/// Getter and setter share the same array reference, so later changes by a caller are visible
	/// through the record.
	/// </summary>
	private byte[] data;

	internal byte[] GetData()
	{
		return this.data;
	}

	internal void SetData(byte[] value)
	{
		this.data = value;
	}
}

internal abstract class PayloadWriterBase : DelegatingRecordVisitor
{
	protected abstract void WriteBody(DrawArcRecord record, RenderState11 state);

	/// <summary>
	/// The pen is loaded from the record's header byte before WriteBody, so every subclass writes
	/// with that pen; the header must be a DrawArcRecord.
	/// </summary>
	public override void Process(PacketHeader3 header, RenderState11 state)
	{
		DrawArcRecord record = (DrawArcRecord)header;
		state.LoadPen(record.GetHeaderByte());
		this.WriteBody(record, state);
	}
}

internal sealed class ServiceContainer : SingleValueRecordWriter
{
	private readonly ShapeRenderer9 inner;

	public ServiceContainer()
	{
		// The handler is created once with this container as its owner, and GetInner returns that
		// same instance each time.
		this.inner = new DefaultComponentHandler(this);
	}

	public override ShapeRenderer9 GetInner()
	{
		return this.inner;
	}
}

internal sealed class TiffFormatHandler : ICadFilterWithCriteria, IDataProvider
{
	internal TiffFormatHandler()
	{
		// Each construction registers default TIFF options with the registry under a
		// resource-string key.
		HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923696848), new TiffImageOptions(TiffExpectedFormat.Default));
	}

	public ImageFormat5 GetImageFormat()
	{
		return ImageFormat5.Tiff;
	}

	public bool Matches(CadRasterImage2 image, ImageBase options)
	{
		// The match depends only on the options type; the image is not examined.
		return options is TiffImageOptions;
	}

	public IExporter GetFilterResult()
	{
		// Each call returns a new saver.
		return new TiffImageSaver();
	}
}

internal static class ItemFactory2
{
	/// <summary>
	/// Only kind 1 is supported; any other value throws.
	/// </summary>
	public static ICountable2 CreateForKind(short kind)
	{
		if (kind == 1)
		{
			return new HexStringSizeParser();
		}
		throw new Exception(ResourceStrings2.GetString(-923307049));
	}
}
