/*
 * Converts between 32-bit ARGB pixels and per-channel byte grids indexed [x, y]. AddBorder and
 * RemoveBorder grow or shrink a grid by the same margin on every side. ComposeArgb splits a pixel
 * array into four grids through ImageMatrix and drops border rows from the top of each. It then
 * rebuilds pixels with ComposeChannels, which fills its output through NativeMemory using an
 * ArgbComposer that holds the grids and a running index.
 */
using System;
using SelneNo.CoreExceptions;
internal sealed class ChannelHelper
{
	public static byte[,] AddBorder(byte[,] source, uint border)
	{
		int width = source.GetLength(0);
		int height = source.GetLength(1);
		if (width == 0 || height == 0)
		{
			throw new ImageException(string.Format(StringDecoder.DecodeString(312930605), width, height));
		}
		// New cells start at zero, so the rim stays zero; e.g. a 3x2 grid with border 1 becomes
		// 5x4, with the source at x 1..3, y 1..2.
		byte[,] result = new byte[width + 2u * border, height + 2u * border];
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				result[x + border, y + border] = source[x, y];
			}
		}
		return result;
	}

	public static byte[,] RemoveBorder(byte[,] source, uint border)
	{
		int width = source.GetLength(0);
		int height = source.GetLength(1);
		// Mixing int and uint makes these checks long arithmetic, so negative remainders are
		// caught. A 4x4 grid with border 2 leaves 0 and is rejected; border 1 leaves 2x2.
		if (width == 0 || height == 0 || width - 2u * border < 1L || height - 2u * border < 1L)
		{
			throw new ImageException(string.Format(StringDecoder.DecodeString(312930605), width, height));
		}
		width = (int)(width - 2u * border);
		height = (int)(height - 2u * border);
		byte[,] result = new byte[width, height];
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				result[x, y] = source[x + border, y + border];
			}
		}
		return result;
	}

	public static int[] ComposeArgb(int[] pixels, int width, uint border)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312930527));
		}
		ImageMatrix matrix = new ImageMatrix(pixels, width);
		int height = matrix.bfcx();
		if (width == 0 || height == 0)
		{
			throw new ImageException(string.Format(StringDecoder.DecodeString(312930605), width, height));
		}
		// The four grids are passed on, in this order, as alpha, red, green and blue.
		byte[][,] channels = new byte[][,] { matrix.bfcn(), matrix.bfcp(), matrix.bfcr(), matrix.bfct() };
		byte[][,] cropped = new byte[channels.Length][,];
		for (int i = 0; i < channels.Length; i++)
		{
			cropped[i] = CropTop(channels[i], border);
		}
		return ComposeChannels(cropped[0], cropped[1], cropped[2], cropped[3], out width);
	}

	public static int[] ComposeChannels(byte[,] alpha, byte[,] red, byte[,] green, byte[,] blue, out int width)
	{
		ArgbComposer composer = new ArgbComposer();
		composer.Red = red;
		composer.Green = green;
		composer.Blue = blue;
		composer.Alpha = alpha;
		if (composer.Alpha == null || composer.Red == null || composer.Green == null || composer.Blue == null)
		{
			throw new ImageException(StringDecoder.DecodeString(312930514));
		}
		// All four grids must match in both dimensions; width and height are then taken from the
		// alpha grid.
		if (composer.Alpha.GetLength(0) != composer.Red.GetLength(0) || composer.Alpha.GetLength(0) != composer.Green.GetLength(0) || composer.Alpha.GetLength(0) != composer.Blue.GetLength(0) || composer.Alpha.GetLength(1) != composer.Red.GetLength(1) || composer.Alpha.GetLength(1) != composer.Green.GetLength(1) || composer.Alpha.GetLength(1) != composer.Blue.GetLength(1))
		{
			throw new ImageException(StringDecoder.DecodeString(312930545));
		}
		width = composer.Alpha.GetLength(0);
		composer.Height = composer.Alpha.GetLength(1);
		int[] result = new int[width * composer.Height];
		// pixelIndex is reset because FillPixels advances it across the whole output, not per row.
		composer.pixelIndex = 0;
		composer.Width = width;
		NativeMemory.vui(result, (int[])null, new NativeMemory.IntPointerAction(composer.FillPixels));
		return result;
	}

	/// <summary>
	/// Removes count rows from the top and keeps the width; e.g. a 4x5 grid with count 2 becomes
	/// 4x3 holding source rows 2..4.
	/// </summary>
	private static byte[,] CropTop(byte[,] source, uint count)
	{
		int width = source.GetLength(0);
		int height = source.GetLength(1);
		// A count equal to the height passes this check and yields a grid with no rows.
		if (width == 0 || height == 0 || height < count)
		{
			throw new ImageException(string.Format(StringDecoder.DecodeString(312930605), width, height));
		}
		int newWidth = width;
		int newHeight = (int)(height - count);
		byte[,] result = new byte[newWidth, newHeight];
		for (int y = 0; y < newHeight; y++)
		{
			for (int x = 0; x < newWidth; x++)
			{
				result[x, y] = source[x, y + count];
			}
		}
		return result;
	}

	private sealed class ArgbComposer
	{
		public int pixelIndex;

		public byte[,] Red;

		public byte[,] Green;

		public byte[,] Blue;

		public byte[,] Alpha;

		public int Width;

		public int Height;

		internal unsafe void FillPixels(int* target, int* source)
		{
			for (int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++)
				{
					// Alpha fills bits 24-31, red 16-23, green 8-15 and blue 0-7; e.g. A 255, R
					// 16, G 32, B 64 give 0xFF102040. With y as the outer loop, pixelIndex equals
					// y * Width + x.
					target[pixelIndex] = Red[x, y] << 16 | Green[x, y] << 8 | Blue[x, y] | Alpha[x, y] << 24;
					pixelIndex++;
				}
			}
		}
	}
}
