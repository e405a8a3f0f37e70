/*
 * Numeric helpers over two layouts: rectangular double[,] arrays, and flat row-major double[]
 * arrays whose sizes are passed alongside, where element (r, c) sits at r * columns + c. The [,]
 * methods return scalars or new arrays and leave the input unchanged, and the methods share no
 * state.
 */
using System;

internal static class MatrixMath
{
	/// <summary>
	/// Each interior cell becomes the median of its 3x3 neighbourhood, and the border rows and
	/// columns keep their cloned values, so a matrix with fewer than three rows or columns comes
	/// back as a plain copy. window is a scratch buffer that gets overwritten. It needs exactly
	/// nine elements, because Array.Sort sorts all of it and index 4 is the median only of nine.
	/// </summary>
	public static double[,] ApplyMedianFilter(double[,] matrix, double[] window)
	{
		int lastRow = matrix.GetLength(0) - 1;
		int lastColumn = matrix.GetLength(1) - 1;
		// Reading neighbours from matrix but writing to result keeps already filtered values out
		// of later windows.
		double[,] result = (double[,])matrix.Clone();
		for (int i = 1; i < lastRow; i++)
		{
			int above = i - 1;
			int below = i + 1;
			for (int j = 1; j < lastColumn; j++)
			{
				int left = j - 1;
				int right = j + 1;
				window[0] = matrix[above, left];
				window[1] = matrix[above, j];
				window[2] = matrix[above, right];
				window[3] = matrix[i, left];
				window[4] = matrix[i, j];
				window[5] = matrix[i, right];
				window[6] = matrix[below, left];
				window[7] = matrix[below, j];
				window[8] = matrix[below, right];
				Array.Sort<double>(window);
				result[i, j] = window[4];
			}
		}
		return result;
	}

	public static double[,] ResampleArea(double[,] matrix, int rowCount, int columnCount)
	{
		int rows = matrix.GetLength(0);
		// Taking 1E-05 off the size keeps the last output cell's end just below the source edge,
		// so bottomRow and rightColumn stay in range. For example, resampling 4 columns to 3 gives
		// a step near 1.33333 and a last end near 3.99999, so rightColumn is 3, not 4.
		double columnStep = ((double)matrix.GetLength(1) - 1E-05) / (double)columnCount;
		double rowStep = ((double)rows - 1E-05) / (double)rowCount;
		double[,] result = new double[rowCount, columnCount];
		for (int i = 0; i < rowCount; i++)
		{
			double rowStart = (double)i * rowStep;
			double rowEnd = (double)(i + 1) * rowStep;
			// Splits the span into a partial top row, whole rows and a partial bottom row. For
			// rowStart 1.333 and rowEnd 2.667 this gives topRow 1, firstFullRow 2, bottomRow 2,
			// fullRows 0 and both parts 0.667, and a whole-number rowStart gives topPart 0.
			int topRow = (int)rowStart;
			int firstFullRow = ((double)topRow < rowStart) ? (topRow + 1) : topRow;
			int bottomRow = (int)rowEnd;
			int fullRows = bottomRow - firstFullRow;
			double topPart = (double)firstFullRow - rowStart;
			double bottomPart = rowEnd - (double)bottomRow;
			for (int j = 0; j < columnCount; j++)
			{
				double columnStart = (double)j * columnStep;
				double columnEnd = (double)(j + 1) * columnStep;
				int leftColumn = (int)columnStart;
				int firstFullColumn = ((double)leftColumn < columnStart) ? (leftColumn + 1) : leftColumn;
				int rightColumn = (int)columnEnd;
				int fullColumns = rightColumn - firstFullColumn;
				double leftPart = (double)firstFullColumn - columnStart;
				double rightPart = columnEnd - (double)rightColumn;
				// The nine weights are overlap areas. They sum to (topPart + fullRows +
				// bottomPart) * (leftPart + fullColumns + rightPart), which works out to rowStep *
				// columnStep.
				double topLeftWeight = topPart * leftPart;
				double topWeight = topPart * (double)fullColumns;
				double topRightWeight = topPart * rightPart;
				double leftWeight = (double)fullRows * leftPart;
				double centerWeight = (double)fullRows * (double)fullColumns;
				double rightWeight = (double)fullRows * rightPart;
				double bottomLeftWeight = bottomPart * leftPart;
				double bottomWeight = bottomPart * (double)fullColumns;
				double bottomRightWeight = bottomPart * rightPart;
				double topLeft = matrix[topRow, leftColumn] * topLeftWeight;
				double topRight = matrix[topRow, rightColumn] * topRightWeight;
				double bottomLeft = matrix[bottomRow, leftColumn] * bottomLeftWeight;
				double bottomRight = matrix[bottomRow, rightColumn] * bottomRightWeight;
				double topSum = 0.0;
				double leftSum = 0.0;
				double centerSum = 0.0;
				double rightSum = 0.0;
				double bottomSum = 0.0;
				for (int k = firstFullRow; k < bottomRow; k++)
				{
					leftSum += matrix[k, leftColumn];
					rightSum += matrix[k, rightColumn];
					for (int l = firstFullColumn; l < rightColumn; l++)
					{
						centerSum += matrix[k, l];
					}
				}
				for (int l = firstFullColumn; l < rightColumn; l++)
				{
					topSum += matrix[topRow, l];
					bottomSum += matrix[bottomRow, l];
				}
				topSum *= topPart;
				leftSum *= leftPart;
				rightSum *= rightPart;
				bottomSum *= bottomPart;
				double totalWeight = topLeftWeight + topWeight + topRightWeight + leftWeight + centerWeight + rightWeight + bottomLeftWeight + bottomWeight + bottomRightWeight;
				double total = topLeft + topSum + topRight + leftSum + centerSum + rightSum + bottomLeft + bottomSum + bottomRight;
				// Dividing the weighted sum by the covered area gives the area average. For one
				// row [a b c d] resampled to 3 columns, cell 0 is (a + 0.333b) / 1.333 and cell 1
				// is (b + c) * 0.667 / 1.333.
				result[i, j] = total / totalWeight;
			}
		}
		return result;
	}

