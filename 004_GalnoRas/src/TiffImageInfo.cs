/*
 * Reads the header and first image file directory of a TIFF image from a stream and keeps the tags
 * it knows. It then answers queries about size, resolution and whether the pixel layout is
 * supported. Parsing runs once, in the constructor, and every later call only reads the stored
 * fields. Tags the file omits keep their field defaults, and unknown tags are ignored.
 */
using System.IO;

internal sealed class TiffImageInfo
{
	/// <summary>
	/// Offsets inside the TIFF count from here, so the image may start mid-stream; every seek adds
	/// this value.
	/// </summary>
	private readonly long startPosition;
	private uint width;
	private uint height;
	private double resolutionX;
	private double resolutionY;
	private PhotometricType photometric = PhotometricType.Undefined;

	private ResolutionUnitType resolutionUnit = ResolutionUnitType.Inch;

	private CompressionType2 compression = CompressionType2.None;

	private PlanarConfigType planarConfig = PlanarConfigType.Chunky;

	private InkSetType inkSet = InkSetType.Cmyk;

	private ushort samplesPerPixel = 1;

	private ushort numberOfInks = 4;

	/// <summary>
	/// Stays a single zero when tag 258 is missing or too long to read. Zero counts are skipped, so
	/// index 0 is always present for the layout checks.
	/// </summary>
	private ushort[] bitsPerSample = new ushort[1];

	public TiffImageInfo(BinaryStreamReader2 reader)
	{
		startPosition = reader.BaseStream.Position;
		this.Parse(reader);
	}

	private void Parse(BinaryStreamReader2 reader)
	{
		// The first two bytes choose the byte order used by every later read.
		bool bigEndian = reader.ReadInt16Reversed() == 19789;
		// A wrong header value returns at once, leaving every field at its default.
		if (ReadUInt16(reader, bigEndian) != 42)
		{
			return;
		}
		uint num = ReadUInt32(reader, bigEndian);
		// The header's 32-bit value locates the first directory, and only that directory is read.
		reader.BaseStream.Position = startPosition + num;
		ushort num2 = ReadUInt16(reader, bigEndian);
		long position = reader.BaseStream.Position;
		for (int i = 0; i < num2; i++)
		{
			// Each entry is 12 bytes: tag, type, count, then a four-byte value or offset. The
			// position is saved and advanced before reading, because reading a value may jump
			// elsewhere in the stream.
			reader.BaseStream.Position = position;
			position += 12;
			ushort num3 = ReadUInt16(reader, bigEndian);
			ushort num4 = ReadUInt16(reader, bigEndian);
			uint num5 = ReadUInt32(reader, bigEndian);
			// An entry with a count of zero has no value and is skipped.
			if (num5 == 0)
			{
				continue;
			}
			// When a value exceeds four bytes, those bytes hold an offset to it instead. That
			// means more than 4 one-byte items, 2 two-byte items or 1 four-byte item, or any
			// 8-byte rational. Three 16-bit bits-per-sample values take 6 bytes, so they come from
			// the offset.
			if ((num4 == 1 || num4 == 2) && num5 > 4 || (num4 == 3 && num5 > 2) || (num4 == 4 && num5 > 1) || num4 == 5)
			{
				uint num6 = ReadUInt32(reader, bigEndian);
				reader.BaseStream.Position = startPosition + num6;
			}
			switch (num3)
			{
			case 256:
				// Type 3 marks a 16-bit value; any other type is read as 32-bit.
				width = ((num4 == 3) ? ReadUInt16(reader, bigEndian) : ReadUInt32(reader, bigEndian));
				break;
			case 257:
				height = ((num4 == 3) ? ReadUInt16(reader, bigEndian) : ReadUInt32(reader, bigEndian));
				break;
			case 282:
				resolutionX = ReadRational(reader, bigEndian);
				break;
			case 283:
				resolutionY = ReadRational(reader, bigEndian);
				break;
			case 262:
				photometric = (PhotometricType)ReadUInt16(reader, bigEndian);
				break;
			case 296:
				resolutionUnit = (ResolutionUnitType)ReadUInt16(reader, bigEndian);
				break;
			case 259:
				compression = (CompressionType2)ReadUInt16(reader, bigEndian);
				break;
			case 258:
				// The count is used only if that many 16-bit values fit in the rest of the stream.
				// With 10 bytes left, a count of 6 is ignored and the default stays.
				if (num5 <= (reader.BaseStream.Length - reader.BaseStream.Position) / 2)
				{
					bitsPerSample = ReadUInt16Array(reader, bigEndian, num5);
				}
				break;
			case 284:
				planarConfig = (PlanarConfigType)ReadUInt16(reader, bigEndian);
				break;
			case 277:
				samplesPerPixel = ReadUInt16(reader, bigEndian);
				break;
			case 332:
				inkSet = (InkSetType)ReadUInt16(reader, bigEndian);
				break;
			case 334:
				numberOfInks = ReadUInt16(reader, bigEndian);
				break;
			}
		}
	}

