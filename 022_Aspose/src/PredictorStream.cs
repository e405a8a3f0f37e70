/*
 * Wraps a 16-bit-per-value scanline buffer with horizontal differencing. Store replaces each value
 * in a row by its difference from the left neighbour before passing data to the inner buffer, and
 * Load undoes this after the inner buffer's Load. Both transforms change the caller's array in
 * place, read values through BitConverter in machine byte order, and treat each row as
 * Size().Width two-byte values. Empty arrays are passed over untouched.
 */
using System;
using Aspose.PSD;

internal sealed class PredictorStream : ScanlineBuffer
{
	private readonly ScanlineBuffer innerBuffer;

	private bool predictorEnabled;

	public PredictorStream(byte[] data, Size size, bool usePredictor)
		: base(size, 16)
	{
		RawPixelBuffer rawBuffer = new RawPixelBuffer(data, size, 16);
		innerBuffer = new BufferAdapter(rawBuffer);
		SetPredictorEnabled(usePredictor);
	}

	public PredictorStream(byte[] data, Size size)
		: this(data, size, true)
	{
	}

	protected override bool IsBuffered
	{
		get
		{
			return true;
		}
	}

	public bool IsPredictorEnabled()
	{
		return predictorEnabled;
	}

	private void SetPredictorEnabled(bool value)
	{
		predictorEnabled = value;
	}

	public override byte[] CreateBuffer()
	{
		return innerBuffer.CreateBuffer();
	}

	internal override void Load(byte[] data)
	{
		if (data.Length == 0)
		{
			return;
		}
		innerBuffer.Load(data);
		if (IsPredictorEnabled())
		{
			ReverseDifferencing(data);
		}
	}

	internal override void Store(byte[] data)
	{
		if (data.Length != 0)
		{
			if (IsPredictorEnabled())
			{
				ApplyDifferencing(data);
			}
			innerBuffer.Store(data);
		}
	}

	private void ApplyDifferencing(byte[] data)
	{
		int rowOffset = 0;
		int row = 0;
		int nextRowOffset = 0;
		while (row < Size().Height)
		{
			nextRowOffset = rowOffset + Size().Width * 2;
			Size size = Size();
			ushort[] values = new ushort[size.Width];
			int column = 0;
			while (column < Size().Width)
			{
				values[column] = BitConverter.ToUInt16(data, rowOffset + column * 2);
				column++;
			}
			// Running right to left means each subtraction still sees the original left neighbour.
			// Because ushort arithmetic wraps, the row [10, 15, 12] becomes [10, 5, 65533].
			for (int index = Size().Width - 1; index > 0; index--)
			{
				values[index] -= values[index - 1];
				Buffer.BlockCopy(BitConverter.GetBytes(values[index]), 0, data, rowOffset + index * 2, 2);
			}
			rowOffset = nextRowOffset;
			row++;
		}
	}

	private void ReverseDifferencing(byte[] data)
	{
		int rowOffset = 0;
		int row = 0;
		int nextRowOffset = 0;
		while (row < Size().Height)
		{
			nextRowOffset = rowOffset + Size().Width * 2;
			Size size = Size();
			ushort[] values = new ushort[size.Width];
			values[0] = BitConverter.ToUInt16(data, rowOffset);
			int column = 1;
			while (column < Size().Width)
			{
				values[column] = BitConverter.ToUInt16(data, rowOffset + column * 2);
				// Running left to right adds each value to its already restored neighbour, so [10,
				// 5, 65533] becomes [10, 15, 12], with 65533 + 15 wrapping to 12.
				values[column] += values[column - 1];
				Buffer.BlockCopy(BitConverter.GetBytes(values[column]), 0, data, rowOffset + column * 2, 2);
				column++;
			}
			rowOffset = nextRowOffset;
			row++;
		}
	}
}
