/*
 * Sizes and unpacks block-coded data. Each block holds bsq by bsr Y bytes, then two shared chroma
 * bytes, then this.b further planes of bsq by bsr bytes each. ComputeBytes and TotalBytes count
 * whole blocks. EncodeBlocks turns each row of blocks into pixel-interleaved rows of 3 + b bytes
 * per pixel, repeating the block's two chroma bytes for every pixel.
 */
using System;
using System.Collections.Generic;

internal class InterleavedBlockEncoder : Gp, Jp
{
	private readonly bool blockMode;
	private byte[] rowBuffer;

	public InterleavedBlockEncoder(TiffDirectory directory, int sizeX, int sizeY) : base(directory, sizeX, sizeY) { }

	/// <summary>
	/// Only this constructor sets blockMode; the public one leaves it false, so BlockBytes then
	/// comes from Buffer2.d.
	/// </summary>
	protected InterleavedBlockEncoder(TiffDirectory directory, int sizeX, int sizeY, bool useBlocks = true) : base(directory, sizeX, sizeY, useBlocks)
	{
		blockMode = useBlocks;
	}

	public int BlockBytes
	{
		get
		{
			if (!blockMode)
			{ return Buffer2.d(this.d()); }

			return bsq * bsr * (1 + this.b) + 2;
		}
	}

	public long TotalBytes
	{
		get { return ComputeBytes(this.c, this.t); }
	}

	public IEnumerable<byte[]> EncodeBlocks(byte[] data)
	{
		return EnumerateBlocks(data);
	}

	/// <summary>
	/// Both sizes must be whole multiples of the block size. With bsq 2, bsr 2 and b 0 a block is 6
	/// bytes, so 8 by 4 gives 4 * 2 * 6 = 48.
	/// </summary>
	public virtual long ComputeBytes(int x, int y)
	{
		if (x % bsq != 0 || y % bsr != 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405853585));
		}

		int bn = x / bsq;
		int bm = y / bsr;

		return (long)bn * bm * BlockBytes;
	}

	public virtual long ComputeRowBytes(int rows)
	{
		int lines = rows / this.m;
		return ComputeBytes(this.c, lines);
	}

	private byte[] GetRowBuffer(int rows)
	{
		int size = this.c * rows;
		if (this.rowBuffer != null && this.rowBuffer.Length == size)
		{ return this.rowBuffer; }

		return this.rowBuffer = new byte[size];
	}

	IEnumerable<byte[]> EnumerateBlocks(byte[] data)
	{
		// A 1 by 1 block needs no rearranging, so the input is yielded unchanged.
		if (bsr * bsq == 1)
		{
			yield return data;
			yield break;
		}

		int rows = bsr;

		if (data.Length % this.m != 0 || data.Length / this.m % rows != 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405853627), ResourceStrings.GetString(-1405735997));
		}

		int acCount = this.b;
		int stride = 3 + acCount;
		int columns = bsq;

		int blockPixels = columns * rows;
		// The row buffer is kept in a field and reused across calls and yields, so each yielded
		// array must be consumed before the next is requested.
		byte[] output = GetRowBuffer(stride * rows);

		int cbOffset = blockPixels;
		int crOffset = cbOffset + 1;

		int position = 0;
		int skip = acCount * blockPixels + 2;
		int rowCount = data.Length / this.m / rows;

		for (int blockRow = 0; blockRow < rowCount; blockRow++)
		{
			for (int block = 0; block < this.n; block++)
			{
				byte cb = data[position + cbOffset];
				byte cr = data[position + crOffset];

				for (int y = 0; y < rows; y++)//y inside block
				{
					for (int x = 0; x < columns; x++)//x inside block
					{
						int pixel = columns * block + x;
						int index = stride * (pixel + (this.c * y));

						//y
						output[index] = data[position];
						//blue
						output[index + 1] = cb;
						//red
						output[index + 2] = cr;

						for (int k = 0; k < acCount; k++)
						{
							output[index + 3 + k] = data[position + (k + 1) * blockPixels + 2];
						}

						position++;
					}
				}

				position += skip;
			}

			yield return output;
		}
	}
}
