/*
 * Sniffs image and metafile formats from their leading bytes, reads pixel size and resolution out
 * of bitmap, PNG-style chunk, JPEG and metafile headers, and builds or converts image byte
 * streams. The Is* checks read only a fixed prefix, so on a too-short array BinaryReader throws
 * EndOfStreamException rather than returning false. The bitmap builders share one layout: a
 * 14-byte file header, then a 40-byte info header and its colour table, then pixel data. The
 * metrics readers return a ScaledRectangle whose scale falls back to 96 when a header gives zero
 * or no resolution. The GDI+ helpers copy or re-encode images, and most of them dispose their
 * temporary bitmaps and graphics themselves.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Stateless static helpers; the only shared state is the stream position each reader advances, so
/// the order of reads inside a method matters.
/// </summary>
internal sealed class ImageUtilities
{
	public static bool IsTiff(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			// Reads the first two bytes as one little-endian short and accepts either of two
			// byte-order values.
			int byteOrder = new BinaryReader(memoryStream).ReadInt16();
			return byteOrder == 18761 || byteOrder == 19789;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsJpeg(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			// Needs at least two bytes; the first two bytes, read little-endian, must match one
			// fixed value.
			if (new BinaryReader(memoryStream).ReadUInt16() != 55551)
			{
				return false;
			}
			return true;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsPng(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			// The check runs over two four-byte words, so all of the first eight bytes must match;
			// a mismatch in the first word returns before the second is read.
			if (binaryReader.ReadUInt32() != 1196314761u)
			{
				return false;
			}
			if (binaryReader.ReadUInt32() != 169478669u)
			{
				return false;
			}
			return true;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsBmp(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			// The fields are walked in header order: signature, file size, a skipped reserved
			// word, data offset, then the info header size.
			if (binaryReader.ReadUInt16() != 19778)
			{
				return false;
			}
			uint fileSize = binaryReader.ReadUInt32();
			binaryReader.ReadUInt32();
			uint dataOffset = binaryReader.ReadUInt32();
			// A file size of zero is tolerated; otherwise the pixel data offset may not point past
			// the declared end of file.
			if (fileSize != 0 && dataOffset > fileSize)
			{
				return false;
			}
			uint headerSize = binaryReader.ReadUInt32();
			// A 12-byte header stores width and height as two 16-bit values (one uint here);
			// larger headers of at least 16 bytes store them as two 32-bit values, so the reads
			// that follow stay aligned to the planes field.
			bool isCoreHeader = headerSize == 12;
			if (!isCoreHeader && headerSize < 16)
			{
				return false;
			}
			if (isCoreHeader)
			{
				binaryReader.ReadUInt32();
			}
			else
			{
				binaryReader.ReadInt32();
				binaryReader.ReadInt32();
			}
			// The planes count must be exactly 1 and the bit depth one of the six listed values,
			// or the data is rejected.
			if (binaryReader.ReadUInt16() != 1)
			{
				return false;
			}
			uint bitCount = binaryReader.ReadUInt16();
			return bitCount switch
			{
				32u => true, 
				24u => true, 
				16u => true, 
				8u => true, 
				4u => true, 
				1u => true, 
				_ => false, 
			};
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsGif(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			// Reads four bytes but masks away the high byte, so only the first three bytes take
			// part in the comparison; the array still needs four bytes.
			return (new BinaryReader(memoryStream).ReadInt32() & 0xFFFFFF) == 4606279;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsLegacyFormatHeader(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			// A leading zero word is taken to mean a 512-byte prefix. It is accepted only when the
			// big-endian word at offset 512 equals the byte count after the prefix; e.g. a
			// 1000-byte array needs 488 there.
			if (binaryReader.ReadUInt16() == 0)
			{
				if (data.Length < 514)
				{
					return false;
				}
				memoryStream.Seek(512L, SeekOrigin.Begin);
				if (IoUtil.ReverseByteOrderUShort(binaryReader.ReadUInt16()) != data.Length - 512)
				{
					return false;
				}
			}
			// Four words are skipped before the opcode, which therefore sits at offset 10 without
			// the prefix and at offset 522 with it.
			binaryReader.ReadUInt16();
			binaryReader.ReadUInt16();
			binaryReader.ReadUInt16();
			binaryReader.ReadUInt16();
			int opcode = IoUtil.ReverseByteOrderUShort(binaryReader.ReadUInt16());
			if (opcode == 4353)
			{
				return true;
			}
			// Opcode 17 is accepted only when the next big-endian word also matches.
			if (opcode == 17 && IoUtil.ReverseByteOrderUShort(binaryReader.ReadUInt16()) == 767)
			{
				return true;
			}
			return false;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsOs2BitmapHeader(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			// Only the first little-endian word is tested; the array needs at least two bytes.
			if (new BinaryReader(memoryStream).ReadUInt16() != 40)
			{
				return false;
			}
			return true;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsGltfBinary(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			if (new BinaryReader(memoryStream).ReadUInt32() != 1179937895u)
			{
				return false;
			}
			return true;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsCompressedMetafileHeader(byte[] data)
	{
		// Unlike most checks here, null and empty input return false instead of throwing.
		if (data == null || data.Length == 0)
		{
			return false;
		}
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			// The file type must be 1 or 2 and the header-size word 9; then 12 bytes are skipped
			// and the word at offset 16 must be zero. The headers written by ConvertToIcon and
			// CreateBlankIcon satisfy all three tests.
			short fileType = binaryReader.ReadInt16();
			if (fileType != 1 && fileType != 2)
			{
				return false;
			}
			if (binaryReader.ReadInt16() != 9)
			{
				return false;
			}
			binaryReader.ReadInt16();
			binaryReader.ReadInt32();
			binaryReader.ReadInt16();
			binaryReader.ReadInt32();
			if (binaryReader.ReadInt16() != 0)
			{
				return false;
			}
			return true;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsPlaceableMetafile(byte[] data)
	{
		if (data == null)
		{
			return false;
		}
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			// The first four bytes must match a fixed key and the following word at offset 4 must
			// be zero.
			if (binaryReader.ReadUInt32() != 2596720087u)
			{
				return false;
			}
			if (binaryReader.ReadInt16() != 0)
			{
				return false;
			}
			return true;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static bool IsWindowsMetafile(byte[] data)
	{
		// The compressed-header check runs first; the placeable check only sees data the first one
		// rejected.
		if (IsCompressedMetafileHeader(data))
		{
			return true;
		}
		return IsPlaceableMetafile(data);
	}

	public static bool IsEmf(byte[] data)
	{
		if (data == null)
		{
			return false;
		}
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			// The first record type must be 1 and the four bytes at offset 40 must match a fixed
			// signature, so at least 44 bytes are required.
			if (binaryReader.ReadUInt32() != 1u)
			{
				return false;
			}
			binaryReader.BaseStream.Position = 40L;
			if (binaryReader.ReadUInt32() != 1179469088u)
			{
				return false;
			}
			return true;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static EmfKind GetEmfKind(byte[] data)
	{
		if (IsEmf(data))
		{
			MemoryStream memoryStream = new MemoryStream(data);
			try
			{
				BinaryReader binaryReader = new BinaryReader(memoryStream);
				binaryReader.ReadUInt32();
				// The second word of the first record is its size, so seeking there lands on the
				// first record after the header.
				uint headerSize = binaryReader.ReadUInt32();
				memoryStream.Seek(headerSize, SeekOrigin.Begin);
				// If that record is not type 70, it is plain EMF. Otherwise its size and data size
				// are skipped and an identifier is compared.
				if (binaryReader.ReadUInt32() != 70)
				{
					return EmfKind.Emf;
				}
				binaryReader.ReadInt32();
				binaryReader.ReadInt32();
				if (binaryReader.ReadInt32() == 726027589)
				{
					if (binaryReader.ReadUInt16() != 16385)
					{
						return EmfKind.Emf;
					}
					// After the identifier and a matching version word, bit 0 of the flags word
					// selects between the dual and the plus-only variant; a mismatched version
					// word falls back to Emf.
					if ((binaryReader.ReadUInt16() & 1) == 1)
					{
						return EmfKind.EmfPlusDual;
					}
					return EmfKind.EmfPlusOnly;
				}
				return EmfKind.Emf;
			}
			finally
			{
				((IDisposable)memoryStream).Dispose();
			}
		}
		// Anything that fails IsEmf, including null, yields None rather than an exception.
		return EmfKind.None;
	}

	public static byte[] WrapDibAsBitmap(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			// The whole array is treated as a headerless bitmap (info header, colour table,
			// pixels) starting at position 0.
			return BuildBitmapFile(new BinaryReader(memoryStream), data.Length);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	/// <summary>
	/// Prefixes the next length bytes of the reader with a 14-byte file header. The info header is
	/// read only to size the colour table, and the position is rewound so the copy starts at the
	/// info header itself.
	/// </summary>
	private static byte[] BuildBitmapFile(BinaryReader reader, int length)
	{
		int position = (int)reader.BaseStream.Position;
		// The requested length must fit in what remains of the stream after the current position,
		// or InvalidDataException is thrown.
		if (length < 0 || length > reader.BaseStream.Length - position)
		{
			throw new InvalidDataException();
		}
		BitmapHeaderInfo bitmapHeaderInfo = new BitmapHeaderInfo();
		bitmapHeaderInfo.Read(reader);
		reader.BaseStream.Position = position;
		byte[] array = new byte[14 + length];
		MemoryStream memoryStream = new MemoryStream(array);
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			BitMapFileHeader bitMapFileHeader = new BitMapFileHeader();
			bitMapFileHeader.SetFileSize((uint)(14 + length));
			// The pixel offset assumes a 40-byte info header: 14 + 40 = 54, plus the colour table;
			// e.g. a 1024-byte table puts the pixels at 1078.
			bitMapFileHeader.SetDataOffset((uint)(54 + bitmapHeaderInfo.GetColorTableSize()));
			bitMapFileHeader.Write(binaryWriter);
			binaryWriter.Flush();
			reader.Read(array, 14, length);
			return array;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static byte[] ReadBitmapSlice(BinaryReader reader, int headerLength, int dataLength)
	{
		long position = reader.BaseStream.Position;
		// The header starts at the current position and the pixel data is taken to follow it
		// directly, headerLength bytes later.
		return BuildBitmapWithOffset(reader, position, headerLength, position + headerLength, dataLength);
	}

	/// <summary>
	/// Rebuilds a complete bitmap file from an info header and a separately located pixel block.
	/// The colour table read right after the header is copied, and the reader ends just past the
	/// pixel data.
	/// </summary>
	public static byte[] BuildBitmapWithOffset(BinaryReader reader, long headerPosition, long headerLength, long dataPosition, long dataLength)
	{
		reader.BaseStream.Position = headerPosition;
		BitmapHeaderInfo bitmapHeaderInfo = new BitmapHeaderInfo();
		bitmapHeaderInfo.Read(reader);
		int colorTableSize = bitmapHeaderInfo.GetColorTableSize();
		// Both the colour table and the pixel block must lie inside the stream, and neither size
		// may be negative; otherwise InvalidDataException.
		if (colorTableSize < 0 || colorTableSize > reader.BaseStream.Length - reader.BaseStream.Position || dataLength < 0 || dataLength > reader.BaseStream.Length - dataPosition)
		{
			throw new InvalidDataException();
		}
		// Worked sizes: an 8-byte colour table and 100 data bytes give headerSize 48, an output of
		// 162 bytes, and a pixel offset of 62.
		int headerSize = 40 + colorTableSize;
		byte[] colorTable = reader.ReadBytes(colorTableSize);
		reader.BaseStream.Position = dataPosition;
		byte[] array = new byte[14 + headerSize + dataLength];
		MemoryStream memoryStream = new MemoryStream(array);
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			BitMapFileHeader bitMapFileHeader = new BitMapFileHeader();
			bitMapFileHeader.SetFileSize((uint)(14 + headerSize + dataLength));
			bitMapFileHeader.SetDataOffset((uint)(14 + headerSize));
			bitMapFileHeader.Write(binaryWriter);
			bitmapHeaderInfo.Write(binaryWriter);
			binaryWriter.Write(colorTable);
			binaryWriter.Flush();
			reader.Read(array, 14 + headerSize, (int)dataLength);
			return array;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static Bitmap LoadBitmap(BinaryReader reader, int length)
	{
		// The MemoryStream is left open on purpose, since a GDI+ image decoded from a stream needs
		// that stream for its lifetime.
		return (Bitmap)Image.FromStream(new MemoryStream(BuildBitmapFile(reader, length)));
	}

	public static Bitmap TryLoadBitmap(BinaryReader reader, int headerLength, int dataLength)
	{
		// Only decoding failures are swallowed and yield null; an InvalidDataException from
		// building the slice still propagates.
		MemoryStream memoryStream = new MemoryStream(ReadBitmapSlice(reader, headerLength, dataLength));
		Bitmap result = null;
		try
		{
			result = (Bitmap)Image.FromStream(memoryStream);
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Builds a bottom-up 1-bit bitmap file from top-down rows of stride bytes. Any other plane
	/// count or bit depth throws FormulaException with ErrorKind.InvalidData.
	/// </summary>
	public static byte[] BuildRowImage(int width, int height, int horizontalResolution, int verticalResolution, int planes, int bitCount, int stride, byte[] pixels)
	{
		if (planes != 1)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187852211));
		}
		if (bitCount != 1)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187852241));
		}
		// 62 bytes of headers come first: the 14-byte file header, the 40-byte info header and two
		// 4-byte palette entries.
		int fileSize = 62 + pixels.Length * 2;
		byte[] array = new byte[fileSize];
		MemoryStream memoryStream = new MemoryStream(array);
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			BitMapFileHeader bitMapFileHeader = new BitMapFileHeader();
			bitMapFileHeader.SetFileSize((uint)fileSize);
			bitMapFileHeader.SetDataOffset(62u);
			bitMapFileHeader.Write(binaryWriter);
			BitmapHeaderInfo bitmapHeaderInfo = new BitmapHeaderInfo();
			bitmapHeaderInfo.SetWidth(width);
			bitmapHeaderInfo.SetHeight(height);
			bitmapHeaderInfo.SetPlanes((ushort)planes);
			bitmapHeaderInfo.SetBitCount((ushort)bitCount);
			bitmapHeaderInfo.SetHorizontalResolution(horizontalResolution);
			bitmapHeaderInfo.SetVerticalResolution(verticalResolution);
			bitmapHeaderInfo.Write(binaryWriter);
			// The two palette entries follow the info header, so index 0 and index 1 map to these
			// two values.
			binaryWriter.Write(0);
			binaryWriter.Write(16777215);
			binaryWriter.Flush();
			// Bitmap rows must be padded to a multiple of four bytes; e.g. stride 3 rounds up to
			// 4, giving one zero byte per row.
			int padding = IoUtil.RoundUpToMultiple(stride, 4) - stride;
			int offset = (int)bitMapFileHeader.GetDataOffset();
			// Rows are emitted from last to first because bitmap files store the bottom row first
			// when the height is positive.
			for (int row = height - 1; row >= 0; row--)
			{
				for (int i = 0; i < stride; i++)
				{
					int index = row * stride + i;
					array[offset] = pixels[index];
					offset++;
				}
				for (int j = 0; j < padding; j++)
				{
					array[offset] = 0;
					offset++;
				}
			}
			return array;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static ScaledRectangle ReadExifDimensions(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			// Skips the 14-byte file header and reads the info header that follows it.
			memoryStream.Position = 14L;
			BinaryReader reader = new BinaryReader(memoryStream);
			BitmapHeaderInfo bitmapHeaderInfo = new BitmapHeaderInfo();
			bitmapHeaderInfo.Read(reader);
			// Resolutions from the header are divided by 39.37007874015748; e.g. 3780 becomes
			// about 96.01. A zero resolution is replaced with 96.
			ScaledRectangle scaledRectangle = ScaledRectangle.CreateScaled(bitmapHeaderInfo.GetWidth(), bitmapHeaderInfo.GetHeight(), (double)bitmapHeaderInfo.GetHorizontalResolution() / 39.37007874015748, (double)bitmapHeaderInfo.GetVerticalResolution() / 39.37007874015748);
			if (scaledRectangle.GetScaleX() == 0.0)
			{
				scaledRectangle.SetScaleX(96.0);
			}
			if (scaledRectangle.GetScaleY() == 0.0)
			{
				scaledRectangle.SetScaleY(96.0);
			}
			return scaledRectangle;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static ScaledRectangle ReadPlaceableDimensions(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			// Width and height are the two little-endian words at offsets 6 and 8; the scale is
			// fixed at 96 on both axes.
			memoryStream.Position = 6L;
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			ushort width = binaryReader.ReadUInt16();
			ushort height = binaryReader.ReadUInt16();
			return ScaledRectangle.CreateScaled(width, height, 96.0, 96.0);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static ScaledRectangle ReadImageInfo(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			return ReadRiffImageInfo(memoryStream);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static ScaledRectangle ReadRiffImageInfo(Stream stream)
	{
		ScaledRectangle scaledRectangle = ScaledRectangle.CreateDefault();
		BigEndianReader reader = new BigEndianReader(stream);
		// Skips an 8-byte signature. Each chunk is then a big-endian length, a four-character
		// type, data, and four trailing bytes.
		stream.Position = 8L;
		bool done = false;
		while (!done && stream.Position < stream.Length)
		{
			uint chunkLength = reader.ReadUInt32();
			string chunkType = new string(reader.ReadChars(4));
			if (chunkType == StringPool.Lookup(-187852271))
			{
				scaledRectangle.SetWidth(reader.ReadInt32());
				scaledRectangle.SetHeight(reader.ReadInt32());
				// Steps back over the eight bytes just read, so the common skip below, length + 4,
				// still lands on the next chunk.
				stream.Seek(-8L, SeekOrigin.Current);
			}
			else if (chunkType == StringPool.Lookup(-187858835))
			{
				uint pixelsPerUnitX = reader.ReadUInt32();
				uint pixelsPerUnitY = reader.ReadUInt32();
				// The two densities are applied only when the unit byte is 1; the default scale
				// from CreateDefault stays otherwise.
				if (reader.ReadByte() == 1)
				{
					scaledRectangle.SetScaleX((double)pixelsPerUnitX / 39.37007874015748);
					scaledRectangle.SetScaleY((double)pixelsPerUnitY / 39.37007874015748);
				}
				// Reaching the second or third recognised chunk type ends the scan; so does the
				// end of the stream.
				done = true;
			}
			else if (chunkType == StringPool.Lookup(-187858821))
			{
				done = true;
			}
			stream.Seek((long)(chunkLength + 4), SeekOrigin.Current);
		}
		return scaledRectangle;
	}

	public static ScaledRectangle ReadJpegInfo(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			ScaledRectangle scaledRectangle = ScaledRectangle.CreateDefault();
			BigEndianReader reader = new BigEndianReader(memoryStream);
			// Skips the two-byte start marker, then walks segments until a frame marker holds the
			// dimensions.
			reader.ReadUInt16();
			ushort marker = reader.ReadUInt16();
			// Markers 65472 through 65487 stop the walk, except 65476 and 65484, which are skipped
			// like any other segment.
			while ((marker & 0xFFF0) != 65472 || marker == 65476 || marker == 65484)
			{
				if (!ReadJpegSegment(marker, reader, scaledRectangle))
				{
					// Segments not handled by ReadJpegSegment are skipped by their length, which
					// counts its own two bytes; hence the -2.
					ushort segmentLength = reader.ReadUInt16();
					memoryStream.Seek(segmentLength - 2, SeekOrigin.Current);
				}
				marker = reader.ReadUInt16();
				// A zero word means the reader is inside fill or entropy data, so it scans forward
				// to the next 0xFF byte and reads the marker from there.
				if (marker == 0)
				{
					for (int i = (int)memoryStream.Position; i < data.Length; i++)
					{
						if (data[i] == byte.MaxValue)
						{
							memoryStream.Seek(i, SeekOrigin.Begin);
							break;
						}
					}
					marker = reader.ReadUInt16();
				}
			}
			// A scale of 1 or less is treated as unset and replaced with 96, which also covers
			// JFIF aspect-only densities.
			if (scaledRectangle.GetScaleX() <= 1.0)
			{
				scaledRectangle.SetScaleX(96.0);
			}
			if (scaledRectangle.GetScaleY() <= 1.0)
			{
				scaledRectangle.SetScaleY(96.0);
			}
			// Skips the frame segment's length word and one more byte, so height and width are
			// read in that order.
			memoryStream.Seek(3L, SeekOrigin.Current);
			scaledRectangle.SetHeight(reader.ReadUInt16());
			scaledRectangle.SetWidth(reader.ReadUInt16());
			return scaledRectangle;
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	private static bool ReadJpegSegment(ushort marker, BigEndianReader reader, ScaledRectangle info)
	{
		// Returns true only for the two marker values it fully consumes; the caller skips every
		// other segment itself.
		if (marker == 65504)
		{
			ReadJfifSegment(reader, info);
			return true;
		}
		if (marker == 65505)
		{
			ReadExifSegment(reader, info);
			return true;
		}
		return false;
	}

	private static void ReadJfifSegment(BigEndianReader reader, ScaledRectangle info)
	{
		ushort segmentLength = reader.ReadUInt16();
		// After the length word, seven bytes are skipped to reach the unit byte.
		reader.GetStream().Seek(7L, SeekOrigin.Current);
		byte unit = reader.ReadByte();
		ushort densityX = reader.ReadUInt16();
		ushort densityY = reader.ReadUInt16();
		// Unit 1 takes the densities as they are; unit 2 multiplies them by 2.54, e.g. 38 becomes
		// 96.52. Any other unit leaves the scale unchanged.
		switch (unit)
		{
		case 1:
			info.SetScaleX(densityX);
			info.SetScaleY(densityY);
			break;
		case 2:
			info.SetScaleX((double)densityX * 2.54);
			info.SetScaleY((double)densityY * 2.54);
			break;
		}
		if (info.GetScaleX() == 0.0)
		{
			info.SetScaleX(96.0);
		}
		if (info.GetScaleY() == 0.0)
		{
			info.SetScaleY(96.0);
		}
		// Exactly 14 bytes have been consumed so far (2 + 7 + 1 + 2 + 2), so this lands at the
		// segment's end.
		reader.GetStream().Seek(segmentLength - 14, SeekOrigin.Current);
	}

	private static void ReadExifSegment(BigEndianReader reader, ScaledRectangle info)
	{
		long segmentStart = reader.GetStream().Position;
		ushort segmentLength = reader.ReadUInt16();
		string identifier = new string(reader.ReadChars(6));
		// The unit defaults to 2, so resolutions are used as read unless a unit tag of 3 appears.
		int resolutionUnit = 2;
		bool hasResolutionY = false;
		bool hasResolutionX = false;
		if (identifier.StartsWith(StringPool.Lookup(-187852262)))
		{
			long tiffStart = reader.GetStream().Position;
			// The byte-order word is compared raw; every later value goes through the ordered
			// readers, which swap bytes when the data is little-endian.
			bool bigEndian = reader.ReadUInt16Raw() == 19789;
			ReadUInt16Ordered(reader, bigEndian);
			uint directoryOffset = ReadUInt32Ordered(reader, bigEndian);
			// The directory offset counts from the TIFF start, and eight bytes (order, marker,
			// offset) have already been read, hence the -8.
			reader.GetStream().Seek((long)(directoryOffset - 8u), SeekOrigin.Current);
			ushort entryCount = ReadUInt16Ordered(reader, bigEndian);
			for (int i = 0; i < entryCount; i++)
			{
				ushort tag = ReadUInt16Ordered(reader, bigEndian);
				ushort type = ReadUInt16Ordered(reader, bigEndian);
				ReadUInt32Ordered(reader, bigEndian);
				// Each directory entry holds tag, type, count and value/offset; the count is read
				// and discarded.
				uint value = ReadUInt32Ordered(reader, bigEndian);
				if (tag == 282)
				{
					info.SetScaleX(ReadRational(reader, tiffStart + value, bigEndian));
					hasResolutionX = true;
				}
				else if (tag == 283)
				{
					info.SetScaleY(ReadRational(reader, tiffStart + value, bigEndian));
					hasResolutionY = true;
				}
				else if (tag == 296 && type == 3)
				{
					// A short stored in the four-byte value field occupies the first two bytes.
					// Read big-endian, those are the high half; after swapping for little-endian
					// data, they are the low half.
					resolutionUnit = (int)(bigEndian ? (value >> 16) : value) & 0xFFFF;
				}
			}
		}
		// Unit 3 multiplies only the resolutions that were actually present by 2.54; e.g. 118
		// becomes 299.72.
		if (resolutionUnit == 3)
		{
			if (hasResolutionX)
			{
				info.SetScaleX(info.GetScaleX() * 2.54);
			}
			if (hasResolutionY)
			{
				info.SetScaleY(info.GetScaleY() * 2.54);
			}
		}
		// The segment length counts its own two bytes, so this always resumes at the next marker,
		// however much of the directory was read.
		reader.GetStream().Position = segmentStart + segmentLength;
	}

	private static double ReadRational(BigEndianReader reader, long offset, bool bigEndian)
	{
		// The caller's position is saved and restored so the directory walk can continue after an
		// out-of-line read of numerator and denominator.
		long position = reader.GetStream().Position;
		reader.GetStream().Position = offset;
		uint numerator = ReadUInt32Ordered(reader, bigEndian);
		uint denominator = ReadUInt32Ordered(reader, bigEndian);
		reader.GetStream().Position = position;
		return (double)numerator / (double)denominator;
	}

	private static ushort ReadUInt16Ordered(BigEndianReader reader, bool bigEndian)
	{
		// BigEndianReader supplies big-endian values, so swapping here yields little-endian ones
		// when the data says so.
		ushort value = reader.ReadUInt16();
		if (!bigEndian)
		{
			value = IoUtil.ReverseByteOrderUShort(value);
		}
		return value;
	}

	private static uint ReadUInt32Ordered(BigEndianReader reader, bool bigEndian)
	{
		uint value = reader.ReadUInt32();
		if (!bigEndian)
		{
			value = IoUtil.ReverseByteOrderUInt(value);
		}
		return value;
	}

	public static ScaledRectangle ReadImageMetrics(byte[] data)
	{
		// Metafiles with the compressed header are measured by rendering; placeable ones try the
		// header bounds first.
		if (IsCompressedMetafileHeader(data))
		{
			return ReadMetafileMetrics(data);
		}
		if (IsPlaceableMetafile(data))
		{
			MemoryStream memoryStream = new MemoryStream(data);
			try
			{
				BinaryReader binaryReader = new BinaryReader(memoryStream);
				TiffFileHeader tiffFileHeader = new TiffFileHeader();
				tiffFileHeader.Read(binaryReader);
				Rectangle boundaryRect = tiffFileHeader.GetBounds();
				int left = boundaryRect.Left;
				boundaryRect = tiffFileHeader.GetBounds();
				int top = boundaryRect.Top;
				boundaryRect = tiffFileHeader.GetBounds();
				int right = boundaryRect.Right;
				boundaryRect = tiffFileHeader.GetBounds();
				// The bounds edges and the units-per-inch value from the header build the
				// rectangle; GetBounds is called once per edge.
				ScaledRectangle result = ScaledRectangle.CreateFromEdges(left, top, right, boundaryRect.Bottom, tiffFileHeader.GetUnitsPerInch(), tiffFileHeader.GetUnitsPerInch());
				// Bounds with neither a positive width nor a positive height fall back to
				// measuring by rendering.
				if (result.GetWidth() > 0 || result.GetHeight() > 0)
				{
					return result;
				}
				return ReadMetafileMetrics(data);
			}
			finally
			{
				((IDisposable)memoryStream).Dispose();
			}
		}
		// Data that is neither metafile kind throws InvalidOperationException.
		throw new InvalidOperationException(StringPool.Lookup(-187704970));
	}

	private static ScaledRectangle ReadMetafileMetrics(byte[] data)
	{
		RenderInput renderInput = new RenderInput(data, false);
		SizeF sizeF = renderInput.GetSize();
		// Width and height are truncated toward zero, e.g. 99.9 becomes 99.
		int width = (int)sizeF.Width;
		sizeF = renderInput.GetSize();
		return ScaledRectangle.CreateScaled(width, (int)sizeF.Height, renderInput.GetDpiX(), renderInput.GetDpiY());
	}

	public static ScaledRectangle ReadBoundingBoxInfo(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader reader = new BinaryReader(memoryStream);
			PngFileHeader pngFileHeader = new PngFileHeader();
			pngFileHeader.Read(reader);
			// Each fractional edge is rounded up, e.g. a left edge of 10.2 becomes 11.
			return ScaledRectangle.CreateFromEdges((int)Math.Ceiling((double)pngFileHeader.GetBounds().Left), (int)Math.Ceiling((double)pngFileHeader.GetBounds().Top), (int)Math.Ceiling((double)pngFileHeader.GetBounds().Right), (int)Math.Ceiling((double)pngFileHeader.GetBounds().Bottom), pngFileHeader.GetResolutionX(), pngFileHeader.GetResolutionY());
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static ScaledRectangle ReadIcoDimensions(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			// Like IsLegacyFormatHeader, a leading zero word suggests a 512-byte prefix. Here a
			// mismatched length word rewinds to offset 2 instead of rejecting the data.
			if (binaryReader.ReadUInt16() == 0)
			{
				memoryStream.Seek(512L, SeekOrigin.Begin);
				if (IoUtil.ReverseByteOrderUShort(binaryReader.ReadUInt16()) != data.Length - 512)
				{
					memoryStream.Seek(2L, SeekOrigin.Begin);
				}
			}
			// The four edges are big-endian words in the order top, left, bottom, right; the pixel
			// sizes come from converting their differences.
			int top = IoUtil.ReverseByteOrderUShort(binaryReader.ReadUInt16());
			int left = IoUtil.ReverseByteOrderUShort(binaryReader.ReadUInt16());
			int bottom = IoUtil.ReverseByteOrderUShort(binaryReader.ReadUInt16());
			int right = IoUtil.ReverseByteOrderUShort(binaryReader.ReadUInt16());
			int widthInPixels = UnitConverter2.ToPixels(right - left);
			int heightInPixels = UnitConverter2.ToPixels(bottom - top);
			return ScaledRectangle.CreateFromEdgesScaled(left, top, right, bottom, widthInPixels, heightInPixels);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public static byte[] StripPlaceableHeader(byte[] data)
	{
		// Only placeable data loses its first 22 bytes. Any other input is returned as the same
		// array instance, not a copy.
		if (IsPlaceableMetafile(data))
		{
			byte[] array = new byte[data.Length - 22];
			Array.Copy(data, 22, array, 0, array.Length);
			return array;
		}
		return data;
	}

	public static void SaveMetafileAsEmf(Metafile emf, Stream os)
	{
		using Bitmap bitmap = CreateArgbBitmap(1, 1);
		if (!DateConverter3.IsResolutionIgnored(emf))
		{
			bitmap.SetResolution(emf.HorizontalResolution, emf.VerticalResolution);
		}
		Graphics graphics = Graphics.FromImage(bitmap);
		try
		{
			IntPtr hdc = graphics.GetHdc();
			try
			{
				Metafile metafile = new Metafile(os, hdc, EmfType.EmfOnly);
				try
				{
					Graphics graphics2 = Graphics.FromImage(metafile);
					try
					{
						Rectangle bounds = emf.GetMetafileHeader().Bounds;
						// Draws the source at its own header bounds so the recorded metafile keeps
						// the same frame.
						graphics2.DrawImageUnscaled(emf, bounds);
					}
					finally
					{
						if (graphics2 != null)
						{
							((IDisposable)graphics2).Dispose();
						}
					}
					// The drawing graphics is disposed before the flush and the metafile's
					// disposal; the device context is released only after the metafile is closed.
					os.Flush();
				}
				finally
				{
					((IDisposable)metafile).Dispose();
				}
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}
		finally
		{
			if (graphics != null)
			{
				((IDisposable)graphics).Dispose();
			}
		}
	}

	/// <summary>
	/// Wraps a bitmap file in a metafile stream: a header, setup records, one record carrying the
	/// bitmap without its 14-byte file header, then two closing records.
	/// </summary>
	public static byte[] ConvertToIcon(byte[] data)
	{
		MemoryStream input = new MemoryStream(data);
		BinaryReader binaryReader = new BinaryReader(input);
		BitMapFileHeader bitMapFileHeader = new BitMapFileHeader();
		bitMapFileHeader.Read(binaryReader);
		BitmapHeaderInfo bitmapHeaderInfo = new BitmapHeaderInfo();
		bitmapHeaderInfo.Read(binaryReader);
		// Rewinds over the 40-byte info header so the copied bytes start at that header, not after
		// it.
		input.Seek(-40L, SeekOrigin.Current);
		byte[] array = new byte[data.Length - 14];
		input.Read(array, 0, array.Length);
		// The bitmap record is 26 bytes of fields plus the bitmap bytes, counted in 16-bit words
		// and rounded up; e.g. 1001 bitmap bytes give 514 words.
		int recordSize = (array.Length + 26 + 1) / 2;
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
		binaryWriter.Write((ushort)1);
		binaryWriter.Write((ushort)9);
		binaryWriter.Write((ushort)768);
		// The size field counts words: 9 header words, 4 + 5 + 5 + 3 + 4 for the setup records,
		// the bitmap record, then 4 + 3 for the closing records, totalling 37 + recordSize.
		binaryWriter.Write((uint)(30 + recordSize + 4 + 3));
		binaryWriter.Write((ushort)0);
		binaryWriter.Write((uint)recordSize);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write(4u);
		binaryWriter.Write((ushort)259);
		binaryWriter.Write((ushort)8);
		binaryWriter.Write(5u);
		binaryWriter.Write((ushort)523);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write(5u);
		binaryWriter.Write((ushort)524);
		// This record stores height then width, each plus one; the bitmap record below stores them
		// without the extra one.
		binaryWriter.Write((ushort)(bitmapHeaderInfo.GetHeight() + 1));
		binaryWriter.Write((ushort)(bitmapHeaderInfo.GetWidth() + 1));
		binaryWriter.Write(3u);
		binaryWriter.Write((ushort)30);
		binaryWriter.Write(4u);
		binaryWriter.Write((ushort)263);
		binaryWriter.Write((ushort)4);
		binaryWriter.Write((uint)recordSize);
		binaryWriter.Write((ushort)2881);
		binaryWriter.Write(13369376u);
		binaryWriter.Write((ushort)bitmapHeaderInfo.GetHeight());
		binaryWriter.Write((ushort)bitmapHeaderInfo.GetWidth());
		binaryWriter.Write((ushort)0);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write((ushort)bitmapHeaderInfo.GetHeight());
		binaryWriter.Write((ushort)bitmapHeaderInfo.GetWidth());
		binaryWriter.Write((ushort)0);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write(array);
		// An odd-length bitmap gets one zero pad byte so the record ends on the word boundary
		// recordSize assumed.
		if (IoUtil.IsOdd(array.Length))
		{
			binaryWriter.Write((byte)0);
		}
		binaryWriter.Write(4u);
		binaryWriter.Write((ushort)295);
		binaryWriter.Write(ushort.MaxValue);
		binaryWriter.Write(3u);
		binaryWriter.Write((ushort)0);
		binaryWriter.Close();
		return memoryStream.ToArray();
	}

	/// <summary>
	/// Writes the same header and setup records as ConvertToIcon without any bitmap; 26 words in
	/// all, with 5 as the largest record.
	/// </summary>
	public static byte[] CreateBlankIcon(int height, int width)
	{
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
		binaryWriter.Write((ushort)1);
		binaryWriter.Write((ushort)9);
		binaryWriter.Write((ushort)768);
		binaryWriter.Write(26u);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write(5u);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write(4u);
		binaryWriter.Write((ushort)259);
		binaryWriter.Write((ushort)8);
		binaryWriter.Write(5u);
		binaryWriter.Write((ushort)523);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write((ushort)0);
		binaryWriter.Write(5u);
		binaryWriter.Write((ushort)524);
		binaryWriter.Write((ushort)(height + 1));
		binaryWriter.Write((ushort)(width + 1));
		binaryWriter.Write(3u);
		binaryWriter.Write((ushort)0);
		binaryWriter.Close();
		return memoryStream.ToArray();
	}

	public static Bitmap CreateArgbBitmap(int width, int height)
	{
		// Every bitmap created here starts at 96×96 resolution; callers overwrite it when they
		// copy a source resolution.
		Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
		bitmap.SetResolution(96f, 96f);
		return bitmap;
	}

	internal static Bitmap CopyBitmap(Bitmap source)
	{
		// The copy uses the default pixel format and a white background, so transparent source
		// pixels come out white. The caller owns the result, and the source is not disposed.
		Bitmap bitmap = new Bitmap(source.Width, source.Height);
		if (!DateConverter3.IsResolutionIgnored(source))
		{
			bitmap.SetResolution(source.HorizontalResolution, source.VerticalResolution);
		}
		Graphics graphics = Graphics.FromImage(bitmap);
		graphics.Clear(Color.White);
		graphics.DrawImage(source, 0, 0);
		graphics.Dispose();
		return bitmap;
	}

	[Toggle(true)]
	internal static void SaveAsBmp(Image image, Stream stream)
	{
		// Flattens onto white before saving because the file is written in BMP format; the
		// temporary bitmap is disposed after the save.
		Bitmap bitmap = new Bitmap(image.Width, image.Height);
		if (!DateConverter3.IsResolutionIgnored(image))
		{
			bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		}
		Graphics graphics = Graphics.FromImage(bitmap);
		graphics.Clear(Color.White);
		graphics.DrawImage(image, 0, 0);
		graphics.Dispose();
		bitmap.Save(stream, ImageFormat.Bmp);
		bitmap.Dispose();
	}

	[Toggle(true)]
	internal static void SaveAsPng(Image image, Stream stream)
	{
		// Unlike SaveAsBmp, the 32-bit ARGB canvas is not cleared to white first.
		Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
		if (!DateConverter3.IsResolutionIgnored(image))
		{
			bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		}
		Graphics graphics = Graphics.FromImage(bitmap);
		graphics.DrawImage(image, 0, 0);
		graphics.Dispose();
		bitmap.Save(stream, ImageFormat.Png);
		bitmap.Dispose();
	}

	[Toggle(false)]
	internal static byte[] RenderDocumentToPng(byte[] data, int width, int height)
	{
		Bitmap bitmap = null;
		Graphics graphics = null;
		try
		{
			// The document is loaded at a nominal 1×1 size; a null result returns null.
			SizedBlock sizedBlock = new SvgRenderer().LoadFromBytes(data, new Size(1, 1));
			if (sizedBlock == null)
			{
				return null;
			}
			// Only negative width or height means auto-size. The loaded size, rounded, is used but
			// capped at 1024; zero or positive values are used as given.
			if (width < 0)
			{
				width = sizedBlock.RoundedWidth();
				if (width > 1024)
				{
					width = 1024;
				}
			}
			if (height < 0)
			{
				height = sizedBlock.RoundedHeight();
				if (height > 1024)
				{
					height = 1024;
				}
			}
			bitmap = new Bitmap(width, height);
			graphics = Graphics.FromImage(bitmap);
			graphics.Clear(Color.Transparent);
			graphics.PageUnit = GraphicsUnit.Pixel;
			ContainerShape containerShape = new ContainerShape(new FontFallbackResolver());
			containerShape.BeginWithGraphics(sizedBlock, graphics);
			MemoryStream memoryStream = new MemoryStream();
			bitmap.Save(memoryStream, ImageFormat.Png);
			return memoryStream.ToArray();
		}
		catch (Exception ex)
		{
			// Any failure, including an unusable size passed to the Bitmap constructor, is logged
			// and turned into a null result.
			ErrorLogger.Log(ex);
			return null;
		}
		finally
		{
			graphics?.Dispose();
			bitmap?.Dispose();
		}
	}

	[InternalUse]
	internal static byte[] RenderDocumentToPngCopy(byte[] data, int width, int height)
	{
		Bitmap bitmap = null;
		Graphics graphics = null;
		try
		{
			// Same flow as RenderDocumentToPng, but the document is produced by
			// PageRenderer.RenderBytes.
			SizedBlock sizedBlock = new PageRenderer().RenderBytes(data, new Size(1, 1));
			if (sizedBlock == null)
			{
				return null;
			}
			if (width < 0)
			{
				width = sizedBlock.RoundedWidth();
				if (width > 1024)
				{
					width = 1024;
				}
			}
			if (height < 0)
			{
				height = sizedBlock.RoundedHeight();
				if (height > 1024)
				{
					height = 1024;
				}
			}
			bitmap = new Bitmap(width, height);
			graphics = Graphics.FromImage(bitmap);
			graphics.Clear(Color.Transparent);
			graphics.PageUnit = GraphicsUnit.Pixel;
			ContainerShape containerShape = new ContainerShape(new FontFallbackResolver());
			containerShape.BeginWithGraphics(sizedBlock, graphics);
			MemoryStream memoryStream = new MemoryStream();
			bitmap.Save(memoryStream, ImageFormat.Png);
			bitmap.Save(StringPool.Lookup(-187852049), ImageFormat.Png);
			return memoryStream.ToArray();
		}
		catch (Exception ex)
		{
			ErrorLogger.Log(ex);
			return null;
		}
		finally
		{
			graphics?.Dispose();
			bitmap?.Dispose();
		}
	}

	public static byte[] GetArgbPixelBytes(Image image)
	{
		Size size = image.Size;
		int width = size.Width;
		size = image.Size;
		int height = size.Height;
		// The image must really be a Bitmap or the cast throws InvalidCastException.
		Bitmap bitmap = (Bitmap)image;
		byte[] array = new byte[width * height * 4];
		int index = 0;
		// Columns form the outer loop, so pixel (x, y) starts at byte (x * height + y) * 4 in A,
		// R, G, B order; e.g. with height 3, pixel (1, 0) starts at byte 12.
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				Color pixel = bitmap.GetPixel(i, j);
				array[index++] = pixel.A;
				array[index++] = pixel.R;
				array[index++] = pixel.G;
				array[index++] = pixel.B;
			}
		}
		return array;
	}

	public static ImageCodecInfo FindImageEncoder(string mimeType)
	{
		ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
		for (int i = 0; i < imageEncoders.Length; i++)
		{
			// Returns the first encoder whose MIME type matches by exact, case-sensitive
			// comparison, or null when none does.
			if (imageEncoders[i].MimeType == mimeType)
			{
				return imageEncoders[i];
			}
		}
		return null;
	}

	[Toggle(true)]
	public static byte[] ConvertToPng(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			// Any format GDI+ can decode is re-encoded as PNG; both the decoded image and the
			// source stream are disposed.
			Image image = Image.FromStream(memoryStream);
			try
			{
				MemoryStream memoryStream2 = new MemoryStream();
				image.Save(memoryStream2, ImageFormat.Png);
				return memoryStream2.ToArray();
			}
			finally
			{
				image?.Dispose();
			}
		}
		finally
		{
			((IDisposable)memoryStream)?.Dispose();
		}
	}

	[Toggle(true)]
	public static void SaveAsJpeg(Image image, Stream stream, int quality)
	{
		try
		{
			// The quality value is passed straight to the encoder.
			EncoderParameter encoderParameter = new EncoderParameter(Encoder.Quality, (long)quality);
			ImageCodecInfo encoder = FindImageEncoder(StringPool.Lookup(-187701281));
			EncoderParameters encoderParameters = new EncoderParameters(1);
			encoderParameters.Param[0] = encoderParameter;
			image.Save(stream, encoder, encoderParameters);
			encoderParameter.Dispose();
		}
		catch
		{
			// On any failure the stream is rewound to its start and the image is written as PNG
			// instead, so callers may receive PNG bytes.
			stream.Seek(0L, SeekOrigin.Begin);
			SaveAsPng(image, stream);
		}
	}

	public static Image CopyImageToBitmap(Image image)
	{
		// The copy is 32-bit ARGB but filled with white first, so transparency is flattened.
		Bitmap bitmap = CreateArgbBitmap(image.Width, image.Height);
		if (!DateConverter3.IsResolutionIgnored(image))
		{
			bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		}
		Graphics graphics = Graphics.FromImage(bitmap);
		graphics.Clear(Color.White);
		graphics.DrawImage(image, new Point(0, 0));
		graphics.Dispose();
		return bitmap;
	}

	public static Bitmap ResizeBitmap(Bitmap source, double quality)
	{
		// Quality is clamped to the range 0.5 to 1: e.g. 0.3 becomes 0.5 (fast, nearest
		// neighbour), 0.75 uses bilinear, and 2.0 becomes 1.0 (bicubic).
		if (quality > 1.0)
		{
			quality = 1.0;
		}
		double level = ((quality < 0.5) ? 0.5 : quality);
		// The target has the source's dimensions, so only the pixel format and the drawing quality
		// change.
		Bitmap bitmap = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb);
		Graphics graphics = Graphics.FromImage(bitmap);
		if (level == 0.5)
		{
			graphics.CompositingQuality = CompositingQuality.HighSpeed;
			graphics.SmoothingMode = SmoothingMode.HighSpeed;
			graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
		}
		else if (level == 1.0)
		{
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
		}
		else
		{
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
		}
		Rectangle destRect = new Rectangle(0, 0, source.Width, source.Height);
		graphics.DrawImage(source, destRect);
		Bitmap result = new Bitmap(bitmap);
		graphics.Dispose();
		bitmap.Dispose();
		// The source is disposed here; callers must not use it after this call and own only the
		// returned bitmap.
		source.Dispose();
		return result;
	}

	public static Bitmap CreateBitmapWithFormat(int width, int height, PixelFormat format)
	{
		return new Bitmap(width, height, format);
	}

	public static byte[] RenderVectorToPng(byte[] data, int width, int height)
	{
		using Bitmap bitmap = new Bitmap(width, height);
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			FontFallbackResolver fontFallbackResolver = new FontFallbackResolver();
			ContainerShape containerShape = new ContainerShape(fontFallbackResolver);
			graphics.PageUnit = GraphicsUnit.Pixel;
			// The element's size is the pixel size converted to points at the drawing surface's
			// DPI, so the vector data fills the whole bitmap.
			ImageElement imageElement = new ImageElement(new PointF(0f, 0f), new SizeF((float)UnitConverter2.PixelsToPoints(width, graphics.DpiX), (float)UnitConverter2.PixelsToPoints(height, graphics.DpiY)), data);
			ImageRenderer3 imageRenderer = new ImageRenderer3(fontFallbackResolver);
			DrawingGroup drawingGroup = imageRenderer.RenderToImage(imageElement, false);
			containerShape.BeginWithGraphics(drawingGroup, graphics);
		}
		using MemoryStream memoryStream = new MemoryStream();
		bitmap.Save(memoryStream, ImageFormat.Png);
		return memoryStream.ToArray();
	}

	public static byte[] ConvertToPngAutoSize(byte[] data)
	{
		ScaledRectangle scaledRectangle = BiffStreamReader.ReadImageSize(data);
		// The scale values from the header are used as a resolution; a single zero is replaced by
		// the other axis, e.g. (0, 72) becomes (72, 72), and both zero become 96.
		SizeF sizeF = new SizeF((float)scaledRectangle.GetScaleX(), (float)scaledRectangle.GetScaleY());
		if (sizeF.Height == 0f && sizeF.Width != 0f)
		{
			sizeF = new SizeF(sizeF.Width, sizeF.Width);
		}
		else if (sizeF.Height != 0f && sizeF.Width == 0f)
		{
			sizeF = new SizeF(sizeF.Height, sizeF.Height);
		}
		else if (sizeF.Height == 0f && sizeF.Width == 0f)
		{
			sizeF = new SizeF(96f, 96f);
		}
		return ResizeImageToPng(data, sizeF);
	}

	public static byte[] ResizeImageToPng(byte[] data, SizeF resolution)
	{
		MemoryStream stream = new MemoryStream(data);
		Image image = Image.FromStream(stream);
		try
		{
			// Starts at 300 DPI and halves until the output fits the pixel limit. E.g. a 4000×3000
			// image at 72 DPI needs 208 million pixels at 300 and 52 million at 150, but fits at
			// 75 as 4166×3125.
			int dpi = 300;
			int width;
			int height;
			while (true)
			{
				float scaleY = (float)dpi / resolution.Height;
				float scaleX = (float)dpi / resolution.Width;
				width = (int)((float)image.Size.Width * scaleX);
				height = (int)((float)image.Size.Height * scaleY);
				if (!IsExceedingPixelLimit(width, height))
				{
					break;
				}
				dpi /= 2;
			}
			using Bitmap bitmap = new Bitmap(width, height);
			bitmap.SetResolution(dpi, dpi);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.DrawImage(image, 0, 0);
			}
			using MemoryStream memoryStream = new MemoryStream();
			bitmap.Save(memoryStream, ImageFormat.Png);
			return memoryStream.ToArray();
		}
		finally
		{
			image?.Dispose();
		}
	}

	public static bool IsExceedingPixelLimit(int width, int height)
	{
		// The widths are widened to long so large sizes cannot overflow before the comparison; the
		// limit is 20 × 1024 × 1024 pixels.
		return (long)width * (long)height > 20971520L;
	}
}
