/*
 * Helps read and write GIF data. It clips rectangles to frame bounds, reads and writes color
 * tables of three-byte RGB entries, and reads byte runs of a fixed length. It also encodes and
 * decodes data as length-prefixed sub-blocks that end with a zero byte. Palettes are limited to
 * 256 entries, and the Stream-based sub-block reader seeks, so its stream must support seeking.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using System;
using System.IO;

[Api]
internal static class GifHelpers
{
	[Api]
	public static Rectangle IntersectOffset(Rectangle bounds, Rectangle rectangle)
	{
		Rectangle result = rectangle;
		result.Intersect(bounds);
		result.Offset(-rectangle.X, -rectangle.Y);
		return result;
	}

	[Api]
	public static Rectangle IntersectImageBounds(RasterImage image, Rectangle rectangle)
	{
		return IntersectOffset(GetFrameBounds(image), rectangle);
	}

	[Api]
	public static Rectangle GetFrameBounds(RasterImage image)
	{
		Rectangle result = image.Bounds;
		IAnimationFrame frame = image as IAnimationFrame;
		if (frame != null)
		{
			result.Location = new Point(frame.FrameLeft, frame.FrameTop);
		}
		return result;
	}

	[Api]
	public static IColorPalette ResizePalette(IColorPalette palette, int entriesCount)
	{
		entriesCount = GeometryHelper3.NextPowerOfTwo(entriesCount);
		if ((palette.EntriesCount > 256) || (entriesCount > 256))
		{
			throw new ArgumentOutOfRangeException("Input color palette cannot have more than 256 entries.");
		}
		if (entriesCount > palette.EntriesCount)
		{
			int[] array = palette.Argb32Entries;
			Array.Resize(ref array, GeometryHelper3.NextPowerOfTwo(entriesCount));
			palette = new ColorPalette(array);
		}
		return palette;
	}

	public static IColorPalette ReadPalette(StreamContainer streamContainer, int colorCount)
	{
		if (!(streamContainer == null))
		{
			if (colorCount > 0)
			{
				if (colorCount > 256)
				{
					throw new GifImageException("Error in reading GIF file. Color table cannot have more than 256 entries.");
				}
				int byteCount = 3 * colorCount;
				byte[] colorBytes = new byte[3 * colorCount];
				if ((byteCount != streamContainer.Read(colorBytes)) && (streamContainer.Position < streamContainer.Length))
				{
					throw new GifImageException("Error in reading GIF file. Corrupt GIF image (color table is too short).");
				}
				int[] colors = new int[colorCount];
				for (int i = 0; i < colorCount; i++)
				{
					// Each entry is packed as opaque ARGB, so the bytes 0x12, 0x34, 0x56 give
					// 0xFF123456.
					colors[i] = -16777216 | (colorBytes[3 * i] << 16) | (colorBytes[3 * i + 1] << 8) | colorBytes[3 * i + 2];
				}
				return new ColorPalette(colors);
			}
			throw new NotSupportedException("Zero bit length can't be colors count.");
		}
		throw new ArgumentNullException("streamContainer");
	}

	public static void WritePalette(StreamContainer streamContainer, IColorPalette palette)
	{
		if (streamContainer == null)
		{
			throw new ArgumentNullException("streamContainer");
		}
		if (palette == null)
		{
			throw new ArgumentNullException("palette");
		}
		byte[] array = new byte[palette.EntriesCount * 3];
		int num = 0;
		// Alpha is dropped: each color is written as red, green and blue bytes, the layout
		// ReadPalette reads.
		foreach (int color in PaletteUtils.EnumerateColors(palette))
		{
			byte b = (byte)(color >> 16);
			byte b2 = (byte)(color >> 8);
			byte b3 = (byte)color;
			array[num++] = b;
			array[num++] = b2;
			array[num++] = b3;
		}
		streamContainer.Write(array);
	}

	public static byte[] ReadBytes(StreamContainer streamContainer, int count)
	{
		if (streamContainer == null)
		{
			throw new ArgumentNullException("streamContainer");
		}
		// Checking the remaining length first avoids allocating a large array for a count the
		// stream cannot supply.
		if (count < 0 || count > streamContainer.Length - streamContainer.Position)
		{
			throw new GifImageException("Error in reading GIF file. Color table is too short.");
		}
		byte[] array = new byte[count];
		if (streamContainer.Read(array) != count)
		{
			throw new GifImageException("Error in reading GIF file. Color table is too short.");
		}
		return array;
	}

	public static void WriteSubBlocks(byte[] data, StreamContainer streamContainer)
	{
		WriteSubBlocks(data, streamContainer.Stream);
	}

	public static void WriteSubBlocks(byte[] data, Stream stream)
	{
		if (data != null)
		{
			int num;
			// Data is split into blocks of at most 255 bytes, each preceded by its length, so 300
			// bytes become a 255-byte block, a 45-byte block and the zero terminator. Null or
			// empty data writes only the terminator.
			for (int i = 0; i < data.Length; i += num)
			{
				num = Math.Min(255, data.Length - i);
				stream.WriteByte((byte)num);
				stream.Write(data, i, num);
			}
		}
		stream.WriteByte(0);
	}

	public static byte[] ReadSubBlocks(StreamContainer streamContainer)
	{
		return ReadSubBlocks(streamContainer.Stream);
	}

	public static byte[] ReadSubBlocks(Stream stream)
	{
		// First pass: sum the block sizes by seeking. Second pass: rewind and copy. If the chain
		// ends at end of stream during the first pass, the data is truncated and this throws.
		long position = stream.Position;
		int num = stream.ReadByte();
		int num2 = 0;
		while (num != 0)
		{
			if (num == -1)
			{
				throw new GifImageException("Data sub-block is too short");
			}
			num2 += num;
			stream.Seek(num, SeekOrigin.Current);
			num = stream.ReadByte();
		}
		byte[] array = new byte[num2];
		stream.Seek(position, SeekOrigin.Begin);
		int num3 = 0;
		// The second pass reads each length byte and then that many data bytes into the array.
		// Because the sizes were already summed, the final terminator check lands on the right
		// byte.
		while (num3 < num2)
		{
			num = stream.ReadByte();
			if (stream.Read(array, num3, num) != num)
			{
				throw new GifImageException("Data sub-block is too short");
			}
			num3 += num;
		}
		if (stream.ReadByte() != 0)
		{
			throw new GifImageException("The last Data sub-block was not zero length");
		}
		return array;
	}
}
