/*
 * GridCell is an ImageLoadException that also carries a column and a row, and its ToString joins
 * table strings with the error code, column and row. TiffImageInfo reads the TIFF header and the
 * first image file directory from a stream. It resolves every file offset against the stream
 * position at construction, stores a chosen set of tags in fields, and leaves defaults for tags
 * that are absent. IsSupported then checks those fields against fixed combinations of photometric
 * type, bit depth and compression.
 */
using System;
using System.IO;

internal sealed class GridCell : ImageLoadException {
	private int column;
	private int row;
	/// <summary>
	/// Leaves column and row at 0.
	/// </summary>
	public GridCell() {
	}
	public GridCell(int column, int row, IIndexProvider indexProvider) : base(indexProvider) {
		this.column = column;
		this.row = row;
	}
	public int GetColumn2() {
		return column;
	}
	public void SetColumn2(int value) {
		column = value;
	}
	public int GetRow() {
		return row;
	}
	public void SetRow(int value) {
		row = value;
	}
	public override string ToString() {
		// The error code comes from the inherited ComputeErrorCode.
		return StringTable.GetString(1522930209) + ComputeErrorCode().ToString() + StringTable.GetString(1522930187) + column.ToString() + StringTable.GetString(1522929999) + row.ToString() + StringTable.GetString(1522930427);
	}
}

internal sealed class TiffImageInfo {
	/// <summary>
	/// Offsets inside the file are added to this base, so a TIFF that starts partway into a stream
	/// is still read correctly.
	/// </summary>
	private readonly long startPosition;
	private uint imageWidth;
	private uint imageLength;
	private double xResolution;
	private double yResolution;
	public TiffImageInfo(byte[] buffer) : this(new BigEndianReader3(new MemoryStream(buffer))) {
	}

	private PhotometricInterpretation photometric = PhotometricInterpretation.Unknown;
	private SampleFormat2 sampleFormat = SampleFormat2.SignedInteger;
	private ImageCompression compression = ImageCompression.None;
	private PlanarConfiguration planarConfiguration = PlanarConfiguration.Contiguous;
	private ExtraSamples2 inkSet = ExtraSamples2.AssociatedAlpha;
	private ushort samplesPerPixel = 1;
	private ushort numberOfInks = 4;
	/// <summary>
	/// A one-element array of 0 stands in when tag 258 is absent, so the checks below can read
	/// bitsPerSample[0].
	/// </summary>
	private ushort[] bitsPerSample = new ushort[1];
	public TiffImageInfo(BigEndianReader3 reader) {
		startPosition = reader.GetBaseStream().Position;
		Load(reader);
	}