	public static bool IsValidTiffBytes(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			return IsValidTiffStream(stream);
		}
	}

	/// <summary>
	/// Only the first two bytes are compared against the two byte-order values, read little-endian;
	/// the version value is not checked. Disposing the reader also closes the given stream, and
	/// fewer than two bytes gives false.
	/// </summary>
	public static bool IsValidTiffStream(Stream stream)
	{
		using (BinaryReader binaryReader = new BinaryReader(stream))
		{
			try
			{
				short num = binaryReader.ReadInt16();
				return num == 18761 || num == 19789;
			}
			catch (EndOfStreamException)
			{
				return false;
			}
		}
	}

	/// <summary>
	/// True only for RGB with exactly three samples of 16 bits each.
	/// </summary>
	public bool HasRgbLayout()
	{
		if (photometric == PhotometricType.Rgb && bitsPerSample.Length == 3 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16)
		{
			return bitsPerSample[2] == 16;
		}
		return false;
	}

	private static ushort ReadUInt16(BinaryStreamReader2 reader, bool bigEndian)
	{
		// The reversed read is kept as is for big-endian files and byte-swapped for little-endian
		// ones.
		ushort num = reader.ReadUInt16Reversed();
		if (!bigEndian)
		{
			num = BitHelper.SwapBytes(num);
		}
		return num;
	}

	private static uint ReadUInt32(BinaryStreamReader2 reader, bool bigEndian)
	{
		uint num = reader.ReadUInt32Reversed();
		if (!bigEndian)
		{
			num = BitHelper.SwapBytes(num);
		}
		return num;
	}

	private static ushort[] ReadUInt16Array(BinaryStreamReader2 reader, bool bigEndian, uint count)
	{
		ushort[] array = new ushort[count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = ReadUInt16(reader, bigEndian);
		}
		return array;
	}

	private static double ReadRational(BinaryStreamReader2 reader, bool bigEndian)
	{
		uint num = ReadUInt32(reader, bigEndian);
		uint num2 = ReadUInt32(reader, bigEndian);
		// The division is done in floating point, so 721/2 gives 360.5. A zero denominator
		// gives 0.
		return (num2 != 0) ? ((double)num / num2) : 0.0;
	}

	public int GetWidth()
	{
		// A missing or zero width falls back to 100, as height does below.
		if (width == 0)
		{
			return 100;
		}
		return (int)width;
	}

	public int GetHeight()
	{
		if (height == 0)
		{
			return 100;
		}
		return (int)height;
	}

	public double GetResolutionX()
	{
		// With no unit this reports 96. For inches and centimetres the stored ratio comes back
		// unconverted, so callers must check GetResolutionUnit.
		if (GetResolutionUnit() == ResolutionUnitType.None)
		{
			return 96.0;
		}
		return resolutionX;
	}

	public double GetResolutionY()
	{
		if (GetResolutionUnit() == ResolutionUnitType.None)
		{
			return 96.0;
		}
		return resolutionY;
	}

	public PhotometricType GetPhotometric()
	{
		return photometric;
	}

	public CompressionType2 GetCompression()
	{
		return compression;
	}

	public bool IsSupportedLayout()
	{
		// Only no unit, inches or centimetres pass before the colour model is checked.
		if (resolutionUnit != ResolutionUnitType.None && resolutionUnit != ResolutionUnitType.Inch && resolutionUnit != ResolutionUnitType.Centimeter)
		{
			return false;
		}
		switch (GetPhotometric())
		{
		case PhotometricType.WhiteIsZero:
		case PhotometricType.BlackIsZero:
			// A depth of 1, or zero when bits-per-sample was never read, is accepted only with a
			// bilevel compression. Otherwise the image needs 4, 8 or 16 bits.
			if (!IsSupportedZeroDepth())
			{
				return IsSupportedGrayscale();
			}
			return true;
		case PhotometricType.Palette:
			return IsSupportedPalette();
		case PhotometricType.Rgb:
			return IsSupportedRgb();
		case PhotometricType.Separated:
			return IsSupportedCmyk();
		default:
			return false;
		}
	}

	internal ResolutionUnitType GetResolutionUnit()
	{
		return resolutionUnit;
	}

	private bool IsSupportedZeroDepth()
	{
		if (bitsPerSample[0] != 0 && bitsPerSample[0] != 1)
		{
			return false;
		}
		return IsBilevelCompression();
	}

	private bool IsSupportedGrayscale()
	{
		if ((bitsPerSample[0] != 4 && bitsPerSample[0] != 8 && bitsPerSample[0] != 16) || !IsGrayscaleCompression())
		{
			return false;
		}
		return true;
	}

	private bool IsSupportedPalette()
	{
		if ((bitsPerSample[0] != 1 && bitsPerSample[0] != 4 && bitsPerSample[0] != 8) || !IsPaletteCompression())
		{
			return false;
		}
		return true;
	}

	private bool IsSupportedRgb()
	{
		if (planarConfig != PlanarConfigType.Chunky)
		{
			return false;
		}
		if (!IsRgbCompression())
		{
			return false;
		}
		return HasUniformBitsPerSample();
	}

	private bool IsSupportedCmyk()
	{
		if (planarConfig != PlanarConfigType.Chunky)
		{
			return false;
		}
		if (!IsCmykCompression())
		{
			return false;
		}
		if (!IsCmykInkSet())
		{
			return false;
		}
		return HasUniformBitsPerSample();
	}

	private bool IsCmykInkSet()
	{
		if (inkSet == InkSetType.Cmyk && numberOfInks == 4)
		{
			return true;
		}
		return false;
	}

	private bool HasUniformBitsPerSample()
	{
		// The sample count must equal samples-per-pixel, the first depth must be 8 or 16, and
		// every depth must match it. Three samples of 8 pass, but 8, 8, 16 fail. Three depths fail
		// when samples-per-pixel kept its default of 1.
		if (bitsPerSample.Length != samplesPerPixel)
		{
			return false;
		}
		bool flag = bitsPerSample[0] == 8 || bitsPerSample[0] == 16;
		for (int i = 0; i < bitsPerSample.Length; i++)
		{
			flag = flag && bitsPerSample[i] == bitsPerSample[0];
		}
		return flag;
	}

	private bool IsBilevelCompression()
	{
		CompressionType2 compression = this.compression;
		// Subtracting 1 and casting to unsigned gives one range test: underlying values 1 to 5
		// pass, and anything below 1 wraps to a large number and fails.
		if ((uint)(compression - 1) <= 4u || compression == CompressionType2.PackBits)
		{
			return true;
		}
		return false;
	}

	private bool IsGrayscaleCompression()
	{
		CompressionType2 compression = this.compression;
		if ((uint)(compression - 1) <= 1u || compression == CompressionType2.PackBits)
		{
			return true;
		}
		return false;
	}

	private bool IsPaletteCompression()
	{
		CompressionType2 compression = this.compression;
		if ((compression == CompressionType2.None || compression == CompressionType2.Lzw || compression == CompressionType2.PackBits) ? true : false)
		{
			return true;
		}
		return false;
	}

	private bool IsRgbCompression()
	{
		CompressionType2 compression = this.compression;
		if ((compression == CompressionType2.None || (uint)(compression - 5) <= 1u || compression == CompressionType2.PackBits) ? true : false)
		{
			return true;
		}
		return false;
	}

	private bool IsCmykCompression()
	{
		CompressionType2 compression = this.compression;
		if ((compression == CompressionType2.None || (uint)(compression - 5) <= 1u || compression == CompressionType2.PackBits) ? true : false)
		{
			return true;
		}
		return false;
	}
}
