/*
 * Compares TablePair values in either order, so (A, B) equals (B, A) when points match within the
 * tolerance, 0.001 by default.
 */
using System.Collections.Generic;

internal sealed class PointPairComparer : IEqualityComparer<TablePair>
{
	private double tolerance;

	private ToleranceVectorComparer comparer;

	internal PointPairComparer(double a = 0.001)
	{
		tolerance = a;
		comparer = new ToleranceVectorComparer(tolerance);
	}

	public bool Equals(TablePair a, TablePair b)
	{
		return comparer.Equals(a.First, b.First) && comparer.Equals(a.Second, b.Second) || comparer.Equals(a.First, b.Second) && comparer.Equals(a.Second, b.First);
	}

	public int GetHashCode(TablePair a)
	{
		int num = 391;
		// XOR is symmetric, so swapped pairs hash alike, as Equals requires.
		num = (num + (comparer.GetHashCode(a.First) ^ comparer.GetHashCode(a.Second))) * 23;
		return num;
	}
}
