/*
 * Stores 32-bit pixels through a DeflateRowCodec after a reversible per-row transform. On writing,
 * each row's four bytes per pixel are split into four planes in reverse byte order, and every byte
 * except the first in the row is replaced by its difference from the previous byte. Reading undoes
 * the differences with a running sum and interleaves the planes back into pixels. Empty arrays are
 * ignored in both directions.
 */
using SelneNo;

internal sealed class PixelDeltaCodec : PixelBuffer2
{
	private DeflateRowCodec codec;

	public PixelDeltaCodec(byte[] data, Size size) : base(size, 32)
	{
		this.codec = new DeflateRowCodec(data, size, 32);
	}

	protected override bool IsDataReference
	{
		get
		{
			return false;
		}
	}

	public override byte[] GetData()
	{
		return this.codec.GetData();
	}

	internal override void ReadPixels(byte[] pixels)
	{
		if (pixels.Length == 0)
		{
			return;
		}
		// The codec fills a scratch copy that DecodeRows then rewrites into the caller's array.
		byte[] array = new byte[pixels.Length];
		this.codec.ReadPixels(array);
		this.DecodeRows(array, pixels);
	}

	internal override void ApplyData(byte[] pixels)
	{
		if (pixels.Length == 0)
		{
			return;
		}
		byte[] array = new byte[pixels.Length];
		this.EncodeRows(pixels, array);
		this.codec.ApplyData(array);
	}

	/// <summary>
	/// With width 2, bytes a0..a3 b0..b3 become a3 b3 a2 b2 a1 b1 a0 b0 before the differences are
	/// taken.
	/// </summary>
	private void EncodeRows(byte[] source, byte[] destination)
	{
		int rowStart = 0;
		for (int row = 0; row < this.GetSize().Height; row++)
		{
			int width = this.GetSize().Width;
			int secondPlane = 2 * width;
			int thirdPlane = 3 * width;
			int limit = (row + 1) * 4 * width;
			int rowBytes = this.GetRowBytes();
			int k = row * 4 * width;
			int column = 0;
			while (k < limit)
			{
				destination[column + rowStart] = source[k + 3];
				destination[column + width + rowStart] = source[k + 2];
				destination[column + secondPlane + rowStart] = source[k + 1];
				destination[column + thirdPlane + rowStart] = source[k];
				k += 4;
				column++;
			}
			int index = rowBytes - 1;
			// Running right to left means each subtraction still sees the unchanged left
			// neighbour; byte arithmetic wraps modulo 256, and index 0 stays as stored.
			while (index > 0)
			{
				destination[index + rowStart] -= destination[index + rowStart - 1];
				index--;
			}
			rowStart += rowBytes;
		}
	}

	private void DecodeRows(byte[] buffer, byte[] result)
	{
		int i = 0;
		int destinationIndex = 0;
		int row = 0;
		while (row < this.GetSize().Height)
		{
			int rowStart = i;
			int rowEnd = rowStart + this.GetRowBytes();
			// The first byte of a row is stored as is; every later byte adds its already restored
			// left neighbour, reversing the encoder's differences.
			i++;
			while (i < rowEnd)
			{
				buffer[i] += buffer[i - 1];
				i++;
			}
			int width = this.GetSize().Width;
			int secondPlane = 2 * width;
			int thirdPlane = 3 * width;
			i = rowStart;
			int stopIndex = destinationIndex + 4 * this.GetSize().Width;
			int target = destinationIndex;
			int srcIdx = 0;
			while (target < stopIndex)
			{
				// Byte 3 of each pixel comes from the first plane and byte 0 from the last,
				// matching EncodeRows.
				result[target + 3] = buffer[i + srcIdx];
				result[target + 2] = buffer[i + srcIdx + width];
				result[target + 1] = buffer[i + srcIdx + secondPlane];
				result[target] = buffer[i + srcIdx + thirdPlane];
				target += 4;
				srcIdx++;
			}
			i = rowEnd;
			destinationIndex += 4 * this.GetSize().Width;
			row++;
		}
	}
}
