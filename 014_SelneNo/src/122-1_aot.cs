/*
 * Holds separate image-format helpers that share no state. A BinaryReader subclass picks one typed
 * read delegate from T0's type code. A TIFF tile loader and a TIFF header parser decide how pixels
 * are pulled and whether an image's tags are supported. WMF, EMF, CMX and PSD handlers read or
 * write single records in fixed field order. A static bit-cell coder narrows integer intervals one
 * coded bit at a time while growing a binary tree of adaptive cells.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.ImageOptions;

/// <summary>
/// Wraps BinaryReader so callers can read one value of T0 through a delegate chosen once, without
/// branching on type at every read.
/// </summary>
internal sealed class TypedBinaryReader<T0> : BinaryReader
{
	/// <summary>
	/// Stays null when T0 has no matching case, so callers must check GetValueReader for null.
	/// </summary>
	private TypedBinaryReader<T0>.ValueReader valueReader;
	public TypedBinaryReader(Stream stream)
      : base(stream)
	{
		// Only Boolean, Byte, Char, Decimal, Double, Int16, Int32 and Int64 get a delegate; any
		// other type code returns with no reader set.
		switch (Type.GetTypeCode(typeof(T0)))
		{
			default:
			{
				return;
			}
			case TypeCode.Boolean:
			{
				SetValueReader(new ValueReader(ReadBooleanValue));
				return;
			}
			case TypeCode.Byte:
			{
				SetValueReader(new ValueReader(() =>
				{
					// T0 has the Byte type code here, so ChangeType converts the boxed byte to its
					// own type and the cast unboxes it.
					return (T0)Convert.ChangeType(base.ReadByte(), typeof(T0));
				}));
				return;
			}
			case TypeCode.Char:
			{
				SetValueReader(new ValueReader(() =>
				{
					return (T0)Convert.ChangeType(base.ReadChar(), typeof(T0));
				}));
				return;
			}
			case TypeCode.Decimal:
			{
				SetValueReader(new ValueReader(ReadDecimalValue));
				return;
			}
			case TypeCode.Double:
			{
				SetValueReader(new ValueReader(ReadDoubleValue));
				return;
			}
			case TypeCode.Int16:
			{
				SetValueReader(new ValueReader(ReadInt16Value));
				return;
			}
			case TypeCode.Int32:
			{
				SetValueReader(new ValueReader(ReadInt32Value));
				return;
			}
			case TypeCode.Int64:
			{
				SetValueReader(new ValueReader(ReadInt64Value));
				return;
			}
		}
	}
	public TypedBinaryReader<T0>.ValueReader GetValueReader()
	{
		return valueReader;
	}
	private void SetValueReader(TypedBinaryReader<T0>.ValueReader reader)
	{
		valueReader = reader;
	}
	/// <summary>
	/// Reads straight from BaseStream through StreamHelpers2 rather than through this reader's
	/// typed methods and returns the count that helper reports.
	/// </summary>
	public int ReadArray(T0[] buffer, int offset, int count)
	{
		Stream stream = BaseStream;
		int read = StreamHelpers2.ReadIntoArray(stream, buffer, offset, count);
		return read;
	}
	/// <summary>
	/// Each of these helpers reads one primitive with the base reader and converts it to T0; they
	/// are only bound when T0 has that exact type code, so the conversion never changes the value.
	/// </summary>
	private T0 ReadInt32Value()
	{
		return (T0)Convert.ChangeType(base.ReadInt32(), typeof(T0));
	}
	private T0 ReadBooleanValue()
	{
		return (T0)Convert.ChangeType(base.ReadBoolean(), typeof(T0));
	}
	private T0 ReadDecimalValue()
	{
		return (T0)Convert.ChangeType(base.ReadDecimal(), typeof(T0));
	}
	private T0 ReadDoubleValue()
	{
		return (T0)Convert.ChangeType(base.ReadDouble(), typeof(T0));
	}
	private T0 ReadInt16Value()
	{
		return (T0)Convert.ChangeType(base.ReadInt16(), typeof(T0));
	}
	private T0 ReadInt64Value()
	{
		return (T0)Convert.ChangeType(base.ReadInt64(), typeof(T0));
	}
	public delegate T0 ValueReader();
}

/// <summary>
/// Loads a rectangle of a tiled TIFF by walking its tiles and pulling each tile's pixels back
/// through ExtractPixels.
/// </summary>
internal sealed class TiffTileLoader : TiffRegionLoader, IPixelExtractor
{
	private readonly TiffTiledLoader tiledLoader;
	public TiffTileLoader(TiffTiledLoader loader, TiffStreamReader streamReader, IPartialArgb32PixelLoader pixelLoader, Rectangle bounds)
      : base(loader, streamReader, pixelLoader, bounds)
	{
		tiledLoader = loader;
	}
	public override void Process(Rectangle rectangle)
	{
		int width = tiledLoader.Width;
		int tileWidth = tiledLoader.TileWidth;
		// The loader is built from the full image width plus tile size, and this object is passed
		// as the IPixelExtractor it calls for each tile.
		TiledPixelLoader tiles = new TiledPixelLoader(width, tileWidth, tiledLoader.TileHeight, PartialLoader);
		tiles.ProcessTiles(rectangle, this);
	}
	public int[] ExtractPixels(int tileIndex, int tileX, int tileY, Rectangle rectangle)
	{
		TileReader reader = regionReader;
		// The filler must be installed before the strip is read; it gets the rectangle, tile
		// width, a zero argument and an invert flag that is true only for MinIsWhite images.
		reader.UpdateDirectory(new ScanlineFiller(rectangle, tiledLoader.TileWidth, 0, tiledLoader.Options.Photometric == TiffPhotometrics.MinIsWhite));
		// A tile is read by its index as a strip, then the requested rectangle's row data is taken
		// from it.
		regionReader.ReadStrip(tileIndex);
		int[] pixels = regionReader.ReadDataRow(rectangle);
		return pixels;
	}
}

internal sealed class WmfOffsetClipRgnHandler : WmfRecordHandler
{
	/// <summary>
	/// Accepts only WmfOffsetClipRgn records; any other record type raises ArgumentException naming
	/// this handler and the record's actual type.
	/// </summary>
	public override void ApplyRecord(WmfObject record, bool flag, IPositionable context)
	{
		WmfOffsetClipRgn offsetRecord = record as WmfOffsetClipRgn;
		if (offsetRecord == null)
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
		}
		BitmapRenderer renderer = context.GetRenderer();
		Point point = offsetRecord.Point;
		// Shifts the renderer's clip region by the record's point, X and Y separately.
		renderer.OffsetClip(point.X, point.Y);
	}
}

[Tag]
internal static class EnumNameFormatter
{
	public static string Prefix = StringDecoder.DecodeString(312959542);
	public static string GetDefaultName()
	{
		return StringDecoder.DecodeString(312960344);
	}
	/// <summary>
	/// Builds a name from the prefix and the upper-cased enum member name, so a member Red with
	/// prefix "K" gives "KRED"; a value with no defined name makes Enum.GetName return null and
	/// ToUpper then throws.
	/// </summary>
	public static string FormatEnumName(object value, string prefix)
	{
		Type enumType = value.GetType();
		string name = prefix + Enum.GetName(enumType, value).ToUpper();
		return name;
	}
}

[Tag]
internal sealed class DxfImageExporter : ElementVisitor
{
	private ITextStyleNode[][] textStyles;
	private PaperSettings[] pages;
	public DxfImageExporter(PaperSettings[] pages)
	{
		this.pages = pages;
		textStyles = new ITextStyleNode[pages.Length][];
	}
	/// <summary>
	/// Uses only the first page: it is converted to frame sets, then to shapes, and the document is
	/// built from those shapes with the first page's settings; an empty page array throws on
	/// pages[0].
	/// </summary>
	public EldeTix Export(DxfOptions options)
	{
		DxfEmfConverter converter = new DxfEmfConverter(options);
		ImageFrameSet[] frames = converter.Convert(pages[0]);
		TextShapeConverter shapeConverter = new TextShapeConverter();
		IChildContainer[] shapes = shapeConverter.CreateShapes(frames);
		DocumentBuilder builder = new DocumentBuilder();
		return builder.BuildDocument(shapes, pages[0], options);
	}
}

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ChannelMaskInfo : PsdResource
{
	private short channelId;
	private bool isMaskEmpty;
	[JsonConstructor]
	public ChannelMaskInfo()
	{
		// The resource id is fixed in the constructor, so every instance, including those created
		// by JSON deserialization, has the same id.
		SetId(1022);
	}
	/// <summary>
	/// Three bytes: two for the big-endian ChannelId and one for the IsMaskEmpty flag written by
	/// WriteContent.
	/// </summary>
	public override int GetDataSize()
	{
		return 3;
	}
	public override int GetMinimalVersion()
	{
		return 6;
	}
	[JsonProperty]
	public short ChannelId
	{
		get
		{
			return channelId;
		}
		set
		{
			channelId = value;
		}
	}
	[JsonProperty]
	public bool IsMaskEmpty
	{
		get
		{
			return isMaskEmpty;
		}
		set
		{
			isMaskEmpty = value;
		}
	}
	protected override void WriteContent(StreamContainer stream)
	{
		// The id goes out in big-endian order, then the flag as a single byte, 1 for true and 0
		// for false.
		stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(ChannelId));
		stream.WriteByte((byte)(IsMaskEmpty ? 1 : 0));
	}
}

internal sealed class CmxImageRecordReader : CmxReaderBase, IRecordWriter<CmxImageSpec>
{
	/// <summary>
	/// Despite the Write names, these methods read: the header is read first and then the image
	/// spec from the same context.
	/// </summary>
	public void Write(NestedStreamContext context, CmxImageSpec spec)
	{
		ReadHeader(context);
		ReadImageSpec(context, spec);
	}
	/// <summary>
	/// Only sections 1 (header) and 2 (image spec) do anything; any other section value is ignored.
	/// </summary>
	public void WriteWithHeader(NestedStreamContext context, CmxImageSpec spec, byte section, int length)
	{
		switch (section)
		{
		case 1:
		{
			ReadHeader(context);
			return;
		}
		case 2:
		{
			ReadImageSpec(context, spec);
			return;
		}
		}
	}
	/// <summary>
	/// Hands the already filled spec to the document builder returned by the context.
	/// </summary>
	public void WriteWithTag(NestedStreamContext context, CmxImageSpec spec, ushort tag)
	{
		CmxDocumentBuilder builder = context.GetOptions();
		builder.ApplyImageSpec(spec);
	}
	/// <summary>
	/// Fields are read in stream order: bound box, crop box, matrix, image type, then a 16-bit
	/// image index; changing the order would misread every later field.
	/// </summary>
	private void ReadImageSpec(NestedStreamContext context, CmxImageSpec spec)
	{
		spec.BoundBox = context.GetActiveWriter().ReadRectangle();
		spec.CropBox = context.GetActiveWriter().ReadRectangle();
		spec.Matrix = context.GetActiveWriter().ReadMatrix();
		spec.ImageType = context.GetActiveWriter().ReadUInt16();
		ushort imageIndex = context.GetActiveWriter().ReadUInt16();
		// The index selects an image from the context buffer; when that entry is null, Images
		// keeps whatever value it had.
		if (context.GetBuffer().GetImages()[imageIndex] != null)
		{
			spec.Images = context.GetBuffer().GetImages()[imageIndex].ToArray();
		}
	}
}

internal static class BitCellCoder
{
	/// <summary>
	/// Applies one bit to the interval for the current state: state 2 scales, state 3 shrinks and
	/// keeps state 3, and any other state passes through unchanged; value is always reloaded from
	/// the box.
	/// </summary>
	public static int DecodeStep(ComparableBox<int> box, int state, bool bit, ref bool flag, ref int low, ref int range, ref int value)
	{
		int result = state;
		if (state == 2)
		{
			result = ScaleRange(bit, ref low, ref range);
		}
		else if (state == 3)
		{
			ShrinkRange(bit, ref low, ref range);
		}
		value = box.GetValue();
		return result;
	}
	/// <summary>
	/// Halves the range and moves low by half of the new range, down for a false bit and up for a
	/// true one; for example range 8 and low 10 with a false bit give range 4 and low 8.
	/// </summary>
	public static void ShrinkRange(bool bit, ref int low, ref int range)
	{
		range = range / 2;
		// At range 1 there is no half-step left, so a false bit moves low down by exactly one.
		if (range == 1)
		{
			if (!bit)
			{
				low = low - 1;
			}
			return;
		}
		if (!bit)
		{
			low = low - (range >> 1);
			return;
		}
		low = low + (range >> 1);
	}
	/// <summary>
	/// A true bit doubles low plus one and stays in state 2; a false bit switches to state 3 with
	/// range (low+1)&gt;&gt;1, so low 5 gives range 3 and low 4, and a range of 1 resets low to 0.
	/// </summary>
	public static int ScaleRange(bool bit, ref int low, ref int range)
	{
		int state = 2;
		if (!bit)
		{
			state = 3;
			range = low + 1 >> 1;
			if (range == 1)
			{
				low = 0;
			}
			else
			{
				low = low - (range >> 1);
			}
		}
		else
		{
			low = (low << 1) + 1;
		}
		return state;
	}
	/// <summary>
	/// A false bit mirrors the interval to [-high-1, -low-1]: low 2 and high 5 become low -6 and
	/// high -3. In encoding mode the value is mirrored the same way so it stays inside the
	/// interval. Every call returns state 2 with range 1.
	/// </summary>
	public static int InvertAndSwap(ref int low, ref int high, ref int value, bool bit, out bool inverted, out int range, BitmapCoder coder)
	{
		inverted = !bit;
		if (inverted)
		{
			if (coder.GetEncoding())
			{
				value = -value - 1;
			}
			int previousLow = -low - 1;
			low = -high - 1;
			high = previousLow;
		}
		int state = 2;
		range = 1;
		return state;
	}
	/// <summary>
	/// Index 0 means the parent has no child cell yet, so a new one is created; any other index
	/// looks up an existing cell.
	/// </summary>
	public static bool DispatchBitcell(int first, int second, ref ComparableBox<int> cell, int current, int index, int threshold, BitmapCoder coder)
	{
		bool result;
		if (index == 0)
		{
			result = CreateBitcell(first, second, ref cell, current, threshold, coder);
		}
		else
		{
			result = LookupBitcell(first, second, out cell, current, index, threshold, coder);
		}
		return result;
	}
	public static bool LookupBitcell(int first, int second, out ComparableBox<int> cell, int current, int index, int threshold, BitmapCoder coder)
	{
		// Straddles means the two bounds lie on opposite sides of the threshold, the only case
		// where a coded bit is needed. Because of short-circuiting, outside decodes a bit only
		// when first is below the threshold and second is not.
		bool straddles = first < threshold && !(second < threshold);
		bool outside = first >= threshold || second >= threshold && coder.DecodeBitcell(false, coder.GetBitcells()[index]);
		bool result;
		if (coder.GetEncoding())
		{
			// When encoding, the real comparison of current with the threshold is coded only in
			// the straddling case; otherwise it is taken directly.
			result = straddles ? coder.DecodeBitcell(current >= threshold, coder.GetBitcells()[index]) : current >= threshold;
		}
		else
		{
			result = outside;
		}
		// A true result moves to the right child and false to the left, using the parallel lists
		// at the same index.
		cell = result ? coder.GetRightcell()[index] : coder.GetLeftcell()[index];
		return result;
	}
	public static bool CreateBitcell(int first, int second, ref ComparableBox<int> cell, int current, int threshold, BitmapCoder coder)
	{
		// The parent box receives the new cell's index, the count before incrementing, so a later
		// lookup through that box finds this cell; the bit, left and right lists grow together and
		// must stay the same length.
		int count = coder.BitcellsCount;
		cell.SetValue(count);
		ComparableBox<sbyte> bitcell = new ComparableBox<sbyte>();
		ComparableBox<int> leftcell = new ComparableBox<int>();
		ComparableBox<int> rightcell = new ComparableBox<int>();
		coder.GetBitcells().Add(bitcell);
		coder.BitcellsCount++;
		coder.GetLeftcell().Add(leftcell);
		coder.GetRightcell().Add(rightcell);
		bool straddles = first < threshold && !(second < threshold);
		bool outside = first >= threshold || second >= threshold && coder.DecodeBitcell(false, bitcell);
		bool result;
		if (coder.GetEncoding())
		{
			result = straddles ? coder.DecodeBitcell(current >= threshold, bitcell) : current >= threshold;
		}
		else
		{
			result = outside;
		}
		// cell is reassigned only after SetValue, so the original box keeps the index while the
		// caller's reference moves to the chosen child.
		cell = result ? rightcell : leftcell;
		return result;
	}
}

internal sealed class EmfExtCreatePenRecord : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
	{
		// The 8 bytes already consumed are the EMF record's type and size fields, so offsets in
		// the record are counted from this start.
		long recordStart = reader.BaseStream.Position - 8L;
		EmfExtCreatePen pen = new EmfExtCreatePen(record);
		pen.IhPen = reader.ReadInt32();
		int offBmi = reader.ReadInt32();
		int cbBmi = reader.ReadInt32();
		int offBits = reader.ReadInt32();
		int cbBits = reader.ReadInt32();
		// The fixed fields come first: pen handle, then bitmap-info offset and size, then bits
		// offset and size; the extended log pen follows, and the bitmap is then found through
		// those offsets.
		EmfLogPenEx logPen = EmfLogPenExCodec.ReadEmfLogPenEx(reader);
		pen.Elp = logPen;
		WmfDibRecord dibRecord = new WmfDibRecord(recordStart, pen.Size, offBmi, cbBmi, offBits, cbBits, WmfColorUsageEnum.DIB_RGB_COLORS);
		pen.BitmapBuffer = dibRecord.ReadBitmap(reader);
		record = pen;
		bool result = true;
		return result;
	}
	public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
	{
		EmfExtCreatePen pen = record as EmfExtCreatePen;
		writer.Write(pen.IhPen);
		int logPenSize = EmfLogPenExCodec.GetEmfLogPenExSize(pen.Elp);
		int offBmi;
		int cbBmi;
		int offBits;
		int cbBits;
		// The bitmap is placed after the four offset and size ints (16 bytes) and the log pen,
		// plus the 8 header bytes that ReadRecord subtracts. For example, position 4 with a
		// 24-byte pen gives a starting offset of 8+4+16+24 = 52.
		WmfDibRecord.GetBitmapLayout(8 + (int)writer.BaseStream.Position + 16 + logPenSize, pen.BitmapBuffer, out offBmi, out cbBmi, out offBits, out cbBits);
		writer.Write(offBmi);
		writer.Write(cbBmi);
		writer.Write(offBits);
		writer.Write(cbBits);
		EmfLogPenExCodec.WriteEmfLogPenEx(writer, pen.Elp);
		WmfDibRecord.WriteBitmap(writer, pen.BitmapBuffer, offBmi, offBits);
	}
}

/// <summary>
/// A buffer with no element type and an empty rectangle; flushing any range does nothing.
/// </summary>
internal sealed class EmptyRasterSource : DiskBackedBuffer
{
	public override Type ElementType
	{
		get
		{
			return null;
		}
	}
	public override Rectangle BufferRect
	{
		get
		{
			return Rectangle.Empty;
		}
	}
	protected override void FlushRange(long start, long end)
	{
	}
}

internal sealed class TiffIfdParser
{
	/// <summary>
	/// All TIFF offsets are added to this position, so the header may begin anywhere in the stream.
	/// </summary>
	private readonly long startOffset;
	private uint width;
	private uint height;
	private double xResolution;
	private double yResolution;
	private PhotometricKind photometric = PhotometricKind.Unknown;
	private ResolutionUnitKind resolutionUnit = ResolutionUnitKind.Inch;
	private TiffCompression compression = TiffCompression.None;
	private PlanarConfigKind planarConfig = PlanarConfigKind.Contiguous;
	private InkSetKind inkSet = InkSetKind.Cmyk;
	private ushort samplesPerPixel = 1;
	private ushort numberOfInks = 4;
	/// <summary>
	/// Defaults to a single zero entry, so a file without a BitsPerSample tag reads as depth 0,
	/// which the bilevel check accepts.
	/// </summary>
	private ushort[] bitsPerSample = new ushort[1];
	public TiffIfdParser(BigEndianReader4 reader)
	{
		startOffset = reader.GetStream().Position;
		Parse(reader);
	}
	private void Parse(BigEndianReader4 reader)
	{
		// The code treats this mark as big-endian; any other mark is read as little-endian and
		// swapped.
		bool isBigEndian = reader.ReadByteOrder() == 19789;
		// A version word other than 42 stops parsing and leaves every field at its default.
		if (ReadUInt16(reader, isBigEndian) != 42)
		{
			return;
		}
		uint directoryOffset = ReadUInt32(reader, isBigEndian);
		reader.GetStream().Position = startOffset + directoryOffset;
		ushort entryCount = ReadUInt16(reader, isBigEndian);
		long entryPosition = reader.GetStream().Position;
		for (int i = 0; i < entryCount; i++)
		{
			reader.GetStream().Position = entryPosition;
			// Each directory entry is 12 bytes. The next entry's position is saved before reading,
			// because reading a value may seek elsewhere.
			entryPosition += 12L;
			ushort tag = ReadUInt16(reader, isBigEndian);
			ushort type = ReadUInt16(reader, isBigEndian);
			uint count = ReadUInt32(reader, isBigEndian);
			// An entry's value field holds 4 bytes inline. Larger values such as more than four
			// BYTE or ASCII items, more than two SHORTs, more than one LONG, or any RATIONAL are
			// stored elsewhere, and the field holds their offset.
			if ((type == 1 || type == 2) && count > 4u || (type == 3 && count > 2u || (type == 4 && count > 1u || type == 5)))
			{
				uint valueOffset = ReadUInt32(reader, isBigEndian);
				reader.GetStream().Position = startOffset + valueOffset;
			}
			switch (tag)
			{
			case 256:
			{
				// Width and height may be stored as SHORT (type 3) or LONG; either is widened to
				// uint.
				width = type == 3 ? ReadUInt16(reader, isBigEndian) : ReadUInt32(reader, isBigEndian);
				continue;
			}
			case 257:
			{
				height = type == 3 ? ReadUInt16(reader, isBigEndian) : ReadUInt32(reader, isBigEndian);
				continue;
			}
			case 282:
			{
				xResolution = ReadRational(reader, isBigEndian);
				continue;
			}
			case 283:
			{
				yResolution = ReadRational(reader, isBigEndian);
				continue;
			}
			case 262:
			{
				photometric = (PhotometricKind)ReadUInt16(reader, isBigEndian);
				continue;
			}
			case 296:
			{
				resolutionUnit = (ResolutionUnitKind)ReadUInt16(reader, isBigEndian);
				continue;
			}
			case 259:
			{
				compression = (TiffCompression)ReadUInt16(reader, isBigEndian);
				continue;
			}
			case 258:
			{
				// A count larger than the number of 16-bit words left in the stream is ignored, so
				// a corrupt count cannot allocate a huge array.
				long available = (reader.GetStream().Length - reader.GetStream().Position) / 2L;
				if (count > 0u && count <= available)
				{
					bitsPerSample = ReadUInt16Array(reader, isBigEndian, count);
				}
				continue;
			}
			case 284:
			{
				planarConfig = (PlanarConfigKind)ReadUInt16(reader, isBigEndian);
				continue;
			}
			case 277:
			{
				samplesPerPixel = ReadUInt16(reader, isBigEndian);
				continue;
			}
			case 332:
			{
				inkSet = (InkSetKind)ReadUInt16(reader, isBigEndian);
				continue;
			}
			case 334:
			{
				numberOfInks = ReadUInt16(reader, isBigEndian);
				continue;
			}
			}
		}
	}
	public static bool IsTiff(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			return IsTiff((Stream)stream);
		}
	}
	/// <summary>
	/// Both accepted marks are two identical bytes, so BinaryReader's little-endian order does not
	/// matter; the stream is left two bytes further on.
	/// </summary>
	public static bool IsTiff(Stream stream)
	{
		int byteOrder = new BinaryReader(stream).ReadInt16();
		return byteOrder == 18761 || byteOrder == 19789;
	}
	/// <summary>
	/// The reader returns big-endian words, so only little-endian files are byte-swapped.
	/// </summary>
	private static ushort ReadUInt16(BigEndianReader4 reader, bool isBigEndian)
	{
		ushort value = reader.ReadWord();
		if (!isBigEndian)
		{
			value = EndianConverter.SwapUInt16(value);
		}
		return value;
	}
	private static uint ReadUInt32(BigEndianReader4 reader, bool isBigEndian)
	{
		uint value = reader.ReadDWord();
		if (!isBigEndian)
		{
			value = EndianConverter.SwapUInt32(value);
		}
		return value;
	}
	private static ushort[] ReadUInt16Array(BigEndianReader4 reader, bool isBigEndian, uint count)
	{
		ushort[] values = new ushort[(int)count];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = ReadUInt16(reader, isBigEndian);
		}
		return values;
	}
	private static double ReadRational(BigEndianReader4 reader, bool isBigEndian)
	{
		uint numerator = ReadUInt32(reader, isBigEndian);
		uint denominator = ReadUInt32(reader, isBigEndian);
		// A zero denominator yields 0 instead of infinity or NaN.
		return denominator != 0u ? (double)numerator / denominator : 0.0;
	}
	public int GetWidth()
	{
		// A missing or zero width is reported as 100; GetHeight does the same.
		if (width == 0u)
		{
			return 100;
		}
		return (int)width;
	}
	public int GetHeight()
	{
		if (height == 0u)
		{
			return 100;
		}
		return (int)height;
	}
	public double GetXResolution()
	{
		return xResolution;
	}
	public double GetYResolution()
	{
		return yResolution;
	}
	/// <summary>
	/// Rejects any resolution unit other than none, inch or centimeter, then accepts the image if
	/// any one color model check passes.
	/// </summary>
	public bool IsSupportedFormat()
	{
		if (resolutionUnit != ResolutionUnitKind.None && resolutionUnit != ResolutionUnitKind.Inch && resolutionUnit != ResolutionUnitKind.Centimeter)
		{
			return false;
		}
		return IsBilevelSupported() || IsGrayscaleSupported() || IsPaletteSupported() || IsRgbSupported() || IsCmykSupported();
	}
	private bool IsBilevelSupported()
	{
		if (photometric != PhotometricKind.MinIsWhite && photometric != PhotometricKind.MinIsBlack)
		{
			return false;
		}
		// Bilevel allows a depth of 0 or 1 and any of None, Rle, Ccitt3, Ccitt4, Lzw or PackBits
		// compression.
		if (bitsPerSample[0] != 0 && bitsPerSample[0] != 1)
		{
			return false;
		}
		if (compression != TiffCompression.None && compression != TiffCompression.Rle && compression != TiffCompression.Ccitt3 && compression != TiffCompression.Ccitt4 && compression != TiffCompression.Lzw)
		{
			return compression == TiffCompression.PackBits;
		}
		return true;
	}
	private bool IsGrayscaleSupported()
	{
		if (photometric != PhotometricKind.MinIsWhite && photometric != PhotometricKind.MinIsBlack)
		{
			return false;
		}
		// Grayscale allows 4, 8 or 16 bits with None, Rle or PackBits.
		if (bitsPerSample[0] != 4 && bitsPerSample[0] != 8 && bitsPerSample[0] != 16)
		{
			return false;
		}
		if (compression != TiffCompression.None && compression != TiffCompression.Rle)
		{
			return compression == TiffCompression.PackBits;
		}
		return true;
	}
	private bool IsPaletteSupported()
	{
		if (photometric != PhotometricKind.Palette)
		{
			return false;
		}
		if (bitsPerSample[0] != 1 && bitsPerSample[0] != 4 && bitsPerSample[0] != 8)
		{
			return false;
		}
		if (compression != TiffCompression.None && compression != TiffCompression.Lzw)
		{
			return compression == TiffCompression.PackBits;
		}
		return true;
	}
	private bool IsRgbSupported()
	{
		// RGB needs contiguous planes and one BitsPerSample entry per sample, so {8,8,8} with
		// three samples passes but a single {8} with three samples fails.
		if (photometric != PhotometricKind.Rgb || planarConfig != PlanarConfigKind.Contiguous || bitsPerSample.Length != samplesPerPixel)
		{
			return false;
		}
		if (HasUniformBitDepth())
		{
			return compression == TiffCompression.None || compression == TiffCompression.Lzw || compression == TiffCompression.Jpeg || compression == TiffCompression.PackBits;
		}
		return false;
	}
	private bool IsCmykSupported()
	{
		if (photometric != PhotometricKind.Separated || planarConfig != PlanarConfigKind.Contiguous || inkSet != InkSetKind.Cmyk)
		{
			return false;
		}
		// CMYK additionally needs exactly four inks in the CMYK ink set.
		if (numberOfInks == 4 && bitsPerSample.Length == samplesPerPixel && HasUniformBitDepth())
		{
			return compression == TiffCompression.None || compression == TiffCompression.Lzw || compression == TiffCompression.Jpeg || compression == TiffCompression.PackBits;
		}
		return false;
	}
	private bool HasUniformBitDepth()
	{
		// True only if the first depth is 8 or 16 and every entry equals it: {16,16,16} passes and
		// {8,8,16} fails.
		bool uniform = bitsPerSample[0] == 8 || bitsPerSample[0] == 16;
		for (int i = 0; i < bitsPerSample.Length; i++)
		{
			uniform = uniform && bitsPerSample[i] == bitsPerSample[0];
		}
		return uniform;
	}
}

internal sealed class ShortArrayFilter : IJpegCodec
{
	/// <summary>
	/// Returns the input arrays as they are, with no filtering.
	/// </summary>
	public short[][] ApplyFilter(short[][] data)
	{
		return data;
	}
}