	/// <summary>
	/// Element (i, j) at i * columns + j moves to j * rows + i, so in a 2 x 3 matrix index 2 moves
	/// to index 4. Only the first rows * columns values are read, and the result always has
	/// matrix.Length elements.
	/// </summary>
	public static double[] Transpose(double[] matrix, int rows, int columns)
	{
		double[] result = new double[matrix.Length];
		for (int i = 0; i < rows; i++)
		{
			int rowOffset = i * columns;
			for (int j = 0; j < columns; j++)
			{
				int sourceIndex = rowOffset + j;
				int targetIndex = j * rows + i;
				result[targetIndex] = matrix[sourceIndex];
			}
		}
		return result;
	}

	/// <summary>
	/// The input is cloned so the caller's order is kept. An empty array throws, since there is
	/// no middle value. For example, {4,1,3,2} sorts to 1,2,3,4 and returns 2.5.
	/// </summary>
	public static double Median(double[] values)
	{
		double[] sorted = (double[])values.Clone();
		Array.Sort<double>(sorted);
		int middle = sorted.Length / 2;
		if (sorted.Length % 2 == 1)
		{
			return sorted[middle];
		}
		return (sorted[middle] + sorted[middle - 1]) / 2.0;
	}

	/// <summary>
	/// An empty matrix returns double.MaxValue, and NaN entries are never picked because every
	/// comparison with NaN is false.
	/// </summary>
	public static double Minimum(double[,] matrix)
	{
		int rows = matrix.GetLength(0);
		int columns = matrix.GetLength(1);
		double minimum = double.MaxValue;
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				double value = matrix[i, j];
				bool isSmaller = value < minimum;
				if (isSmaller)
				{
					minimum = value;
				}
			}
		}
		return minimum;
	}

	/// <summary>
	/// The same rules apply here, with double.MinValue returned for an empty matrix.
	/// </summary>
	public static double Maximum(double[,] matrix)
	{
		int rows = matrix.GetLength(0);
		int columns = matrix.GetLength(1);
		double maximum = double.MinValue;
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				double value = matrix[i, j];
				bool isLarger = value > maximum;
				if (isLarger)
				{
					maximum = value;
				}
			}
		}
		return maximum;
	}

	public static double[,] Subtract(double[,] matrix, double value)
	{
		int rows = matrix.GetLength(0);
		int columns = matrix.GetLength(1);
		double[,] result = new double[rows, columns];
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				result[i, j] = matrix[i, j] - value;
			}
		}
		return result;
	}

	/// <summary>
	/// Dividing doubles does not throw: a value of 0 gives infinities, or NaN where the element is
	/// also 0.
	/// </summary>
	public static double[,] Divide(double[,] matrix, double value)
	{
		int rows = matrix.GetLength(0);
		int columns = matrix.GetLength(1);
		double[,] result = new double[rows, columns];
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				result[i, j] = matrix[i, j] / value;
			}
		}
		return result;
	}

	/// <summary>
	/// Computes the row-major product of a leftRows x leftColumns matrix and a rightRows x
	/// rightColumns matrix, giving a leftRows x rightColumns result. Unequal inner sizes throw
	/// ArgumentException, but the array lengths are not checked against the sizes.
	/// </summary>
	public static double[] Multiply(double[] left, int leftRows, int leftColumns, double[] right, int rightRows, int rightColumns)
	{
		bool mismatch = leftColumns != rightRows;
		if (mismatch)
		{
			throw new ArgumentException();
		}
		double[] result = new double[leftRows * rightColumns];
		for (int i = 0; i < leftRows; i++)
		{
			for (int j = 0; j < rightColumns; j++)
			{
				double sum = 0.0;
				for (int k = 0; k < leftColumns; k++)
				{
					int leftIndex = i * leftColumns + k;
					int rightIndex = k * rightColumns + j;
					sum += left[leftIndex] * right[rightIndex];
				}
				int resultIndex = i * rightColumns + j;
				result[resultIndex] = sum;
			}
		}
		return result;
	}

	/// <summary>
	/// The block lands at the same row and column in target, and only the row stride differs, so
	/// target must be large enough to hold those positions at its own width of targetColumns.
	/// </summary>
	public static void CopySubmatrix(double[] source, int sourceColumns, double[] target, int targetColumns, int startRow, int rowCount, int startColumn, int columnCount)
	{
		for (int i = 0; i < rowCount; i++)
		{
			int row = startRow + i;
			for (int j = 0; j < columnCount; j++)
			{
				int column = startColumn + j;
				int sourceIndex = row * sourceColumns + column;
				int targetIndex = row * targetColumns + column;
				target[targetIndex] = source[sourceIndex];
			}
		}
	}
}
