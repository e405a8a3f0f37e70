/*
 * Reads the header and first image directory of a TIFF held in bytes or a stream, and records
 * size, resolution, colour model, compression and sample layout. Offsets in the file are taken
 * relative to the stream position at construction. Fields whose tags are absent keep their
 * defaults. IsSupported then checks those fields against fixed combinations of photometric kind,
 * bit depth and compression. A header without 42 after the byte-order mark leaves every field at
 * its default.
 */
using System.IO;

internal sealed class TiffDocument
{
	private readonly long startPosition;

	private uint width;

	private uint height;

	private double xResolution;

	private double yResolution;

	/// <summary>
	/// Stays at 32767 unless tag 262 is present.
	/// </summary>
	private PhotometricKind photometric = (PhotometricKind)32767;

	private ResolutionUnit resolutionUnit = ResolutionUnit.Inch;

	private CompressionType compression = CompressionType.None;

	private PlanarConfig planarConfig = PlanarConfig.Chunky;

	private InkSetKind inkSet = InkSetKind.Cmyk;

	private ushort samplesPerPixel = 1;

	private ushort numberOfInks = 4;

	/// <summary>
	/// A single zero element keeps bitsPerSample[0] readable when tag 258 is absent.
	/// </summary>
	private ushort[] bitsPerSample = new ushort[1];

	public TiffDocument(byte[] data)
		: this(new EndianReader(new MemoryStream(data)))
	{
	}

	public TiffDocument(EndianReader reader)
	{
		// Recorded before parsing so that a TIFF embedded later in a larger stream resolves its
		// offsets from its own start.
		startPosition = reader.d().Position;
		Parse(reader);
	}

	private void Parse(EndianReader reader)
	{
		// The mark is compared without swapping; 19789 reads the same in either byte order, and
		// any other mark is treated as little-endian.
		bool bigEndian = reader.mer() == 19789;
		if (ReadUInt16(reader, bigEndian) != 42)
		{
			return;
		}
		uint directoryOffset = ReadUInt32(reader, bigEndian);
		// The first directory's offset is relative to startPosition.
		reader.d().Position = startPosition + directoryOffset;
		ushort entryCount = ReadUInt16(reader, bigEndian);
		long position = reader.d().Position;
		for (int i = 0; i < entryCount; i++)
		{
			reader.d().Position = position;
			// Each entry is 12 bytes: tag 2, type 2, count 4, and a 4-byte value or offset. The
			// next position is saved first because reading a value may seek elsewhere.
			position += 12L;
			ushort tag = ReadUInt16(reader, bigEndian);
			ushort type = ReadUInt16(reader, bigEndian);
			uint count = ReadUInt32(reader, bigEndian);
			// Values that don't fit in 4 bytes are stored elsewhere: more than 4 bytes or
			// characters, more than 2 shorts, more than 1 long, or any rational (8 bytes). For
			// these, the field is an offset; otherwise the value is read in place.
			if ((type == 1 || type == 2) && count > 4 || (type == 3 && count > 2) || (type == 4 && count > 1) || type == 5)
			{
				uint valueOffset = ReadUInt32(reader, bigEndian);
				reader.d().Position = startPosition + valueOffset;
			}
			switch (tag)
			{
			case 256:
				// Width and height accept either 16-bit (type 3) or 32-bit values.
				width = ((type == 3) ? ReadUInt16(reader, bigEndian) : ReadUInt32(reader, bigEndian));
				break;
			case 257:
				height = ((type == 3) ? ReadUInt16(reader, bigEndian) : ReadUInt32(reader, bigEndian));
				break;
			case 282:
				xResolution = ReadRational(reader, bigEndian);
				break;
			case 283:
				yResolution = ReadRational(reader, bigEndian);
				break;
			case 262:
				photometric = (PhotometricKind)ReadUInt16(reader, bigEndian);
				break;
			case 296:
				resolutionUnit = (ResolutionUnit)ReadUInt16(reader, bigEndian);
				break;
			case 259:
				compression = (CompressionType)ReadUInt16(reader, bigEndian);
				break;
			case 258:
				bitsPerSample = ReadUInt16Array(reader, bigEndian, count);
				break;
			case 284:
				planarConfig = (PlanarConfig)ReadUInt16(reader, bigEndian);
				break;
			case 277:
				samplesPerPixel = ReadUInt16(reader, bigEndian);
				break;
			case 332:
				inkSet = (InkSetKind)ReadUInt16(reader, bigEndian);
				break;
			case 334:
				numberOfInks = ReadUInt16(reader, bigEndian);
				break;
			}
		}
	}

	public static bool IsTiff(byte[] data)
	{
		using MemoryStream stream = new MemoryStream(data);
		return IsTiff(stream);
	}

	public static bool IsTiff(Stream stream)
	{
		// Reads two bytes and accepts only the two byte-order marks; the stream advances by 2 and
		// the 42 is not checked.
		int byteOrder = new BinaryReader(stream).ReadInt16();
		if (byteOrder != 18761)
		{
			return byteOrder == 19789;
		}
		return true;
	}

	private static ushort ReadUInt16(EndianReader reader, bool bigEndian)
	{
		// The mes() value is kept as is for big-endian data and byte-swapped otherwise; ReadUInt32
		// follows the same rule.
		ushort value = reader.mes();
		if (!bigEndian)
		{
			value = ByteSwapper.d(value);
		}
		return value;
	}

