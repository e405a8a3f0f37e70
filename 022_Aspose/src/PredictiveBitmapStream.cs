/*
 * Wraps a 32-bit RawBitmapStream and, when prediction is enabled, converts each row between
 * interleaved 4-byte pixels and four planar byte runs with horizontal delta coding. Store encodes
 * the caller's pixels into a new buffer before passing it to the inner stream. Load reads the
 * inner stream into a new buffer and decodes it into the caller's array.
 */
using Aspose.PSD;

internal sealed class PredictiveBitmapStream : ScanlineBuffer
{
	private RawBitmapStream inner;

	private bool predictionEnabled;

	public PredictiveBitmapStream(byte[] data, Size size, bool enablePrediction) : base(size, 32)
	{
		inner = new RawBitmapStream(data, size, 32);
		SetPredictionEnabled(enablePrediction);
	}

	public PredictiveBitmapStream(byte[] data, Size size) : this(data, size, true)
	{
	}

	protected override bool SupportsDirectAccess
	{
		get
		{
			return false;
		}
	}

	public bool IsPredictionEnabled()
	{
		return predictionEnabled;
	}

	private void SetPredictionEnabled(bool value)
	{
		predictionEnabled = value;
	}

	public override byte[] CreateBuffer()
	{
		return inner.CreateBuffer();
	}

	internal override void Load(byte[] data)
	{
		if (data.Length != 0)
		{
			byte[] buffer = new byte[data.Length];
			inner.Load(buffer);
			if (IsPredictionEnabled())
			{
				Decode(buffer, data);
			}
		}
	}

	internal override void Store(byte[] data)
	{
		if (data.Length != 0)
		{
			byte[] buffer = new byte[data.Length];
			if (IsPredictionEnabled())
			{
				Encode(data, buffer);
			}
			inner.Store(buffer);
		}
	}

	/// <summary>
	/// Each pixel's bytes go to four planes of width bytes in reverse order, byte 3 first. The
	/// delta pass then walks the whole stride backwards, so every left neighbour still holds its
	/// original value when it is subtracted. Byte arithmetic wraps, so 10, 12, 11 becomes 10, 2,
	/// 255.
	/// </summary>
	private void Encode(byte[] source, byte[] target)
	{
		int rowOffset = 0;
		for (int row = 0; row < Size().Height; row++)
		{
			int width = Size().Width;
			int second = 2 * width;
			int third = 3 * width;
			int limit = (row + 1) * 4 * width;
			int stride = Stride();
			int sourceIndex = row * 4 * width;
			int column = 0;
			for (; sourceIndex < limit; sourceIndex += 4)
			{
				target[column + rowOffset] = source[sourceIndex + 3];
				target[column + width + rowOffset] = source[sourceIndex + 2];
				target[column + second + rowOffset] = source[sourceIndex + 1];
				target[column + third + rowOffset] = source[sourceIndex];
				column++;
			}
			for (column = stride - 1; column > 0; column--)
			{
				target[column + rowOffset] -= target[column - 1 + rowOffset];
			}
			rowOffset += stride;
		}
	}

	/// <summary>
	/// Undoes Encode. The running sum goes forwards so each byte adds an already restored
	/// neighbour, which turns 10, 2, 255 back into 10, 12, 11. The planes are then interleaved back
	/// into pixels.
	/// </summary>
	private void Decode(byte[] data, byte[] target)
	{
		int index = 0;
		int outputOffset = 0;
		for (int row = 0; row < Size().Height; row++)
		{
			int rowStart = index;
			int rowEnd = rowStart + Stride();
			for (index = rowStart + 1; index < rowEnd; index++)
			{
				data[index] += data[index - 1];
			}
			int width = Size().Width;
			int second = 2 * width;
			int third = 3 * width;
			index = rowStart;
			int outputEnd = outputOffset + 4 * Size().Width;
			int position = outputOffset;
			int column = 0;
			while (position < outputEnd)
			{
				target[position + 3] = data[index + column];
				target[position + 2] = data[index + column + width];
				target[position + 1] = data[index + column + second];
				target[position] = data[index + column + third];
				position += 4;
				column++;
			}
			index = rowEnd;
			outputOffset += 4 * Size().Width;
		}
	}
}
