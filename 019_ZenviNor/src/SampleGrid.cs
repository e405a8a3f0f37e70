/*
 * Holds a width-by-height grid of Complex samples, stored as one array per x index and filled
 * first with a single value. Fill and SetPixel both overwrite one sample by x then y. Prepare,
 * Flush, SetRow and Dispose do nothing.
 */
using System;

internal sealed class SampleGrid : IPixelBuffer, IDisposable
{
	private readonly Complex[][] samples;
	private int width;
	private int height;
	private long capacity;

	internal SampleGrid(int width, int height, Complex fillValue)
	{
		samples = new Complex[width][];
		for (int x = 0; x < width; x++)
		{
			samples[x] = new Complex[height];
			for (int y = 0; y < height; y++)
			{
				samples[x][y] = fillValue;
			}
		}
		SetWidth(width);
		SetHeight(height);
		SetCapacity(width * height);
	}

	public int GetWidth()
	{
		return width;
	}

	private void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	private void SetHeight(int value)
	{
		height = value;
	}

	public long GetCapacity()
	{
		return capacity;
	}

	private void SetCapacity(long value)
	{
		capacity = value;
	}

	public void Fill(int x, int y, double real, double imaginary)
	{
		samples[x][y] = new Complex(real, imaginary);
	}

	public void SetPixel(int x, int y, double real, double imaginary)
	{
		samples[x][y] = new Complex(real, imaginary);
	}

	public void Prepare(int x, int y)
	{
	}

	public void Flush()
	{
	}

	/// <summary>
	/// Returns the stored array for x index, which holds height entries, so writes through it
	/// change the grid.
	/// </summary>
	public Complex[] GetRow(int index)
	{
		return samples[index];
	}

	public void SetRow(int index, Complex[] values)
	{
	}

	/// <summary>
	/// Builds a new array of width entries, taking position index from each x array.
	/// </summary>
	public Complex[] GetColumn(int index)
	{
		Complex[] column = new Complex[GetWidth()];
		for (int x = 0; x < GetWidth(); x++)
		{
			column[x] = samples[x][index];
		}
		return column;
	}

	public void SetColumn(int index, Complex[] values)
	{
		// Writes values.Length entries, so an array longer than the width overruns the outer
		// array.
		for (int x = 0; x < values.Length; x++)
		{
			samples[x][index] = values[x];
		}
	}

	public Complex GetPixel(int x, int y)
	{
		return samples[x][y];
	}

	public void Dispose()
	{
	}
}
