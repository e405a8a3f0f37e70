/// <summary>
/// Stores a fixed rows-by-columns grid of doubles as one array per row. It offers a whole-grid
/// maximum and sum, scaled writes, a per-row column pick and a conversion to non-negative integers.
/// </summary>
internal sealed class DoubleMatrix
{
	private readonly int rows;

	private readonly int columns;

	private double[][] data;

	public DoubleMatrix(int rowCount, int columnCount)
	{
		this.SetData(new double[rowCount][]);
		for (int i = 0; i < rowCount; i++)
		{
			this.GetData()[i] = new double[columnCount];
		}
		this.rows = rowCount;
		this.columns = columnCount;
	}

	public double[][] GetData()
	{
		return this.data;
	}

	private void SetData(double[][] value)
	{
		this.data = value;
	}

	public double Max()
	{
		// Because the search starts from zero, a grid whose values are all negative or zero
		// reports 0.
		double max = 0.0;
		for (int i = 0; i < this.GetData().GetLength(0); i++)
		{
			for (int j = 0; j < this.GetData()[0].Length; j++)
			{
				if (this.GetData()[i][j] > max)
				{
					max = this.GetData()[i][j];
				}
			}
		}
		return max;
	}

	public double Sum()
	{
		double sum = 0.0;
		for (int i = 0; i < this.GetData().GetLength(0); i++)
		{
			for (int j = 0; j < this.GetData()[0].Length; j++)
			{
				sum += this.GetData()[i][j];
			}
		}
		return sum;
	}

	public void SetValue(int row, int column, double value, int divisor)
	{
		if (row > this.rows)
		{
			throw new System.IndexOutOfRangeException(StringTable.DecodeString(2109615477));
		}
		if (column > this.columns)
		{
			throw new System.IndexOutOfRangeException(StringTable.DecodeString(2109615263));
		}
		// The column index passes through IndexMath.aidz first, and the stored value is value /
		// divisor computed in double arithmetic.
		this.GetData()[row][IndexMath.aidz(column)] = value / (double)divisor;
	}

	public double WeightedSquaredError(double value, int position, int weight, int step)
	{
		// Example: value 7.5, position 10, weight 2 and step 3 give quotient 10 / 6 = 1 and
		// difference 7.5 - 3 = 4.5, so the result is 2 × 20.25 = 40.5.
		int quotient = position / (step << 1);
		double difference = value - (double)(step * quotient);
		return (double)weight * difference * difference;
	}

	public double[] SelectColumns(int[] selection)
	{
		double[] result = new double[selection.Length];
		for (int i = 0; i < selection.Length; i++)
		{
			int column = IndexMath.aidz(selection[i]);
			// Row i is paired with the i-th selection, and any pair that falls outside the grid
			// leaves its result at 0.
			if (i < this.rows && column < this.columns)
			{
				result[i] = this.GetData()[i][column];
			}
		}
		return result;
	}

	public int[][] ToScaledIntegers()
	{
		int[][] result = new int[this.rows][];
		for (int i = 0; i < this.rows; i++)
		{
			result[i] = new int[this.columns];
		}
		// Scales 5000, 4000, 3000, 2000, 1000 and 0 are tried in turn, with 0 raised to 1 in
		// TryScale. The first scale that produces no negative product wins.
		for (int scale = 5000; scale >= 0; scale -= 1000)
		{
			if (this.TryScale(ref result, scale))
			{
				return result;
			}
		}
		throw new Aspose.PSD.CoreExceptions.DataMissmatchError(StringTable.DecodeString(2109615315));
	}

	private bool TryScale(ref int[][] result, int scale)
	{
		if (scale == 0)
		{
			scale++;
		}
		for (int i = 0; i < this.rows; i++)
		{
			for (int j = 0; j < this.columns; j++)
			{
				int value = (int)(this.GetData()[i][j] * (double)scale);
				if (value < 0)
				{
					return false;
				}
				result[i][j] = value;
			}
		}
		return true;
	}
}
