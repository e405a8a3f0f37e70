/*
 * Parses TIFF metadata starting at the reader's current position: it checks the magic number,
 * follows the offset to one image directory and walks its 12-byte entries. Recognised tags fill
 * the dimension, resolution, colour and layout fields, and any tag not met leaves its field
 * default. The getters and IsSupported only read these fields. IsSupported accepts an image when
 * the resolution unit is allowed and the fields match one of five colour categories, each with its
 * own set of compressions.
 */
using System.IO;

internal sealed class TiffReader
{
	/// <summary>
	/// TIFF offsets count from the start of the header, so each seek adds this position, which lets
	/// the image sit inside a larger stream.
	/// </summary>
	private readonly long startPosition;
	private uint width;
	private uint height;
	private double xResolution;
	private double yResolution;
	private PhotometricInterpretation2 photometric = PhotometricInterpretation2.Unknown;
	private ResolutionUnit2 resolutionUnit = ResolutionUnit2.Inch;
	private CompressionScheme compression = CompressionScheme.None;
	private PlanarConfiguration3 planarConfiguration = PlanarConfiguration3.Contiguous;
	private InkSetType inkSet = InkSetType.Cmyk;
	private ushort samplesPerPixel = 1;
	private ushort numberOfInks = 4;
	/// <summary>
	/// The defaults apply when a tag is absent; a lone 0 in bitsPerSample is a value
	/// IsBilevelSupported accepts.
	/// </summary>
	private ushort[] bitsPerSample = new ushort[1];

	public TiffReader(EndianBinaryReader reader)
	{
		startPosition = reader.GetBaseStream().Position;

		ReadDirectory(reader);
	}

