/*
 * Stores a tridiagonal matrix as three arrays of equal length and solves it with the Thomas
 * algorithm. A forward sweep computes modified upper coefficients and right-hand values, and back
 * substitution then produces the solution.
 */
using System;

internal sealed class TridiagonalSolver
{
	public float[] Lower;

	public float[] Diagonal;

	public float[] Upper;

	public TridiagonalSolver(int size)
	{
		Lower = new float[size];
		Diagonal = new float[size];
		Upper = new float[size];
	}

	public int GetSize()
	{
		if (Lower == null)
		{
			return 0;
		}
		return Lower.Length;
	}

	/// <summary>
	/// Row minus column picks the band: 0 is Diagonal[row], -1 (column row+1) is Upper[row] and 1
	/// (column row-1) is Lower[row]. Any other cell reads as 0, and writing one throws.
	/// </summary>
	public float this[int row, int column]
	{
		get
		{
			switch (row - column)
			{
			case 0:
				return Diagonal[row];
			case -1:
				return Upper[row];
			case 1:
				return Lower[row];
			default:
				return 0f;
			}
		}
		set
		{
			switch (row - column)
			{
			case 0:
				Diagonal[row] = value;
				break;
			case -1:
				Upper[row] = value;
				break;
			case 1:
				Lower[row] = value;
				break;
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923304815));
			}
		}
	}

	public float[] Solve(float[] rightSide)
	{
		int num = GetSize();
		if (rightSide.Length != num)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923304873));
		}
		float[] array = new float[num];
		// No pivoting is done, so every diagonal value left after elimination must stay nonzero;
		// otherwise the float divisions fill the result with infinities or NaN.
		array[0] = Upper[0] / Diagonal[0];
		for (int i = 1; i < num; i++)
		{
			array[i] = Upper[i] / (Diagonal[i] - array[i - 1] * Lower[i]);
		}
		float[] array2 = new float[num];
		array2[0] = rightSide[0] / Diagonal[0];
		for (int j = 1; j < num; j++)
		{
			array2[j] = (rightSide[j] - array2[j - 1] * Lower[j]) / (Diagonal[j] - array[j - 1] * Lower[j]);
		}
		float[] array3 = new float[num];
		array3[num - 1] = array2[num - 1];
		for (int num2 = num - 2; num2 >= 0; num2--)
		{
			array3[num2] = array2[num2] - array[num2] * array3[num2 + 1];
		}
		return array3;
	}
}
