/*
 * Wraps a flat int array as a two-dimensional pixel grid in which pixel (x, y) sits at y × stride
 * + x, so each row may carry padding past the visible width. Per-pixel and bulk reads pass stored
 * values through ColorMath.c, and writes go through ColorMath.v. The raw memory copies move stored
 * ints unchanged. The bulk methods work row by row so that padding is skipped.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class ImageWrapper2 : PixelArray
{
	/// <summary>
	/// The stride is taken from d(), and the array is allocated as stride × height zeroed ints.
	/// </summary>
	public ImageWrapper2(int width, int height) : base(width, height)
	{
		this.hpc = this.d();
		this.hpd = new int[this.hpc * height];
	}

	public ImageWrapper2(int width, int height, int[] pixels) : this(width, height, width, pixels)
	{
	}

	/// <summary>
	/// The array is kept, not copied, so the caller and this wrapper share the same pixels.
	/// Example: width 10, stride 16 and height 4 need at least 64 ints.
	/// </summary>
	public ImageWrapper2(int width, int height, int stride, int[] pixels) : base(width, height)
	{
		if (stride < width)
		{
			throw new ArgumentException("Stride cannot be less than the width.");
		}
		if (pixels.Length < stride * height)
		{
			throw new ArgumentException("Not enough colors for the storage.");
		}
		this.hpc = stride;
		this.hpd = pixels;
	}

	public override PixelArray CreateWithStride(int width, int height, int stride, int[] pixels)
	{
		return new ImageWrapper2(width, height, stride, pixels);
	}

	public override void FillWithColor(byte alpha, byte red, byte green, byte blue)
	{
		// The colour is converted once, then written to all hpc × v() entries, padding included.
		int color = ColorMath.v(ColorMath.d(alpha, red, green, blue));
		for (int i = 0; i < this.hpc * this.v(); i++)
		{
			this.hpd[i] = color;
		}
	}

	public override ImageSource2 ApplyOperationA(PixelOperationA operation)
	{
		return MatrixOperations.d(this, operation);
	}

	public override ImageSource2 ApplyOperationB(PixelOperationB operation)
	{
		return MatrixOperations.d(this, operation);
	}

	public override void ReadPixel(int x, int y, ArgbColor2 color)
	{
		int index = this.GetIndex(x, y);
		color.lqs(ColorMath.c(this.hpd[index]));
	}

	public override void WritePixel(int x, int y, ArgbColor2 color)
	{
		int index = this.GetIndex(x, y);
		this.hpd[index] = ColorMath.v(color.lqq());
	}

	/// <summary>
	/// There is no bounds check here, so callers must pass coordinates that lie inside the grid.
	/// </summary>
	public override int GetIndex(int x, int y)
	{
		return y * this.hpc + x;
	}

	/// <summary>
	/// Packs the rows tightly into destination, with row i starting at i × d() and the stride
	/// padding dropped.
	/// </summary>
	public override void ReadPixels(int[] destination)
	{
		int width = this.d();
		int height = this.v();
		if (destination.Length < width * height)
		{
			throw new ArgumentException("Argument buffer is to small.");
		}
		for (int i = 0; i < height; i++)
		{
			int sourceOffset = this.GetIndex(0, i);
			int targetOffset = i * width;
			for (int j = 0; j < width; j++)
			{
				destination[targetOffset + j] = ColorMath.c(this.hpd[sourceOffset + j]);
			}
		}
	}

	/// <summary>
	/// The reverse of ReadPixels: each packed row is converted and written at its strided offset.
	/// </summary>
	public override void WritePixels(int[] source)
	{
		int width = this.d();
		int height = this.v();
		if (source.Length < width * height)
		{
			throw new ArgumentException("Argument buffer is to small.");
		}
		for (int i = 0; i < height; i++)
		{
			int targetOffset = this.GetIndex(0, i);
			int sourceOffset = i * width;
			for (int j = 0; j < width; j++)
			{
				this.hpd[targetOffset + j] = ColorMath.v(source[sourceOffset + j]);
			}
		}
	}

	/// <summary>
	/// Copies count stored ints to buffer + offset in 4-byte steps with no ColorMath conversion;
	/// the checks keep the run inside one row.
	/// </summary>
	public override void ReadToMemory(int x, int y, int count, nint buffer, int offset)
	{
		if (x >= this.d() || x < 0)
		{
			throw new ArgumentException("X value should be in (0 .. width) range.");
		}
		if (y >= this.v() || y < 0)
		{
			throw new ArgumentException("Y value should be in (0 .. height) range.");
		}
		if (x + count > this.d())
		{
			throw new ArgumentException("Width is to big.");
		}
		int index = this.GetIndex(x, y);
		for (int i = 0; i < count; i++)
		{
			Marshal.WriteInt32(buffer, offset + i * 4, this.hpd[index + i]);
		}
	}

	public override void WriteFromMemory(int x, int y, int count, nint buffer, int offset)
	{
		if (x >= this.d() || x < 0)
		{
			throw new ArgumentException("X value should be in (0 .. width) range.");
		}
		if (y >= this.v() || y < 0)
		{
			throw new ArgumentException("Y value should be in (0 .. height) range.");
		}
		if (x + count > this.d())
		{
			throw new ArgumentException("Width is to big.");
		}
		int index = this.GetIndex(x, y);
		for (int i = 0; i < count; i++)
		{
			this.hpd[index + i] = Marshal.ReadInt32(buffer, offset + i * 4);
		}
	}

	/// <summary>
	/// Packs the pixels through ReadPixels and passes the packed array to a new Rgb24Bitmap.
	/// </summary>
	public BitmapSource2 ToDataMatrix()
	{
		int[] array = new int[this.d() * this.v()];
		this.ReadPixels(array);
		return new Rgb24Bitmap(this.d(), this.v(), array);
	}
}
