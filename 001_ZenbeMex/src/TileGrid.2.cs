/*
 * Combines several sequences, each read at its own index, into one grid of tiles. The constructor
 * requires each part to report Release 1 and Rotate and Skew 0 at its index. It then takes the
 * largest Resize and Clip values and computes each part's factor as the ceiling of the maximum
 * over that part's value. Most per-index members forward to sequences[index] with indices[index].
 * The remaining members return the maxima, the count or fixed constants.
 */
using System;
using System.Collections.Generic;

internal sealed class TileGrid : IExtendedCounterSet, ICounterSet
{
	private readonly int maxHorizontal;

	private readonly int maxVertical;

	private readonly int count;

	private readonly IList<SequenceBase2> sequences;

	private readonly IList<int> indices;

	private readonly int[] horizontalFactors;

	private readonly int[] verticalFactors;

	public TileGrid(IList<SequenceBase2> sequences, IList<int> indices)
	{
		this.sequences = sequences;
		this.indices = indices;
		// Lists of different length are rejected before anything else is read.
		if (this.sequences.Count != this.indices.Count)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076508413));
		}
		int num = sequences.Count;
		count = num;
		horizontalFactors = new int[count];
		verticalFactors = new int[count];
		for (int i = 0; i < count; i++)
		{
			if (sequences[i].Release() != 1 || sequences[i].Rotate(indices[i]) != 0 || sequences[i].Skew(indices[i]) != 0)
			{
				throw new ArgumentException(StringTable2.Lookup(-2076508322));
			}
		}
		int num3 = 0;
		int num4 = 0;
		for (int i = 0; i < count; i++)
		{
			if (sequences[i].Resize(indices[i]) > num3)
			{
				num3 = sequences[i].Resize(indices[i]);
			}
			if (sequences[i].Clip(indices[i]) > num4)
			{
				num4 = sequences[i].Clip(indices[i]);
			}
		}
		maxHorizontal = num3;
		maxVertical = num4;
		// Resize 4 and 2 give factors 1 and 2, and ceil(4/1)=4 and ceil(4/2)=2 match the
		// originals. Resize 4 and 3 give factor ceil(4/3)=2, but ceil(4/2)=2≠3, so the constructor
		// throws. A Resize or Clip value of 0 makes the division throw DivideByZeroException.
		for (int i = 0; i < count; i++)
		{
			horizontalFactors[i] = (num3 + sequences[i].Resize(indices[i]) - 1) / sequences[i].Resize(indices[i]);
			verticalFactors[i] = (num4 + sequences[i].Clip(indices[i]) - 1) / sequences[i].Clip(indices[i]);
			if ((num3 + horizontalFactors[i] - 1) / horizontalFactors[i] != sequences[i].Resize(indices[i]) || (num4 + verticalFactors[i] - 1) / verticalFactors[i] != sequences[i].Clip(indices[i]))
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2076508231));
			}
		}
	}

	public int Measure()
	{
		return maxHorizontal;
	}

	public int Offset()
	{
		return maxVertical;
	}

	public int Resize()
	{
		return maxHorizontal;
	}

	public int Clip()
	{
		return maxVertical;
	}

	public int Scale()
	{
		return maxHorizontal;
	}

	public int Rotate()
	{
		return maxVertical;
	}

	/// <summary>
	/// Skew returns the number of parts, not a maximum.
	/// </summary>
	public int Skew()
	{
		return count;
	}

	public int Fill()
	{
		return 0;
	}

	public int Stroke()
	{
		return 0;
	}

	public int Warp()
	{
		return 0;
	}

	public int Reset()
	{
		return 0;
	}

	public int Flush()
	{
		return 0;
	}

	public int Measure(int index)
	{
		return horizontalFactors[index];
	}

	public int Offset(int index)
	{
		return verticalFactors[index];
	}

	public int Measure(int value, int index)
	{
		return sequences[index].Measure(value, indices[index]);
	}

	public int Offset(int value, int index)
	{
		return sequences[index].Offset(value, indices[index]);
	}

	public int Resize(int index)
	{
		return sequences[index].Resize(indices[index]);
	}

	public int Clip(int index)
	{
		return sequences[index].Clip(indices[index]);
	}

	public int Scale(int index)
	{
		return sequences[index].Scale(indices[index]);
	}

	public int Accumulate(int index)
	{
		return sequences[index].Accumulate(indices[index]);
	}

	public PixelFormatBase Accumulate(PixelFormatBase format, int index)
	{
		return sequences[index].Accumulate(format, indices[index]);
	}

	public PixelFormatBase Merge(PixelFormatBase format, int index)
	{
		return sequences[index].Merge(format, indices[index]);
	}

	public void Accumulate()
	{
		foreach (SequenceBase2 sequence in sequences)
		{
			sequence.Accumulate();
		}
	}

	public bool Merge(int index)
	{
		return false;
	}

	/// <summary>
	/// Only (0, 0) is accepted; any other size throws.
	/// </summary>
	public void Resize(int width, int height)
	{
		if (width != 0 || height != 0)
		{
			throw new ArgumentException();
		}
	}

	/// <summary>
	/// Always throws.
	/// </summary>
	public void Commit()
	{
		throw new InvalidDocumentStateException();
	}

	/// <summary>
	/// Zeroes the given point in place and returns it, or allocates a new point when null is
	/// passed; Offset below does the same with 1.
	/// </summary>
	public GridPoint2 Measure(GridPoint2 point)
	{
		if (point != null)
		{
			point.X = 0;
			point.Y = 0;
			return point;
		}
		return new GridPoint2(0, 0);
	}

	public int Rotate(int index)
	{
		return 0;
	}

	public int Skew(int index)
	{
		return 0;
	}

	public GridPoint2 Offset(GridPoint2 point)
	{
		if (point != null)
		{
			point.X = 1;
			point.Y = 1;
			return point;
		}
		return new GridPoint2(1, 1);
	}

	public int Release()
	{
		return 1;
	}

	/// <summary>
	/// A null sequence adds an empty string after its label, through ?..
	/// </summary>
	public override string ToString()
	{
		string text = StringTable2.Lookup(-2076508169) + maxHorizontal.ToString() + StringTable2.Lookup(-2076896511) + maxVertical.ToString();
		for (int i = 0; i < count; i++)
		{
			text = text + StringTable2.Lookup(-2076508653) + i.ToString() + StringTable2.Lookup(-2076895500) + sequences[i]?.ToString();
		}
		return text;
	}
}