	private void Load(BigEndianReader3 reader) {
		// The mark is read big-endian. 0x4D4D selects big-endian, and any other value is treated
		// as little-endian.
		bool isMotorolaOrder = reader.ReadBigInt16() == 0x4d4d;
		// If the magic number is not 42, loading stops and every field keeps its default.
		if (ReadUInt16(reader, isMotorolaOrder) != 42) {
			return;
		}
		ushort tag;
		ushort type;
		uint count;
		long position;
		int i;
		uint entriesOffsetByte = ReadUInt32(reader, isMotorolaOrder);
		reader.GetBaseStream().Position = startPosition + entriesOffsetByte;
		ushort dirEntries = ReadUInt16(reader, isMotorolaOrder);
		position = reader.GetBaseStream().Position;
		// Entries are 12 bytes each. The next entry's position is saved before any seek, so
		// jumping to an out-of-line value does not disturb the walk.
		for (i = 0; i < dirEntries; i++) {
			reader.GetBaseStream().Position = position;
			position = position + 12;
			tag = ReadUInt16(reader, isMotorolaOrder);
			type = ReadUInt16(reader, isMotorolaOrder);
			count = ReadUInt32(reader, isMotorolaOrder);
			// A value that does not fit in the 4-byte field sits at an offset. That covers more
			// than 4 bytes or chars, more than 2 shorts, more than 1 long, and every rational,
			// which is 8 bytes. For example, BitsPerSample with 3 shorts takes 6 bytes and is read
			// from the offset.
			if ((type == 1 || type == 2) && count > 4 || type == 3 && count > 2 || type == 4 && count > 1 || type == 5) {
				uint valOffset = ReadUInt32(reader, isMotorolaOrder);
				reader.GetBaseStream().Position = startPosition + valOffset;
			}

			switch (tag) {
				case 256:
					// Width and length may be stored as SHORT (type 3) or LONG.
					imageWidth = type == 3 ? ReadUInt16(reader, isMotorolaOrder) : ReadUInt32(reader, isMotorolaOrder);
					break;
				case 257:
					imageLength = type == 3 ? ReadUInt16(reader, isMotorolaOrder) : ReadUInt32(reader, isMotorolaOrder);
					break;
				case 282:
					xResolution = ReadRational(reader, isMotorolaOrder);
					break;
				case 283:
					yResolution = ReadRational(reader, isMotorolaOrder);
					break;
				case 262:
					photometric = (PhotometricInterpretation)ReadUInt16(reader, isMotorolaOrder);
					break;
				case 296:
					sampleFormat = (SampleFormat2)ReadUInt16(reader, isMotorolaOrder);
					break;
				case 259:
					compression = (ImageCompression)ReadUInt16(reader, isMotorolaOrder);
					break;
				case 258:
					bitsPerSample = ReadUInt16Array(reader, isMotorolaOrder, count);
					break;
				case 284:
					planarConfiguration = (PlanarConfiguration)ReadUInt16(reader, isMotorolaOrder);
					break;
				case 277:
					samplesPerPixel = ReadUInt16(reader, isMotorolaOrder);
					break;
				case 332:
					inkSet = (ExtraSamples2)ReadUInt16(reader, isMotorolaOrder);
					break;
				case 334: // NumberOfInks
					numberOfInks = ReadUInt16(reader, isMotorolaOrder);
					break;
			}
		}
	}

	public static bool IsTiff(byte[] buffer) {
		MemoryStream stream = new MemoryStream(buffer);
		try {
			return IsTiff((Stream)stream);
		} finally {
			if (stream is IDisposable)
				((IDisposable)stream).Dispose();
		}
	}

	public static bool IsTiff(Stream stream) {
		// BinaryReader reads little-endian, but both accepted marks are symmetric, so byte order
		// does not matter here. The stream advances by 2 bytes.
		int signature = new BinaryReader(stream).ReadInt16();
		return signature == 0x4949 || signature == 0x4d4d;
	}

	/// <summary>
	/// The reader always reads big-endian, so little-endian files swap the bytes. For example,
	/// bytes 2A 00 read as 0x2A00 become 0x002A, which is 42.
	/// </summary>
	private static ushort ReadUInt16(BigEndianReader3 reader, Boolean isMotorolaOrder) {
		ushort result = reader.ReadBigUInt16();
		if (!isMotorolaOrder) {
			result = BitUtilities.ReverseUInt16Bytes(result);
		}

		return result;
	}

	private static uint ReadUInt32(BigEndianReader3 reader, Boolean isMotorolaOrder) {
		uint result = reader.ReadBigUInt32();
		if (!isMotorolaOrder) {
			result = BitUtilities.ReverseUInt32Bytes(result);
		}

		return result;
	}

	private static ushort[] ReadUInt16Array(BigEndianReader3 reader, Boolean isMotorolaOrder, uint count) {
		Stream baseStream = reader.GetBaseStream();
		long available = baseStream.Length - baseStream.Position;
		// Checks that enough bytes remain before allocating. With 10 bytes left at most 5 values
		// fit, and a larger count throws EndOfStreamException.
		if (available < 0 || count > available / 2) {
			throw new EndOfStreamException();
		}

		ushort[] values = new ushort[(int)count];
		for (int i = 0; i < values.Length; i++) {
			values[i] = ReadUInt16(reader, isMotorolaOrder);
		}

		return values;
	}

	private static double ReadRational(BigEndianReader3 reader, Boolean isMotorolaOrder) {
		uint numerator = ReadUInt32(reader, isMotorolaOrder);
		uint denominator = ReadUInt32(reader, isMotorolaOrder);

		// The division is done in floating point, so 7/2 gives 3.5. A zero denominator gives 0.
		return (denominator != 0) ? ((double)numerator / denominator) : 0.0;
	}

	public int GetImageWidth() {
		// 0 means the tag was absent, and 100 is returned in that case. GetImageLength follows the
		// same rule.
		if (imageWidth == 0) {
			return 100;
		}

		return (int)imageWidth;
	}