	private void ReadDirectory(EndianBinaryReader reader)
	{
		// The flag is true when the first two bytes read as 0x4D4D; the helpers swap bytes when it
		// is false, so every later read goes through them.
		bool isLittleEndian = (reader.ReadInt16() == 0x4D4D);

		/* Check the TIFF magic number */
		if (ReadUInt16(reader, isLittleEndian) != 0x002A)
		{
			// A wrong magic number returns quietly, leaving every field at its default.
			return;
		}

		uint offset = ReadUInt32(reader, isLittleEndian);
		reader.GetBaseStream().Position = startPosition + offset;

		/* Number of tags in IFD */
		ushort numDirEntries = ReadUInt16(reader, isLittleEndian);

		ushort tag, type;
		uint count;
		long nextTell = reader.GetBaseStream().Position;

		for (int i = 0; i < numDirEntries; i++)
		{
			// The entry start is restored on each pass because reading a value may have moved the
			// stream to an out-of-line offset; each entry is 12 bytes.
			reader.GetBaseStream().Position = nextTell;
			nextTell += 12; /* 12 bytes per directory */

			tag = ReadUInt16(reader, isLittleEndian); /* Read tag */
			type = ReadUInt16(reader, isLittleEndian); /* type */
			count = ReadUInt32(reader, isLittleEndian); /* count */

			/* If the count of tag allows 4 bytes to be stored then just read the value*/
			if ((type == 1 || type == 2) && count > 4u || (type == 3 && count > 2u) ||
			    (type == 4 && count > 1u) || type == 5)
			{
				/* The offset is a pointer to the data*/
				uint valueOffset = ReadUInt32(reader, isLittleEndian);
				// Under TIFF rules a value of up to 4 bytes sits inside the entry: up to 4 BYTE or
				// ASCII items, 2 SHORTs or 1 LONG. Larger values, and every 8-byte RATIONAL, are
				// reached through an offset. Example: a SHORT with count 3 needs 6 bytes, so the
				// stream jumps to that offset.
				reader.GetBaseStream().Position = startPosition + valueOffset;
			}

			/* Read data depending on tag*/
			switch (tag)
			{
				// This is the TIFF image width tag, which may be stored as a SHORT or a LONG.
				case 0x0100:
				{
					width = (type == 3 ? ReadUInt16(reader, isLittleEndian) : ReadUInt32(reader, isLittleEndian));
					break;
				}

				/* TIFFTAG_IMAGELENGTH */
				case 0x0101:
				{
					height = (type == 3 ? ReadUInt16(reader, isLittleEndian) : ReadUInt32(reader, isLittleEndian));
					break;
				}

				// This is the TIFF X resolution tag, stored as a rational.
				case 0x011A:
				{
					xResolution = ReadRational(reader, isLittleEndian);
					break;
				}

				/* TIFFTAG_YRESOLUTION*/
				case 0x011B:
				{
					yResolution = ReadRational(reader, isLittleEndian);
					break;
				}

				/* TIFFTAG_PHOTOMETRIC*/
				case 0x0106:
				{
					photometric = (PhotometricInterpretation2) ReadUInt16(reader, isLittleEndian);
					break;
				}

				/* TIFFTAG_RESOLUTIONUNIT*/
				case 0x0128:
				{
					resolutionUnit = (ResolutionUnit2) ReadUInt16(reader, isLittleEndian);
					break;
				}

				/* TIFFTAG_COMPRESSION*/
				case 0x0103:
				{
					compression = (CompressionScheme) ReadUInt16(reader, isLittleEndian);
					break;
				}

				/* TIFFTAG_BITSPERSAMPLE*/
				case 0x0102:
				{
					// Reads count values; three samples take 6 bytes and so come from an offset,
					// while one or two are read inline.
					bitsPerSample = ReadUInt16Array(reader, isLittleEndian, count);
					break;
				}

				/* TIFFTAG_PLANARCONFIG*/
				case 0x011C:
				{
					planarConfiguration = (PlanarConfiguration3) ReadUInt16(reader, isLittleEndian);
					break;
				}

				/* TIFFTAG_SAMPLESPERPIXEL */
				case 0x0115:
				{
					samplesPerPixel = ReadUInt16(reader, isLittleEndian);
					break;
				}

				/* TIFFTAG_INKSET */
				case 0x014C:
				{
					inkSet = (InkSetType) ReadUInt16(reader, isLittleEndian);
					break;
				}

				/* TIFFTAG_NUMBEROFINKS */
				case 0x014E:
				{
					numberOfInks = ReadUInt16(reader, isLittleEndian);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Determines whether the specified data (bytes array) presents Tiff file format.
	/// </summary>
	/// <param name="data">Data bytes to check.</param>
	/// <returns>
	///   <c>true</c> if the specified data (bytes array) presents Tiff file format; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsTiffHeader(byte[] data)
	{
		// Only the two byte-order bytes are compared; the magic number is not read. Data shorter
		// than two bytes makes ReadInt16 throw EndOfStreamException.
		using (MemoryStream stream = new MemoryStream(data))
		{
			BinaryReader reader = new BinaryReader(stream);
			short byteOrder = reader.ReadInt16();
			return byteOrder == 0x4949 || byteOrder == 0x4D4D;
		}
	}

	private static ushort ReadUInt16(EndianBinaryReader reader, bool littleEdian)
	{
		ushort tmpShort = reader.ReadUInt16();
		if (!littleEdian)
			tmpShort = BitUtils.SwapUInt16Bytes(tmpShort);
		return tmpShort;
	}

	private static uint ReadUInt32(EndianBinaryReader reader, bool littleEdian)
	{
		uint tmpUint32 = reader.ReadUInt32();
		if (!littleEdian)
			tmpUint32 = BitUtils.SwapUInt32Bytes(tmpUint32);
		return tmpUint32;
	}

	private static ushort[] ReadUInt16Array(EndianBinaryReader reader, bool littleEdian,
		uint count)
	{
		Stream baseStream = reader.GetBaseStream();
		// Counts the whole 2-byte values left in the stream and throws before allocating when
		// count is larger; 10 bytes left allows up to 5 values.
		long available = (baseStream.Length - baseStream.Position) / sizeof(ushort);
		if (count > available)
		{
			throw new EndOfStreamException();
		}

		ushort[] values = new ushort[count];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = ReadUInt16(reader, littleEdian);
		}
		return values;
	}


	/// <summary>
	/// Returns the floating-point quotient, so 300/1 gives 300 and 7/2 gives 3.5. A zero denominator
	/// gives 0.
	/// </summary>
	private static double ReadRational(EndianBinaryReader reader, bool littleEdian)
	{
		uint numerator = ReadUInt32(reader, littleEdian);
		uint denominator = ReadUInt32(reader, littleEdian);
		return denominator != 0u ? (double) numerator / denominator : 0.0;
	}

	public int GetWidth()
	{
		// A width of zero, from a missing tag or a failed header, is reported as 100; GetHeight
		// does the same.
		if (width == 0u)
			return 100;
		return ((int) width);
	}

	public int GetHeight()
	{
		if (height == 0u)
			return 100;
		return ((int) height);
	}

	public double GetXResolution()
	{
		return xResolution;
	}

	public double GetYResolution()
	{
		return yResolution;
	}

	public bool IsSupported()
	{
		// The resolution unit gates all five colour categories, so any other unit rejects the
		// image regardless of colour or compression.
		if (resolutionUnit == ResolutionUnit2.None || resolutionUnit == ResolutionUnit2.Inch ||
		    resolutionUnit == ResolutionUnit2.Centimeter)
			return IsBilevelSupported() || IsGrayscaleSupported() || IsPaletteSupported() || IsRgbSupported() || IsCmykSupported();
		return false;
	}


	private bool IsBilevelSupported()
	{
		// A bit depth of 0 is accepted alongside 1, so a bilevel image with no BitsPerSample tag
		// still matches.
		if ((photometric == PhotometricInterpretation2.MinIsWhite || photometric == PhotometricInterpretation2.MinIsBlack) &&
		    (bitsPerSample[0] == 1 || bitsPerSample[0] == 0))
		{
			return compression == CompressionScheme.None || compression == CompressionScheme.Ccitt ||
			       compression == CompressionScheme.CcittFax3 || compression == CompressionScheme.CcittFax4 ||
			       compression == CompressionScheme.Lzw || compression == CompressionScheme.PackBits;
		}
		return false;
	}

	private bool IsGrayscaleSupported()
	{
		if ((photometric == PhotometricInterpretation2.MinIsWhite || photometric == PhotometricInterpretation2.MinIsBlack) &&
		    (bitsPerSample[0] == 4 || bitsPerSample[0] == 8 || bitsPerSample[0] == 16))
		{
			return compression == CompressionScheme.None || compression == CompressionScheme.Ccitt ||
			       compression == CompressionScheme.PackBits;
		}
		return false;
	}

	private bool IsPaletteSupported()
	{
		if (photometric == PhotometricInterpretation2.Palette &&
		    (bitsPerSample[0] == 1 || bitsPerSample[0] == 4 || bitsPerSample[0] == 8))
		{
			return compression == CompressionScheme.None || compression == CompressionScheme.Lzw ||
			       compression == CompressionScheme.PackBits;
		}

		return false;
	}

	private bool IsRgbSupported()
	{
		// RGB needs one BitsPerSample value per sample, for example 3 values when SamplesPerPixel
		// is 3.
		if (photometric == PhotometricInterpretation2.Rgb && planarConfiguration == PlanarConfiguration3.Contiguous &&
		    bitsPerSample.Length == samplesPerPixel && HasUniformBitsPerSample())
		{
			return compression == CompressionScheme.None || compression == CompressionScheme.Lzw ||
			       compression == CompressionScheme.OJpeg || compression == CompressionScheme.PackBits;
		}

		return false;
	}

	private bool IsCmykSupported()
	{
		if (photometric == PhotometricInterpretation2.Separated && planarConfiguration == PlanarConfiguration3.Contiguous &&
		    inkSet == InkSetType.Cmyk)
		{
			// numberOfInks defaults to 4, so a file without that tag still passes this check.
			if (numberOfInks == 4 && bitsPerSample.Length == samplesPerPixel && HasUniformBitsPerSample())
			{
				return compression == CompressionScheme.None || compression == CompressionScheme.Lzw ||
				       compression == CompressionScheme.OJpeg || compression == CompressionScheme.PackBits;
			}
		}

		return false;
	}

	private bool HasUniformBitsPerSample()
	{
			// The first depth must be 8 or 16 and every depth must equal it: [8, 8, 8] passes,
			// while [8, 8, 16] and [4, 4, 4] fail.
			bool uniform = bitsPerSample[0] == 8 || bitsPerSample[0] == 16;
			for (int i = 0; i < bitsPerSample.Length; i++)
			{
				uniform = uniform && (bitsPerSample[i] == bitsPerSample[0]);
			}

			return uniform;
	}
}
