using System.IO;

/// <summary>
/// Reads and writes the bitmap info header of the DIB (device-independent bitmap) format.
/// </summary>
internal sealed class BitmapInfoHeader
{
	/// <summary>The bitmap info header size</summary>
	internal int headerSize = 40;

	/// <summary>The bitmap width</summary>
	internal int width;

	/// <summary>The bitmap height</summary>
	internal int height;

	/// <summary>The bitmap planes count</summary>
	internal ushort planes;

	/// <summary>The bitmap pixel depth</summary>
	internal ushort bitCount;

	/// <summary>The bitmap compression type</summary>
	internal uint compression;

	/// <summary>The raw bitmap data size</summary>
	internal uint imageSize;

	/// <summary>The bitmap horizontal resolution</summary>
	internal int xPixelsPerMeter;

	/// <summary>The bitmap vertical resolution</summary>
	internal int yPixelsPerMeter;

	/// <summary>The colors used count</summary>
	internal uint colorsUsed;

	/// <summary>The important colors count</summary>
	internal uint colorsImportant;

	internal BitmapInfoHeader()
	{
	}

	/// <summary>
	/// Loads the headers data from the specified BinaryReader.
	/// </summary>
	/// <param name="reader">Reader object.</param>
	internal void Read(BinaryReader reader)
	{
		headerSize = reader.ReadInt32();
		switch (headerSize)
		{
		// A 12-byte core header holds 16-bit width and height and no more fields; headerSize
		// becomes 40 so Write always emits the 40-byte layout.
		case 12:
			headerSize = 40;
			width = reader.ReadUInt16();
			height = reader.ReadUInt16();
			planes = reader.ReadUInt16();
			bitCount = reader.ReadUInt16();
			return;
		case 40:
		// Unknown sizes are read as the 40-byte layout; any extra header bytes are not consumed.
		default:
			width = reader.ReadInt32();
			height = reader.ReadInt32();
			planes = reader.ReadUInt16();
			bitCount = reader.ReadUInt16();
			compression = reader.ReadUInt32();
			imageSize = reader.ReadUInt32();
			xPixelsPerMeter = reader.ReadInt32();
			yPixelsPerMeter = reader.ReadInt32();
			colorsUsed = reader.ReadUInt32();
			colorsImportant = reader.ReadUInt32();
			return;
		}
	}

	/// <summary>
	/// Writes the headers data to the stream using specified BinaryWriter.
	/// </summary>
	/// <param name="writer">Writer object.</param>
	internal void Write(BinaryWriter writer)
	{
		writer.Write(headerSize);
		writer.Write(width);
		writer.Write(height);
		writer.Write((short)planes);
		writer.Write((short)bitCount);
		writer.Write((int)compression);
		writer.Write((int)imageSize);
		writer.Write(xPixelsPerMeter);
		writer.Write(yPixelsPerMeter);
		writer.Write((int)colorsUsed);
		writer.Write((int)colorsImportant);
	}

	/// <summary>
	/// Gets the count of bytes in the bitmap color palette.
	/// </summary>
	/// <returns>
	/// Returns the count of bytes in the palette.
	/// </returns>
	internal int GetStride()
	{
		if (bitCount == 32 || bitCount == 16)
		{
			// Compression 3 with 16 or 32 bits means three four-byte colour masks follow, 12
			// bytes in all.
			if (compression == 3)
			{
				return 12;
			}
			return 0;
		}
		if (bitCount == 24)
		{
			return 0;
		}
		if (bitCount > 16)
		{
			throw new InvalidDataException("Unsupported bitmap pixel depth.");
		}
		// Example: 8 bits allows 256 colours, so a full palette is 1024 bytes; colorsUsed of 0
		// means the full count.
		int maxColors = 1 << (int)bitCount;
		if (colorsUsed > (uint)maxColors)
		{
			throw new InvalidDataException("Bitmap palette size exceeds the range of the pixel depth.");
		}
		int num = ((colorsUsed != 0) ? ((int)colorsUsed) : maxColors);
		return num * 4;
	}
}
