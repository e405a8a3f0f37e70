/*
 * Holds pixels as one int each in a flat array whose rows start cxo elements apart, so a row can
 * carry padding beyond the OriginX() pixels that the row methods treat as its width. Every
 * coordinate lookup goes through GetPixelIndex. Per-pixel and bulk reads convert stored values
 * with ArithmeticHelper.c and writes convert with ArithmeticHelper.v, while the pointer copies
 * move stored ints unchanged.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class IntPixelBuffer : PixelBuffer2
{

	public IntPixelBuffer(int width, int height)
	: base(width, height)
	{
		cxo = this.OriginX();
		cxp = new int[cxo * height];
	}

	public IntPixelBuffer(int width, int height, int[] pixels) : this(width, height, width, pixels)
	{
	}

	/// <summary>
	/// Wraps the caller's array without copying, so writes show up there. For width 5, stride 8 and
	/// height 3 the array needs 24 elements: rows start at 0, 8 and 16, and elements 5 to 7 of each
	/// row are padding.
	/// </summary>
	public IntPixelBuffer(int width, int height, int stride, int[] pixels) : base(width, height)
	{
		if (stride < width)
			throw new ArgumentException(ResourceStrings.GetString(-1405787018));
		if (pixels.Length < stride * height)
			throw new ArgumentException(ResourceStrings.GetString(-1405786723));
		this.cxo = stride;
		this.cxp = pixels;
	}

	public override PixelBuffer2 CreateView(int width, int height, int stride, int[] pixels)
	{
		return new IntPixelBuffer(width, height, stride, pixels);
	}

	public override void FillColor(byte first, byte second, byte third, byte fourth)
	{
		int value = ArithmeticHelper.v(ArithmeticHelper.d(first, second, third, fourth));
		// The bound is stride times rows, so padding elements are filled too.
		for (int index = 0; index < this.cxo * this.OriginY(); index++)
		{
			this.cxp[index] = value;
		}
	}

	public override GraphicsCommandBase Blend(BlendOperation operation)
	{
		return ImageTransforms.RotateImage(this, operation);
	}

	public override GraphicsCommandBase Shade(FlipType flipType)
	{
		return ImageTransforms.FlipImage(this, flipType);
	}

	public override void ReadPixel(int x, int y, Channel channel)
	{
		int index = GetPixelIndex(x, y);
		channel.mng(ArithmeticHelper.c(this.cxp[index]));
	}

	public override void WritePixel(int x, int y, Channel channel)
	{
		int index = GetPixelIndex(x, y);
		this.cxp[index] = ArithmeticHelper.v(channel.mne());
	}

	public override int GetPixelIndex(int x, int y)
	{
		// No bounds check: with stride 8, (3, 2) gives 19, and an x past the width reaches padding
		// or the next row.
		return y * this.cxo + x;
	}

	public override void ReadPixels(int[] pixels)
	{
		int row, column;
		int width = this.OriginX();
		int height = this.OriginY();
		if (pixels.Length < width * height)
			throw new ArgumentException(ResourceStrings.GetString(-1405872738));
		for (row = 0; row < height; row++)
		{
			int sourceOffset = GetPixelIndex(0, row);
			// Rows are packed tightly in the target; with width 5 and stride 8, row 2 reads
			// elements 16 to 20 and writes 10 to 14.
			int targetOffset = row * width;
			for (column = 0; column < width; column++)
			{
				pixels[targetOffset + column] = ArithmeticHelper.c(this.cxp[sourceOffset + column]);
			}
		}
	}

	public override void WritePixels(int[] pixels)
	{
		int row, column;
		int width = this.OriginX();
		int height = this.OriginY();
		if (pixels.Length < width * height)
			throw new ArgumentException(ResourceStrings.GetString(-1405872738));
		for (row = 0; row < height; row++)
		{
			int targetOffset = GetPixelIndex(0, row);
			int sourceOffset = row * width;
			for (column = 0; column < width; column++)
			{
				this.cxp[targetOffset + column] = ArithmeticHelper.v(pixels[sourceOffset + column]);
			}
		}
	}

	public override void CopyToPointer(int x, int y, int count, IntPtr pointer, int offset)
	{
		if (x >= this.OriginX() || x < 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405732476));
		}
		if (y >= this.OriginY() || y < 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405732468));
		}
		// Keeps the run inside one row: width 8, x 6 and count 4 throws, since 10 exceeds 8.
		if (x + count > this.OriginX())
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405786626));
		}
		int start = GetPixelIndex(x, y);
		for (int index = 0; index < count; index++)
		{
			// Each pixel takes four bytes from pointer plus offset, so the memory must span offset
			// plus count times 4 bytes.
			Marshal.WriteInt32(pointer, offset + index * 4, cxp[start + index]);
		}
	}

	public override void CopyFromPointer(int x, int y, int count, IntPtr pointer, int offset)
	{
		if (x >= this.OriginX() || x < 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405732476));
		}
		if (y >= this.OriginY() || y < 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405732468));
		}
		if (x + count > this.OriginX())
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405786626));
		}
		int start = GetPixelIndex(x, y);
		for (int index = 0; index < count; index++)
		{
			cxp[start + index] = Marshal.ReadInt32(pointer, offset + index * 4);
		}
	}

	public Bitmap3 Duplicate()
	{
		int[] pixels = new int[OriginX() * OriginY()];
		ReadPixels(pixels);
		return new RgbBitmap(OriginX(), OriginY(), pixels);
	}
}