	private static uint ReadUInt32(EndianReader reader, bool bigEndian)
	{
		uint value = reader.meq();
		if (!bigEndian)
		{
			value = ByteSwapper.d(value);
		}
		return value;
	}

	private static ushort[] ReadUInt16Array(EndianReader reader, bool bigEndian, uint count)
	{
		Stream stream = reader.d();
		long available = stream.Length - stream.Position;
		// Each element needs 2 bytes: with 5 bytes left, a count of 3 exceeds 5/2 = 2 and throws
		// before allocating.
		if (available < 0 || count > available / 2)
		{
			throw new EndOfStreamException();
		}
		ushort[] array = new ushort[count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = ReadUInt16(reader, bigEndian);
		}
		return array;
	}

	private static double ReadRational(EndianReader reader, bool bigEndian)
	{
		uint numerator = ReadUInt32(reader, bigEndian);
		uint denominator = ReadUInt32(reader, bigEndian);
		// The division is floating-point, so 300/1 gives 300 and 72/100 gives 0.72; a zero
		// denominator gives 0.
		return (denominator != 0) ? ((double)numerator / denominator) : 0.0;
	}

	public int Width()
	{
		// A missing or zero width is reported as 100; Height does the same.
		if (width == 0)
		{
			return 100;
		}
		return (int)width;
	}

	public int Height()
	{
		if (height == 0)
		{
			return 100;
		}
		return (int)height;
	}

	public double XResolution()
	{
		return xResolution;
	}

	public double YResolution()
	{
		return yResolution;
	}

	public bool IsSupported()
	{
		// The resolution unit must be None, Inch or Centimeter; then any one of the five
		// colour-model checks suffices.
		if (resolutionUnit != ResolutionUnit.None && resolutionUnit != ResolutionUnit.Inch && resolutionUnit != ResolutionUnit.Centimeter)
		{
			return false;
		}
		if (IsBilevelSupported())
		{
			return true;
		}
		if (IsGrayscaleSupported())
		{
			return true;
		}
		if (IsPaletteSupported())
		{
			return true;
		}
		if (IsRgbSupported())
		{
			return true;
		}
		if (IsSeparatedSupported())
		{
			return true;
		}
		return false;
	}

	private bool IsBilevelSupported()
	{
		if (photometric == PhotometricKind.WhiteIsZero || photometric == PhotometricKind.BlackIsZero)
		{
			// Bilevel images are matched by a first bits-per-sample value of 1, or 0 when the tag is
			// absent.
			if (bitsPerSample[0] == 1 || bitsPerSample[0] == 0)
			{
				// Bilevel data allows no compression, RLE, CCITT 3 or 4, LZW or PackBits.
				if (compression != CompressionType.None && compression != CompressionType.Rle && compression != CompressionType.Ccitt3 && compression != CompressionType.Ccitt4 && compression != CompressionType.Lzw)
				{
					return compression == CompressionType.PackBits;
				}
				return true;
			}
			return false;
		}
		return false;
	}

	private bool IsGrayscaleSupported()
	{
		if (photometric == PhotometricKind.WhiteIsZero || photometric == PhotometricKind.BlackIsZero)
		{
			if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8 || bitsPerSample[0] == 16)
			{
				// Grayscale at 4, 8 or 16 bits allows only no compression, RLE or PackBits.
				return compression == CompressionType.None || compression == CompressionType.Rle || compression == CompressionType.PackBits;
			}
			return false;
		}
		return false;
	}

	private bool IsPaletteSupported()
	{
		if (photometric == PhotometricKind.Palette && (bitsPerSample[0] == 1 || bitsPerSample[0] == 4 || bitsPerSample[0] == 8) && (compression == CompressionType.None || compression == CompressionType.Lzw || compression == CompressionType.PackBits))
		{
			return true;
		}
		return false;
	}

	private bool IsRgbSupported()
	{
		// RGB requires chunky layout, one bits-per-sample value per sample, and a uniform 8- or
		// 16-bit depth.
		if (photometric == PhotometricKind.Rgb && planarConfig == PlanarConfig.Chunky && bitsPerSample.Length == samplesPerPixel && HasUniformBitDepth() && (compression == CompressionType.None || compression == CompressionType.Lzw || compression == CompressionType.Jpeg || compression == CompressionType.PackBits))
		{
			return true;
		}
		return false;
	}

	private bool IsSeparatedSupported()
	{
		if (photometric == PhotometricKind.Separated && planarConfig == PlanarConfig.Chunky && inkSet == InkSetKind.Cmyk && numberOfInks == 4 && bitsPerSample.Length == samplesPerPixel && HasUniformBitDepth() && (compression == CompressionType.None || compression == CompressionType.Lzw || compression == CompressionType.Jpeg || compression == CompressionType.PackBits))
		{
			return true;
		}
		return false;
	}

	private bool HasUniformBitDepth()
	{
		// [8,8,8] passes, while [8,8,16] and [4,4,4] fail.
		bool uniform = bitsPerSample[0] == 8 || bitsPerSample[0] == 16;
		for (int i = 0; i < bitsPerSample.Length; i++)
		{
			uniform = uniform && bitsPerSample[i] == bitsPerSample[0];
		}
		return uniform;
	}
}
