/*
 * Evaluates a B-spline curve, rational when weights are used, from a degree, knot vector, control
 * points and optional weights. CreateSegment checks that t lies in [knots[degree],
 * knots[controlPointCount]] and finds the knot span with FindSpan. It gets the degree + 1 nonzero
 * basis values from ComputeBasis and blends the matching control points. With weights it divides
 * by the weighted basis sum. The derivative is a central difference of two CreateSegment calls.
 */
using System;

internal sealed class NurbsCurve : ShapeFactoryBase
{
	private readonly int degreeValue;

	private readonly double[] knots;

	private readonly int[] multiplicities;

	private readonly Vector3D2[] controlPoints;

	private readonly double[] weights;

	private readonly bool usesWeights;

	private readonly bool isClosed;

	private readonly bool isPeriodic;

	private readonly bool isClamped;

	internal int GetDegree()
	{
		return this.degreeValue;
	}

	internal double[] GetKnots()
	{
		return this.knots;
	}

	internal int[] GetMultiplicities()
	{
		return this.multiplicities;
	}

	internal Vector3D2[] GetControlPoints()
	{
		return this.controlPoints;
	}

	internal double[] GetWeights()
	{
		return this.weights;
	}

	internal bool UsesWeights()
	{
		return this.usesWeights;
	}

	internal bool IsClosed()
	{
		return this.isClosed;
	}

	internal bool IsPeriodic()
	{
		return this.isPeriodic;
	}

	internal bool IsClamped()
	{
		return this.isClamped;
	}

	internal override Span2 CreateBounds()
	{
		// This is the same domain that CreateSegment enforces, since lastIndex + 1 equals the
		// control point count.
		return new Span2(this.GetKnots()[this.GetDegree()], this.GetKnots()[this.GetControlPoints().Length]);
	}

	internal override Vector3D2 CreateSegment(double t)
	{
		int lastIndex = this.GetControlPoints().Length - 1;
		int degree = this.GetDegree();
		if (this.GetKnots() == null || this.GetKnots().Length == 0)
		{
			throw new InvalidOperationException("Knot array is empty for BSpline curve.");
		}
		if (this.GetKnots().Length < degree + 2)
		{
			throw new InvalidOperationException(string.Format("Knot array is short for BSpline degree. KnotCount={0}, MinimumExpected={1}, Degree={2}.", this.GetKnots().Length, degree + 2, degree));
		}
		// Both endpoints are inside the domain. Anything beyond them throws.
		if (t < this.GetKnots()[degree] || t > this.GetKnots()[lastIndex + 1])
		{
			throw new ArgumentOutOfRangeException("t", string.Format("Parameter {0} is outside BSpline domain [{1}, {2}].", t, this.GetKnots()[degree], this.GetKnots()[lastIndex + 1]));
		}
		int span = NurbsCurve.FindSpan(t, degree, this.GetKnots(), lastIndex);
		double[] basis = NurbsCurve.ComputeBasis(t, span, degree, this.GetKnots());
		Vector3D2 result = Vector3D2.eqis;
		for (int i = 0; i <= degree; i++)
		{
			// basis[i] belongs to control point span - degree + i. The range guard skips indices
			// outside the control point array.
			int index = span - degree + i;
			if (index >= 0 && index <= lastIndex)
			{
				// Without weights every weight is 1, so the sum is a plain B-spline point and no
				// division follows.
				double weight = (this.UsesWeights() ? this.GetWeights()[index] : 1);
				result = result + this.GetControlPoints()[index] * (basis[i] * weight);
			}
		}
		if (this.UsesWeights())
		{
			double weightSum = 0;
			for (int j = 0; j <= degree; j++)
			{
				int index = span - degree + j;
				if (index >= 0 && index <= lastIndex)
				{
					weightSum = weightSum + basis[j] * this.GetWeights()[index];
				}
			}
			// The homogeneous division is skipped when the weighted basis sum is near zero. In
			// that case the undivided sum is returned.
			if (Math.Abs(weightSum) > 1E-10)
			{
				result = result / weightSum;
			}
		}
		return result;
	}

	internal override Vector3D2 __nd8eeafd77f33150cbe414dec(double t)
	{
		// Computes (P(t + h) - P(t - h)) / 2h with h = 1E-06.
		double step = 1E-06;
		Vector3D2 before = this.CreateSegment(t - step);
		return (this.CreateSegment(t + step) - before) / (2 * step);
	}

	/// <summary>
	/// Requires at least lastIndex + degree + 2 knots. A t at or past the top of the domain maps to
	/// the last span, and a t at or below the bottom maps to span degree. Otherwise a binary search
	/// keeps knots[low] &lt;= t &lt; knots[high]. With degree 2, knots {0,0,0,1,2,2,2}, lastIndex 3
	/// and t = 1.5, the first midpoint 3 already satisfies 1 &lt;= 1.5 &lt; 2.
	/// </summary>
	private static int FindSpan(double t, int degree, double[] knotVector, int lastIndex)
	{
		if (knotVector == null || knotVector.Length < lastIndex + degree + 2)
		{
			throw new InvalidOperationException(string.Format("Cannot find BSpline span because knot array length {0} is less than required {1}.", (knotVector != null ? knotVector.Length : 0), lastIndex + degree + 2));
		}
		if (lastIndex < degree)
		{
			throw new InvalidOperationException(string.Format("Cannot find BSpline span because control point count {0} is less than degree {1}.", lastIndex, degree));
		}
		if (t >= knotVector[lastIndex + 1])
		{
			return lastIndex;
		}
		if (t <= knotVector[degree])
		{
			return degree;
		}
		int low = degree;
		int high = lastIndex + 1;
		int middle = (low + high) / 2;
		while (t < knotVector[middle] || t >= knotVector[middle + 1])
		{
			if (t >= knotVector[middle])
			{
				low = middle;
			}
			else
			{
				high = middle;
			}
			middle = (low + high) / 2;
		}
		return middle;
	}

	/// <summary>
	/// Builds the basis triangularly, raising the degree by one per pass. left[i] is t minus an
	/// earlier knot and right[i] is a later knot minus t. For degree 1, span 3 and t = 1.5 on the
	/// knots above: left = right = 0.5, temp = 1, and the basis becomes {0.5, 0.5}.
	/// </summary>
	private static double[] ComputeBasis(double t, int span, int degree, double[] knotVector)
	{
		double[] basis = new double[degree + 1];
		double[] left = new double[degree + 1];
		double[] right = new double[degree + 1];
		basis[0] = 1;
		for (int i = 1; i <= degree; i++)
		{
			left[i] = t - knotVector[span + 1 - i];
			right[i] = knotVector[span + i] - t;
			double saved = 0;
			for (int j = 0; j < i; j++)
			{
				double temp = basis[j] / (right[j + 1] + left[i - j]);
				basis[j] = saved + right[j + 1] * temp;
				saved = left[i - j] * temp;
			}
			basis[i] = saved;
		}
		return basis;
	}
}
