using System;

internal sealed class CosineTable : ValueEvaluatorBase
{
	/// <summary>
	/// 8 by 8 values indexed by u plus v times 8.
	/// </summary>
	private static readonly double[] table = new double[64]
	{
		1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 0.9807853, 0.8314696,
		0.5555702, 0.1950903, -0.1950903, -0.5555702, -0.8314696, -0.9807853,
		0.9238795, 0.3826834, -0.3826834, -0.9238795, -0.9238795, -0.3826834,
		0.3826834, 0.9238795, 0.8314696, -0.1950903, -0.9807853, -0.5555702,
		0.5555702, 0.9807853, 0.1950903, -0.8314696, 0.7071068, -0.7071068,
		-0.7071068, 0.7071068, 0.7071068, -0.7071068, -0.7071068, 0.7071068, 0.5555702, -0.9807853,
		0.1950903, 0.8314696, -0.8314696, -0.1950903, 0.9807853, -0.5555702, 0.3826834, -0.9238795,
		0.9238795, -0.3826834, -0.3826834, 0.9238795, -0.9238795, 0.3826834, 0.1950903, -0.5555702, 0.8314696, -0.9807853,
		0.9807853, -0.8314696, 0.5555702, -0.1950903
	};

	public CosineTable()
	{
	}

	/// <summary>
	/// Gets the table value
	/// </summary>
	/// <param name="u">Column index.</param>
	/// <param name="v">Row index.</param>
	/// <returns>The table value</returns>
	public static double GetTableValue(int u, int v)
	{
		// An index outside 0 to 63 throws IndexOutOfRangeException, rethrown as is.
		try
		{
			return table[u + v * 8];
		}
		catch (IndexOutOfRangeException)
		{
			throw;
		}
	}

	/// <summary>
	/// Gets the cosine.
	/// </summary>
	/// <param name="x">The x argument of function.</param>
	/// <param name="u">The u.</param>
	/// <param name="v">The v.</param>
	/// <returns>
	/// The arguments values.
	/// </returns>
	public double Evaluate(int x, int u, int v)
	{
		// Values are fetched by an (x, u, v) key from the base evaluator, not from the table.
		DctBasisKey key = new DctBasisKey(x, u, v);
		return (double)GetValue(key);
	}
}
