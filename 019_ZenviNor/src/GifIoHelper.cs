/*
 * Reads and writes GIF colour tables and data sub-block chains. A colour table stores three bytes
 * per entry in red, green, blue order; entries are read as opaque and written without alpha. A
 * sub-block chain is a series of length-prefixed pieces of up to 255 bytes, ended by a zero byte.
 * Short reads raise GifImageException.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class GifIoHelper
{
	public static IColorPalette ReadPalette(StreamContainer stream, int paletteSize)
	{
		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}
		if (paletteSize <= 0)
		{
			throw new NotSupportedException("No color palette");
		}
		// 256 entries need 768 bytes, and the stream must supply all of them in one read.
		int byteCount = 3 * paletteSize;
		int[] argbValues = new int[paletteSize];
		byte[] palData = new byte[byteCount];
		if (byteCount != stream.Read(palData))
		{
			throw new GifImageException("Reading of global color palette is failed");
		}
		for (int i = 0; i < paletteSize; i++)
		{
			// Bytes 0x12, 0x34, 0x56 give 0xFF123456.
			argbValues[i] = unchecked((int)0xFF000000u) | (palData[3 * i] << 16) | (palData[3 * i + 1] << 8) | palData[3 * i + 2];
		}
		return new ColorPalette(argbValues);
	}

	public static void WritePalette(StreamContainer stream, IColorPalette palette)
	{
		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}
		if (palette == null)
		{
			throw new ArgumentNullException("palette");
		}
		int[] argb32Entries = palette.Argb32Entries;
		byte[] bytes = new byte[argb32Entries.Length * 3];
		int offset = 0;
		for (int i = 0; i < argb32Entries.Length; i++)
		{
			int argb = argb32Entries[i];
			// Alpha is dropped; each cast keeps the low byte of its shifted value.
			byte red = (byte)(argb >> 16);
			byte green = (byte)(argb >> 8);
			byte blue = (byte)argb;
			bytes[offset++] = red;
			bytes[offset++] = green;
			bytes[offset++] = blue;
		}
		stream.Write(bytes);
	}

	public static byte[] ReadBlock(StreamContainer stream, int count)
	{
		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}
		byte[] bytes = new byte[count];
		if (stream.Read(bytes) != count)
		{
			throw new GifImageException("Reading of miscellaneous data is failed");
		}
		return bytes;
	}

	public static void WriteSubBlocks(byte[] bytes, StreamContainer stream)
	{
		WriteSubBlocks(bytes, stream.Stream);
	}

	public static void WriteSubBlocks(byte[] bytes, System.IO.Stream stream)
	{
		if (bytes != null)
		{
			int offset = 0;
			while (offset < bytes.Length)
			{
				// 600 bytes go out as blocks of 255, 255 and 90 bytes, then the zero; null or
				// empty input writes only the zero.
				int blockSize = Math.Min(255, bytes.Length - offset);
				stream.WriteByte((byte)blockSize);
				stream.Write(bytes, offset, blockSize);
				offset += blockSize;
			}
		}
		stream.WriteByte(0);
	}

	public static byte[] ReadSubBlocks(StreamContainer stream)
	{
		return ReadSubBlocks(stream.Stream);
	}

	public static byte[] ReadSubBlocks(System.IO.Stream stream)
	{
		// A first pass skips over the blocks to total their sizes, then the method rewinds and
		// copies, so the stream must be seekable; sizes 3, 2, 0 give a five-byte result.
		long position = stream.Position;
		int value = stream.ReadByte();
		int totalSize = 0;
		while (value != 0)
		{
			if (value == -1)
			{
				// A stream that ends before the terminator, even at the first size byte, is
				// truncated.
				throw new GifImageException("Reading of miscellaneous data is failed");
			}
			totalSize += value;
			stream.Seek(value, System.IO.SeekOrigin.Current);
			value = stream.ReadByte();
		}
		byte[] bytes = new byte[totalSize];
		stream.Seek(position, System.IO.SeekOrigin.Begin);
		int offset = 0;
		while (offset < totalSize)
		{
			value = stream.ReadByte();
			if (stream.Read(bytes, offset, value) != value)
			{
				throw new GifImageException("Reading of miscellaneous data is failed");
			}
			offset += value;
		}
		// Consumes the zero terminator, so the stream ends just past the chain.
		stream.ReadByte();
		return bytes;
	}
}
