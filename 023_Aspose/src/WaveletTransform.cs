/*
 * Splits an integer image one level into pair averages and half-differences. Each row is split
 * first, then each column of both halves, filling four bands of ceil(height/2) by ceil(width/2).
 * GetBand and SetBand reach the bands by name. Reconstruct reverses the steps, columns first and
 * then rows, and trims the padding that odd sizes add.
 */
using System;

/// Splits an image into four half-sized bands and rebuilds it from them.
internal sealed class WaveletTransform {
	internal WaveletTransform Next;
	/// <summary>
	/// Original size, kept so that Reconstruct can cut the doubled band size back: width 5 gives
	/// bands 3 wide, which merge to 6.
	/// </summary>
	private readonly int width;
	private readonly int height;
	private int[,] lowLow = new int[0, 0];
	private int[,] lowHigh = new int[0, 0];
	private int[,] highLow = new int[0, 0];
	private int[,] highHigh = new int[0, 0];

	internal WaveletTransform(int[,] image) {
		width = image.GetLength(1);
		height = image.GetLength(0);
		// The bands must exist before Decompose runs, because it writes into them column by
		// column.
		AllocateBands(Half(image.GetLength(1)), Half(image.GetLength(0)));
		Decompose(image);
	}

	protected internal int[,] Reconstruct() {
		int column, row;
		int[] merged;
		int bandColumns = lowLow.GetLength(1);
		int bandRows = lowLow.GetLength(0);
		int[,] low = new int[bandRows * 2, bandColumns];
		int[,] high = new int[bandRows * 2, bandColumns];
		for (column = 0; column < lowLow.GetLength(1); column++) {
			merged = Merge(GetColumn(lowLow, column),
				GetColumn(lowHigh, column));
			SetColumn(low, column, merged);
			merged = Merge(GetColumn(highLow, column),
				GetColumn(highHigh, column));
			SetColumn(high, column, merged);
		}
		int[,] result = new int[height, width];
		// low has bandRows*2 rows, which can be one more than height. Looping only to height drops
		// that padded row, and SetRow drops the padded last column.
		for (row = 0; row < height; row++) {
			int[] line =
				Merge(GetRow(low, row),
					GetRow(high, row));
			SetRow(result, row, line);
		}
		return result;
	}

	protected internal int[,] GetBand(string band) {
		// Returns the band array itself, not a copy, so changes made by the caller reach
		// Reconstruct. An unknown name throws.
		if (band == ResourceCache.Lookup(596650208)) {
			return lowLow;
		}
		if (band == ResourceCache.Lookup(596813605)) {
			return lowHigh;
		}
		if (band == ResourceCache.Lookup(596813610)) {
			return highLow;
		}
		if (band == ResourceCache.Lookup(596813587)) {
			return highHigh;
		}
		throw new ImageDataException(ResourceCache.Lookup(596813592) + band);
	}

	protected internal void SetBand(int[,] values, string band) {
		// Every band must keep the size of lowLow. This check runs before the name is matched, so
		// a wrong size throws even when the name is unknown.
		if (values.GetLength(0) !=
			lowLow.GetLength(0) ||
			values.GetLength(1) !=
			lowLow.GetLength(1
			)) {
			throw
				new ImageDataException(ResourceCache.Lookup(596813692));
		}
		if (band == ResourceCache.Lookup(596650208)) {
			lowLow = values;
			return;
		}
		if (band == ResourceCache.Lookup(596813605)) {
			lowHigh = values;
			return;
		}
		if (band == ResourceCache.Lookup(596813610)) {
			highLow = values;
			return;
		}
		if (band == ResourceCache.Lookup(596813587)) {
			highHigh = values;
			return;
		}
		throw new ImageDataException(ResourceCache.Lookup(596813592) + band);
	}

	private void AllocateBands(int bandWidth, int bandHeight) {
		highHigh = new int[bandHeight, bandWidth];
		highLow = new int[bandHeight, bandWidth];
		lowHigh = new int[bandHeight, bandWidth];
		lowLow = new int[bandHeight, bandWidth];
	}

	private void Decompose(int[,] image) {
		int column, row, rows;
		int[,] low;
		int columns = image.GetLength(1);
		rows = image.GetLength(0);
		low = new int[rows, Half(columns)];
		int[,] high = new int[rows, Half(columns)];
		int[] lowPart, highPart;
		for (row = 0; row < rows; row++) {
			int[] rowLow;
			int[] rowHigh;
			Split(GetRow(image, row), out rowLow, out rowHigh);
			SetRow(low, row, rowLow);
			SetRow(high, row, rowHigh);
		}
		// Halves the height, so lowLow holds averages in both directions and highHigh holds
		// half-differences in both.
		for (column = 0; column < low.GetLength(1); column++) {
			Split(GetColumn(low, column), out lowPart, out highPart);
			SetColumn(lowLow, column, lowPart);
			SetColumn(lowHigh, column, highPart);
			Split(GetColumn(high, column), out lowPart, out highPart);
			SetColumn(highLow, column, lowPart);
			SetColumn(highHigh, column, highPart);
		}
	}

	private int[] Merge(int[] low, int[] high) {
		if (low.Length != high.Length) {
			throw new ImageDataException(ResourceCache.Lookup(596813660));
		}
		// Each pair is rebuilt as low+high, then low-high: Split's low 4 and high 2 give back 6
		// and 2.
		int[] result = new int[low.Length * 2];
		for (int i = 0; i < low.Length; i++) {
			result[2 * i] = low[i] + high[i];
			result[2 * i + 1] = low[i] - high[i];
		}
		return result;
	}

	private void Split(int[] values, out int[] low, out int[] high) {
		int count = Half(values.Length);
		low = new int[count];
		high = new int[count];
		for (int i = 0; i < count; i++) {
			// With odd length, the last value pairs with itself, giving low equal to that value
			// and high 0; for example, 5 values yield 3 of each.
			int next = 2 * i + 1 >= values.Length
				? values[2 * i]
				: values[2 * i + 1];
			// Integer division truncates toward zero: the values 7 and 2 give low 4 and high 2.
			low[i] += (values[2 * i] + next) / 2;
			high[i] += (values[2 * i] - next) / 2;
		}
	}

	private int[] GetRow(int[,] matrix, int row) {
		int length = matrix.GetLength(1);
		int[] result = new int[length];
		for (int i = 0; i < length; i++) {
			result[i] = matrix[row, i];
		}
		return result;
	}

	private void SetRow(int[,] matrix, int row, int[] values) {
		int length = matrix.GetLength(1);
		// Longer input is accepted and its tail ignored, which is how Reconstruct drops odd-size
		// padding. Shorter input throws.
		if (values.Length < length) {
			throw
				new ImageDataException(ResourceCache.Lookup(596813465));
		}
		for (int i = 0; i < length; i++) {
			matrix[row, i] = values[i];
		}
	}

	private int[] GetColumn(int[,] matrix, int column) {
		int length = matrix.GetLength(0);
		int[] result = new int[length];
		for (int i = 0; i < length; i++) {
			result[i] = matrix[i, column];
		}
		return result;
	}

	private void SetColumn(int[,] matrix, int column, int[] values) {
		int length = matrix.GetLength(0);
		if (values.Length < length) {
			throw
				new ImageDataException(ResourceCache.Lookup(596813465));
		}
		for (int i = 0; i < length; i++) {
			matrix[i, column] = values[i];
		}
	}

	/// <summary>
	/// Rounds up, so 5 gives 3, 4 gives 2 and 0 gives 0.
	/// </summary>
	private int Half(int value) {
		return
			(int)
			System.Math.Ceiling(value / 2d);
	}
}
