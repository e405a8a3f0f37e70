/*
 * Splits packed 32-bit ARGB pixels into four byte planes indexed [x, y]: alpha, red, green, blue.
 * The constructor validates the input, derives the height, allocates the planes and passes
 * PixelWriter.WritePixels with the pixels to ParallelPacker.d. After that the planes can be read
 * or swapped, while width, height and channel count stay as the constructor set them.
 */
using System;

internal sealed class ArgbChannels
{
	private sealed class PixelWriter
	{
		public int Width;

		public int Offset;

		public byte[][,] Planes;

		public int Height;

		internal unsafe void WritePixels(int* source, int* target)
		{
			for (int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++)
				{
					// Offset keeps running across rows, so pixel (x, y) is read from index y *
					// Width + x, with x advancing fastest.
					int pixel = source[Offset++];
					Planes[0][x, y] = (byte)(pixel >> 24);
					Planes[1][x, y] = (byte)(pixel >> 16);
					Planes[2][x, y] = (byte)(pixel >> 8);
					Planes[3][x, y] = (byte)pixel;
				}
			}
		}
	}

	private readonly byte[][,] planes;

	private int width;

	private int height;

	private int channelCount;

	public unsafe ArgbChannels(int[] pixels, int columns)
	{
		byte[][,] array = new byte[4][,];
		planes = array;
		PixelWriter writer = new PixelWriter();
		writer.Width = columns;
		if (pixels == null)
		{
			throw new ArgumentNullException(StringTable.d(2013415758));
		}
		// Zero columns would make the height division below fail. E.g. 12 pixels with 4 columns
		// pass and give height 3; 10 pixels with 4 columns throw.
		if (writer.Width == 0 || pixels.Length == 0 || pixels.Length % writer.Width != 0)
		{
			throw new InvalidGridException(string.Format(StringTable.d(2013415733), Array.Empty<object>()));
		}
		writer.Height = pixels.Length / writer.Width;
		SetWidth(writer.Width);
		SetHeight(writer.Height);
		SetChannelCount(4);
		for (int i = 0; i < 4; i++)
		{
			planes[i] = new byte[writer.Width, writer.Height];
		}
		writer.Offset = 0;
		writer.Planes = planes;
		ParallelPacker.d(pixels, null, writer.WritePixels);
	}

	public byte[,] GetAlphaPlane()
	{
		return planes[0];
	}

	public void SetAlphaPlane(byte[,] plane)
	{
		// Takes the new plane as given; width and height are neither checked against it nor
		// updated.
		planes[0] = plane;
	}

	public byte[,] GetRedPlane()
	{
		return planes[1];
	}

	public void SetRedPlane(byte[,] plane)
	{
		planes[1] = plane;
	}

	public byte[,] GetGreenPlane()
	{
		return planes[2];
	}

	public void SetGreenPlane(byte[,] plane)
	{
		planes[2] = plane;
	}

	public byte[,] GetBluePlane()
	{
		return planes[3];
	}

	public void SetBluePlane(byte[,] plane)
	{
		planes[3] = plane;
	}

	public int GetWidth()
	{
		return width;
	}

	protected void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	protected void SetHeight(int value)
	{
		height = value;
	}

	public int GetChannelCount()
	{
		return channelCount;
	}

	protected void SetChannelCount(int value)
	{
		channelCount = value;
	}
}