	public int GetImageLength() {
		if (imageLength == 0) {
			return 100;
		}

		return (int)imageLength;
	}

	public double GetXResolution() {
		return xResolution;
	}

	public double GetYResolution() {
		return yResolution;
	}

	/// <summary>
	/// The sample format must be an integer or floating-point format, and then any one of the five
	/// layout checks must pass.
	/// </summary>
	public bool IsSupported() {
		if (sampleFormat != SampleFormat2.UnsignedInteger && sampleFormat != SampleFormat2.SignedInteger &&
			sampleFormat != SampleFormat2.FloatingPoint) {
			return false;
		}

		return IsBilevel() || IsGrayscale() || IsPalette() || IsRgb() || IsSeparated();
	}

	// Bilevel (min-is-white or min-is-black).
	private Boolean IsBilevel() {
		if (photometric == PhotometricInterpretation.MinIsWhite || photometric == PhotometricInterpretation.MinIsBlack) {
			// This branch accepts a first BitsPerSample of 1, or 0 when the tag is absent.
			if (bitsPerSample[0] == 1 || bitsPerSample[0] == 0) {
				return compression == ImageCompression.None || compression == ImageCompression.Rle ||
					compression == ImageCompression.Ccitt3 || compression == ImageCompression.Ccitt4 ||
					compression == ImageCompression.Lzw || compression == ImageCompression.PackBits;
			}
		}

		return false;
	}

	// Grayscale, 4, 8 or 16 bits.
	private Boolean IsGrayscale() {
		if (photometric == PhotometricInterpretation.MinIsWhite || photometric == PhotometricInterpretation.MinIsBlack) {
			if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8 || bitsPerSample[0] == 16) {
				// Grayscale accepts fewer compressions than bilevel: neither CCITT variant nor
				// LZW.
				return compression == ImageCompression.None || compression == ImageCompression.Rle || compression == ImageCompression.PackBits;
			}
		}

		return false;
	}

	// Palette color, 1, 4 or 8 bits.
	private Boolean IsPalette() {
		if (photometric == PhotometricInterpretation.Palette) {
			if (bitsPerSample[0] == 1 || bitsPerSample[0] == 4 || bitsPerSample[0] == 8) {
				return compression == ImageCompression.None || compression == ImageCompression.Lzw || compression == ImageCompression.PackBits;
			}
		}

		return false;
	}

	// RGB color.
	private Boolean IsRgb() {
		// There must be one BitsPerSample entry per sample, all equal to 8 or 16. For example,
		// [8,8,8] with 3 samples passes, but the same array with 4 samples fails.
		return photometric == PhotometricInterpretation.Rgb &&
			planarConfiguration == PlanarConfiguration.Contiguous &&
			bitsPerSample.Length == samplesPerPixel &&
			HasEqualSamples() &&
			(compression == ImageCompression.None || compression == ImageCompression.Lzw || compression == ImageCompression.Jpeg || compression == ImageCompression.PackBits);
	}

	// Separated with four inks.
	private Boolean IsSeparated() {
		// inkSet must equal AssociatedAlpha, which is also its value when tag 332 is absent.
		// numberOfInks defaults to 4 in the same way.
		return photometric == PhotometricInterpretation.Separated &&
			planarConfiguration == PlanarConfiguration.Contiguous &&
			inkSet == ExtraSamples2.AssociatedAlpha &&
			numberOfInks == 4 &&
			bitsPerSample.Length == samplesPerPixel &&
			HasEqualSamples() &&
			(compression == ImageCompression.None || compression == ImageCompression.Lzw || compression == ImageCompression.Jpeg || compression == ImageCompression.PackBits);
	}

	private Boolean HasEqualSamples() {
		// Starts true only when the first entry is 8 or 16, then requires every entry to equal it.
		// For example, [16,16,16] passes, while [8,16,8] and [4,4,4] fail.
		Boolean allEqualSamples = (bitsPerSample[0] == 8) || (bitsPerSample[0] == 16);
		for (int i = 0; i < bitsPerSample.Length; i++) {
			allEqualSamples = allEqualSamples && bitsPerSample[i] == bitsPerSample[0];
		}

		return allEqualSamples;
	}
}
