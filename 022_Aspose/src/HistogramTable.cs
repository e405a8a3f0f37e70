/*
 * Holds a rows-by-columns grid of ints. It fills the grid with scaled values and answers sums,
 * maxima and point lookups. GetCachedValue wraps the base class's Evaluate in a small cache tied
 * to one column.
 */
using System;

/// <summary>
/// Table of integer values with cached evaluation results.
/// </summary>
internal sealed class HistogramTable : ValueEvaluatorBase
{
	private readonly int columnCount;
	private readonly int scale;
	/// <summary>
	/// Slot 0 holds the column the cache was created for, and slot line + 1 holds the value for
	/// that line.
	/// </summary>
	private double[] cachedValues;
	private int[][] table;
	private int rowLimit;

	public HistogramTable(int rows, int columns, int scale)
	{
		this.SetTable(new int[rows][]);
		for (int i = 0; i < rows; i++)
		{
			this.GetTable()[i] = new int[columns];
		}

		this.SetRowLimit(rows);
		this.columnCount = columns;
		this.scale = scale;
	}

	/// <summary>
	/// Gets values matrix
	/// </summary>
	public int[][] GetTable()
	{
		return this.table;
	}

	private void SetTable(int[][] value)
	{
		this.table = value;
	}

	/// <summary>
	/// Gets the largest stored value
	/// </summary>
	public int GetMaximum()
	{
		// Starts at 0, so a table of only negative values reports 0; the column count is taken
		// from row 0.
		int count = 0;
		for (int i = 0; i < this.GetTable().GetLength(0); i++)
		{
			for (int j = 0; j < this.GetTable()[0].Length; j++)
			{
				if (this.GetTable()[i][j] > count)
				{
					count = this.GetTable()[i][j];
				}
			}
		}

		return count;
	}

	/// <summary>
	/// Gets the sum of all stored values
	/// </summary>
	public int GetTotal()
	{
		int count = 0;
		for (int i = 0; i < this.GetTable().GetLength(0); i++)
		{
			for (int j = 0; j < this.GetTable()[0].Length; j++)
			{
				count += this.GetTable()[i][j];
			}
		}

		return count;
	}

	/// <summary>
	/// Gets the rows count
	/// </summary>
	public int GetRowLimit()
	{
		return this.rowLimit;
	}

	private void SetRowLimit(int value)
	{
		this.rowLimit = value;
	}

	public void SetValue(int line, int column, double value)
	{
		if (line > this.GetRowLimit())
		{
			throw new IndexOutOfRangeException(StringTable.DecodeString(2109615477));
		}

		if (column > this.columnCount)
		{
			throw new IndexOutOfRangeException(StringTable.DecodeString(2109615263));
		}

		// Stored as value / 64 * scale truncated to int, so value 128 with scale 10 stores 20.
		this.GetTable()[line][IndexMath.ToIndex(column)] = (int)(value / 64d * this.scale);
	}

	public double GetCachedValue(int line, int column)
	{
		if (this.cachedValues == null)
		{
			this.cachedValues = new double[5000];
			this.cachedValues[0] = column;
		}

		ScaleRatio ratio = new ScaleRatio(line, column);
		double value = 0;
		// The cache serves only the first column it saw and lines below 4999; every other call
		// evaluates afresh.
		bool isTempValueSet = this.cachedValues.Length > line + 1 && (int)this.cachedValues[0] == column;
		if (isTempValueSet)
		{
			value = this.cachedValues[line + 1];
		}

		// A cached 0 counts as missing, so a result of 0 is evaluated again on every call.
		if (value == 0)
		{
			value = (double)this.Evaluate(ratio);

			if (isTempValueSet)
			{
				this.cachedValues[line + 1] = value;
			}
		}

		return value;
	}

	public int[] GetValues(int[] points)
	{
		var results = new int[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			int point = IndexMath.ToIndex(points[i]);
			// Entry i reads row i. Rows past the row limit or columns out of range leave 0 in the
			// result.
			if (i < this.GetRowLimit() && point < this.columnCount)
			{
				results[i] = this.GetTable()[i][point];
			}
		}

		return results;
	}
}
