/*
 * Scores string similarity with an alignment table. Each cell passes 0, its neighbours minus
 * gapPenalty, and the diagonal plus the cost model's bekx(s, i, t, j) to MathHelper.csze, and the
 * largest cell seen is tracked. ComputeRatio returns that largest cell, and ComputeScore divides
 * it by the shorter length times the larger of bekx() and the negated gap penalty. ComputeDistance
 * ignores content and depends only on the two lengths.
 */
using static System.Math;

internal sealed class WeightedEditDistance : StringMetric
{
	private CostFunction costModel;

	private double gapPenalty;

	/// <summary>
	/// Defaults are a gap penalty of 0.5 and a DefaultCostFunction.
	/// </summary>
	public WeightedEditDistance()
		: this(0.5, new DefaultCostFunction())
	{
	}

	public WeightedEditDistance(CostFunction substitutionCost)
		: this(0.5, substitutionCost)
	{
	}

	public WeightedEditDistance(double deletionCost)
		: this(deletionCost, new DefaultCostFunction())
	{
	}

	public WeightedEditDistance(double deletionCost, CostFunction substitutionCost)
	{
		SetGapPenalty(deletionCost);
		SetCostModel(substitutionCost);
	}

	public override double ComputeScore(string s, string t)
	{
		// Null input scores 0, while a zero divisor, such as one empty string, scores 1.
		if (s == null || t == null)
		{
			return 0.0;
		}
		double num = ComputeRatio(s, t);
		double num2 = Min(s.Length, t.Length);
		// The scale is the larger of bekx() and -gapPenalty; with bekx() 1 and lengths 3 and 5,
		// the divisor is 3.
		if (GetCostModel().bekx() > -GetGapPenalty())
		{
			num2 *= GetCostModel().bekx();
		}
		else
		{
			num2 *= 0.0 - GetGapPenalty();
		}
		if (num2 == 0.0)
		{
			return 1.0;
		}
		return num / num2;
	}

	public override double ComputeDistance(string s, string t)
	{
		if (s != null && t != null)
		{
			double num = s.Length;
			double num2 = t.Length;
			// Depends only on the lengths: 3 and 4 give (12 + 3 + 4) times the constant, about
			// 0.00306.
			return (num * num2 + num + num2) * 0.0001610000035725534;
		}
		return 0.0;
	}

	public override double ComputeRatio(string s, string t)
	{
		if (s == null || t == null)
		{
			return 0.0;
		}
		int num = s.Length;
		int num2 = t.Length;
		// With an empty side the result is the other length, not a table score; "" and "abc" give
		// 3.
		if (num == 0)
		{
			return num2;
		}
		if (num2 == 0)
		{
			return num;
		}
		// Jagged table of len(s) by len(t), so memory grows with the product of the two lengths.
		double[][] array = new double[num][];
		for (int i = 0; i < num; i++)
		{
			array[i] = new double[num2];
		}
		double num3 = 0.0;
		// First column: each cell comes from the cell above minus the gap penalty, and from the
		// cost of s[j] against t[0].
		for (int j = 0; j < num; j++)
		{
			double num4 = GetCostModel().bekx(s, j, t, 0);
			if (j == 0)
			{
				array[0][0] = MathHelper.csze(0.0, 0.0 - GetGapPenalty(), num4);
			}
			else
			{
				array[j][0] = MathHelper.csze(0.0, array[j - 1][0] - GetGapPenalty(), num4);
			}
			if (array[j][0] > num3)
			{
				num3 = array[j][0];
			}
		}
		// First row, built the same way along t; cell [0][0] is recomputed here with the same
		// arguments as in the first loop.
		for (int k = 0; k < num2; k++)
		{
			double num5 = GetCostModel().bekx(s, 0, t, k);
			if (k == 0)
			{
				array[0][0] = MathHelper.csze(0.0, 0.0 - GetGapPenalty(), num5);
			}
			else
			{
				array[0][k] = MathHelper.csze(0.0, array[0][k - 1] - GetGapPenalty(), num5);
			}
			if (array[0][k] > num3)
			{
				num3 = array[0][k];
			}
		}
		for (int l = 1; l < num; l++)
		{
			for (int m = 1; m < num2; m++)
			{
				double num6 = GetCostModel().bekx(s, l, t, m);
				// Interior cells take csze of 0, the upper and left cells each minus the gap
				// penalty, and the diagonal plus the cost.
				array[l][m] = MathHelper.csze(0.0, array[l - 1][m] - GetGapPenalty(), array[l][m - 1] - GetGapPenalty(), array[l - 1][m - 1] + num6);
				if (array[l][m] > num3)
				{
					num3 = array[l][m];
				}
			}
		}
		// The best cell anywhere in the table is returned, not the bottom-right one.
		return num3;
	}

	public CostFunction GetCostModel()
	{
		return costModel;
	}

	public void SetCostModel(CostFunction value)
	{
		costModel = value;
	}

	public double GetGapPenalty()
	{
		return gapPenalty;
	}

	public void SetGapPenalty(double value)
	{
		gapPenalty = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Label()
	{
		return jqq.cgza(1246200930);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Tag()
	{
		return jqq.cgza(1246200834);
	}
}
