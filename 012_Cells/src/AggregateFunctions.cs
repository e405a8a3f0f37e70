/*
 * Computes spreadsheet-style aggregates over an ArrayList of boxed doubles: count, sum, min, max,
 * product, average, variance and standard deviation. Evaluate picks a helper by function kind, and
 * each helper walks the list once. The variance and standard-deviation helpers keep the same
 * running sum and sum of squares. Empty input either returns an empty sentinel at once or, with
 * errorOnEmpty set, goes on to the helpers, which return their own empty value or an error.
 */
using System.Collections;

internal sealed class AggregateFunctions
{
	/// <summary>
	/// count comes in apart from values, so Count reports count while CountA reports values.Count,
	/// and the two can differ. When count is zero and errorOnEmpty is false, every function returns
	/// Empty2 before the switch is reached.
	/// </summary>
	internal static Cell2 Evaluate(ColumnInfo function, int count, ArrayList values, bool errorOnEmpty)
	{
		if (count == 0 && !errorOnEmpty)
		{
			return ArgumentSentinels.Empty2;
		}
		switch (function)
		{
		case ColumnInfo.Count:
			return ValueFactory2.CreateIntValue(count);
		case ColumnInfo.CountA:
			return ValueFactory2.CreateIntValue(values.Count);
		case ColumnInfo.Sum:
			return new NumberValue(ComputeSum(values));
		case ColumnInfo.Max:
			return ComputeMax(values);
		case ColumnInfo.Min:
			return ComputeMin(values);
		case ColumnInfo.Product:
			return ComputeProduct(values);
		case ColumnInfo.StDev:
			return SampleStdDev(values);
		case ColumnInfo.StDevP:
			return PopulationStdDev(values);
		case ColumnInfo.Var:
			return SampleVariance(values);
		case ColumnInfo.VarP:
			return PopulationVariance(values);
		default:
			return ArgumentSentinels.Empty2;
		case ColumnInfo.Average:
			return ComputeAverage(values, errorOnEmpty);
		}
	}

	private static double ComputeSum(ArrayList a)
	{
		double num = 0.0;
		for (int i = 0; i < a.Count; i++)
		{
			// Every element must be a boxed double, because an unboxing cast fails for any other
			// boxed type, including int.
			num += (double)a[i];
		}
		return num;
	}

	private static Cell2 ComputeMax(ArrayList a)
	{
		// An empty list gives NumberValue.axds rather than an error; ComputeMin and ComputeProduct
		// do the same.
		if (a.Count == 0)
		{
			return NumberValue.axds;
		}
		double num = (double)a[0];
		for (int i = 1; i < a.Count; i++)
		{
			if ((double)a[i] > num)
			{
				num = (double)a[i];
			}
		}
		return new NumberValue(num);
	}

	private static Cell2 ComputeMin(ArrayList a)
	{
		if (a.Count == 0)
		{
			return NumberValue.axds;
		}
		double num = (double)a[0];
		for (int i = 1; i < a.Count; i++)
		{
			if ((double)a[i] < num)
			{
				num = (double)a[i];
			}
		}
		return new NumberValue(num);
	}

	private static Cell2 ComputeProduct(ArrayList a)
	{
		if (a.Count == 0)
		{
			return NumberValue.axds;
		}
		double num = 1.0;
		for (int i = 0; i < a.Count; i++)
		{
			num *= (double)a[i];
		}
		return new NumberValue(num);
	}

	/// <summary>
	/// Uses (n·Σx² − (Σx)²) / n². For 1, 2, 3: n=3, Σx=6, Σx²=14, so (42 − 36) / 9 ≈ 0.667, whose
	/// square root is ≈ 0.816.
	/// </summary>
	private static Cell2 PopulationStdDev(ArrayList a)
	{
		if (a.Count < 1)
		{
			return ErrorValue.DivByZero;
		}
		double num = 0.0;
		double num2 = 0.0;
		double count = a.Count;
		for (int i = 0; i < a.Count; i++)
		{
			double num3 = (double)a[i];
			num += num3;
			num2 += num3 * num3;
		}
		return new NumberValue(System.Math.Sqrt((count * num2 - num * num) / (count * count)));
	}

	private static Cell2 PopulationVariance(ArrayList a)
	{
		if (a.Count < 1)
		{
			return ErrorValue.DivByZero;
		}
		double num = 0.0;
		double num2 = 0.0;
		double count = a.Count;
		for (int i = 0; i < a.Count; i++)
		{
			double num3 = (double)a[i];
			num += num3;
			num2 += num3 * num3;
		}
		return new NumberValue((count * num2 - num * num) / (count * count));
	}

	private static Cell2 SampleVariance(ArrayList a)
	{
		// At least two values are needed because the divisor n(n−1) is zero for one value, so
		// fewer give DivByZero.
		if (a.Count < 2)
		{
			return ErrorValue.DivByZero;
		}
		double num = 0.0;
		double num2 = 0.0;
		double count = a.Count;
		for (int i = 0; i < a.Count; i++)
		{
			double num3 = (double)a[i];
			num += num3;
			num2 += num3 * num3;
		}
		// For 1, 2, 3: (3·14 − 36) / (3·2) = 1.
		return new NumberValue((count * num2 - num * num) / (count * (count - 1.0)));
	}

	private static Cell2 ComputeAverage(ArrayList a, bool errorOnEmpty)
	{
		// values can be empty even when Evaluate's count is not zero. With errorOnEmpty set this
		// gives NotAvailable, and without it axds.
		if (a.Count == 0)
		{
			if (errorOnEmpty)
			{
				return ErrorValue.NotAvailable;
			}
			return NumberValue.axds;
		}
		double num = 0.0;
		for (int i = 0; i < a.Count; i++)
		{
			num += (double)a[i];
		}
		return new NumberValue(num / (double)a.Count);
	}

	private static Cell2 SampleStdDev(ArrayList a)
	{
		if (a.Count < 2)
		{
			return ErrorValue.DivByZero;
		}
		double num = 0.0;
		double num2 = 0.0;
		double count = a.Count;
		for (int i = 0; i < a.Count; i++)
		{
			double num3 = (double)a[i];
			num += num3;
			num2 += num3 * num3;
		}
		return new NumberValue(System.Math.Sqrt((count * num2 - num * num) / (count * (count - 1.0))));
	}
}
