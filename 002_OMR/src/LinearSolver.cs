/*
 * Solves a square linear system A x = b by LU decomposition, followed by pivot swaps, forward
 * substitution and back substitution. SolveLinearSystem factors a of order m and copies b, leaving
 * the caller's array unchanged. It then solves the copy in place for one right-hand side.
 */
using System;

internal static class LinearSolver
{
	internal static double[] SolveLinearSystem(double[] a, double[] b, int m)
	{
		LuDecomposition luDecomposition = new LuDecomposition(a, m);
		double[] array = new double[b.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = b[i];
		}
		LUDecompose(1, luDecomposition.GetLu(), m, luDecomposition.GetPivots(), array);
		return array;
	}

	private static void LUDecompose(
		int nbcol, double[] lum, int n, int[] indx, double[] b)
	{
		CheckParameters(lum, indx, b, n);
		// Pivot interchanges run in order k = 0..n-1, each swapping entry k with entry indx[k].
		// The order matters, because later swaps act on entries that were already swapped.
		for (int k = 0; k < indx.Length; k = checked(k + 1))
		{
			if (indx[k] == k)
			{
				continue;
			}
			int num = indx[k];
			checked
			{
				for (int i = 0; i < nbcol; i++)
				{
					int num2 = i * n;
					int num3 = num2 + num;
					int num4 = num2 + k;
					double num5 = b[num3];
					b[num3] = b[num4];
					b[num4] = num5;
				}
			}
		}
		checked
		{
			// Forward substitution with a unit lower factor reads lum element (row, col) at row +
			// col * n and does no division, since the diagonal is taken as one.
			for (int num6 = 0; num6 < n; num6++)
			{
				int num7 = num6 * n;
				for (int j = num6 + 1; j < n; j++)
				{
					for (int l = 0; l < nbcol; l++)
					{
						int num8 = l * n;
						b[j + num8] -= b[num6 + num8] * lum[j + num7];
					}
				}
			}
			// Back substitution runs from the last row up. Each step divides by the upper factor's
			// diagonal, then removes that unknown from every row above. A zero diagonal yields
			// infinite or NaN entries, because double division does not throw.
			for (int num9 = n - 1; num9 >= 0; num9--)
			{
				int num10 = num9 + num9 * n;
				for (int m = 0; m < nbcol; m++)
				{
					b[num9 + m * n] /= lum[num10];
				}
				num10 = num9 * n;
				for (int num11 = 0; num11 < num9; num11++)
				{
					for (int num12 = 0; num12 < nbcol; num12++)
					{
						int num13 = num12 * n;
						b[num11 + num13] -= b[num9 + num13] * lum[num11 + num10];
					}
				}
			}
		}
	}

	private static void CheckParameters(
		double[] lum, int[] indx, double[] b, int n)
	{
		if (lum == null)
		{
			throw new ArgumentNullException(StringResolver.Lookup(-1098468155));
		}
		if (indx == null)
		{
			throw new ArgumentNullException(StringResolver.Lookup(-1098468146));
		}
		if (b == null)
		{
			throw new ArgumentNullException(StringResolver.Lookup(-1098468141));
		}
		if (lum.Length != n * n)
		{
			throw new ArgumentException(
				StringResolver.Lookup(-1098468176), StringResolver.Lookup(-1098466524));
		}
		if (indx.Length != n)
		{
			throw new ArgumentException(
				StringResolver.Lookup(-1098468176), StringResolver.Lookup(-1098466519));
		}
		// b is overwritten while lum is read, so the two must be distinct arrays.
		if (lum == b)
		{
			throw new ArgumentException(StringResolver.Lookup(-1098466510));
		}
	}
}
