/*
 * Reads and lays out parts of WMF, TGA and CMX files. WmfReader turns a stream into little-endian
 * numbers, points, rectangles, strings and colors; record handlers such as
 * SetStretchBltModeHandler read one record's parameters through it after ReadHeader and
 * ReadRecord. TgaImageWriter.Write checks an image and walks its layout in a fixed order, adding
 * each section's byte length to a running position and storing section offsets along the way.
 * CmxPageReader checks a tag, then loops over size-prefixed command records, sends each to a
 * handler by its command code, and then seeks to the next record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Tga;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

[TagAttribute]
internal sealed class Defaults5
{
	/// <summary>
	/// PrimaryKey and SecondaryKey are decoded from the same argument, so both fields hold the same
	/// string.
	/// </summary>
	public static readonly string PrimaryKey = StringDecoder.DecodeString(312607342);

	public static readonly string SecondaryKey = StringDecoder.DecodeString(312607342);

	public static readonly string TertiaryKey = StringDecoder.DecodeString(312607308);

	/// <summary>
	/// This is the same value as the footer length that CalculateFooter checks, but that method
	/// uses its own literal.
	/// </summary>
	public static readonly int ExtensionAreaSize = 26;

	public static readonly int Count = 11;
}
/// <summary>
/// Reads one word for the stretch mode, and a second reserved word only when record.Size is greater
/// than 4; writing emits only the mode word. Any other WmfObject type causes an ArgumentException
/// that names both types.
/// </summary>
internal sealed class SetStretchBltModeHandler : WmfRecordHandler2
{
	public override void ReadParameters(WmfObject obj, WmfReader reader, WmfRecord record)
	{
		if (obj is WmfSetStretchbltMode wmfSetStretchbltMode)
		{
			// The cast does no range check, so an unknown mode value is kept as it is.
			wmfSetStretchbltMode.StretchMode = (StretchMode)reader.ReadUInt16();
			if (record.Size > 4L)
			{
				wmfSetStretchbltMode.Reserved = reader.ReadUInt16();
			}
		}
		else
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
		}
	}

	public override void WriteParameters(WmfObject obj, BinaryStreamWriter writer)
	{
		if (obj is WmfSetStretchbltMode wmfSetStretchbltMode)
		{
			writer.WriteWord((int)wmfSetStretchbltMode.StretchMode);
			return;
		}
		throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
	}
}
/// <summary>
/// Passes the owner's BoundingBox to context.yac and then to context.bpmy, in that order.
/// </summary>
internal sealed class CmxEllipseSpecHandler : CmxVisitor<CmxEllipseSpec>
{
	public override void Visit(CmxRenderContext context)
	{
		context.yac(owner.BoundingBox);
		context.bpmy(owner.BoundingBox);
	}
}
internal sealed class WmfReader
{
	/// <summary>
	/// This stays null until Reset runs, so AllocateHandle and FreeHandle need Reset to be called
	/// first.
	/// </summary>
	private List<int> freeHandles;

	private int nextHandle;

	private readonly StreamContainer stream;

	/// <summary>
	/// This is kept apart from the stream position; only CanReadBytes reads it, and callers must
	/// set it.
	/// </summary>
	private long offset;

	internal WmfReader(Stream source)
	{
		stream = new StreamContainer(source);
	}

	internal long GetPosition()
	{
		return Stream().Position;
	}

	internal StreamContainer Stream()
	{
		return stream;
	}

	internal long GetOffset()
	{
		return offset;
	}

	internal void SetOffset(long value)
	{
		offset = value;
	}

	public bool CanReadBytes(long size)
	{
		// Compares against offset, not Position; for example, offset 100, size 20 and length 118
		// give false.
		return GetOffset() + size <= Stream().Length;
	}

	private void EnsureAvailable(long count, int elementSize)
	{
		// Dividing the remaining bytes, instead of multiplying count, avoids overflow. With 7
		// bytes left and elementSize 2, up to 3 elements pass and 4 throws; a negative count also
		// throws.
		if (count < 0 || count > (Stream().Length - Stream().Position) / elementSize)
		{
			throw new EndOfStreamException();
		}
	}

	internal bool ReadHeader(WmfHeader header, bool strict)
	{
		bool flag = false;
		// Returns false without reading when the stream is too short.
		if (Stream().Length < 9)
		{
			return false;
		}
		if (header == null)
		{
			header = new WmfHeader();
			// A header made here is used only for the validity result, and the trailing steps
			// below are skipped for it.
			flag = true;
		}
		// A fixed 32-bit marker decides whether an extra leading header block with frame and
		// checksum comes before the standard fields.
		if (ReadUInt32() == 2596720087L)
		{
			header.IsSpecialHeader = true;
			header.SpecialHeader.Handle = ReadUInt16();
			header.SpecialHeader.Frame = ReadRectangle();
			header.SpecialHeader.Inch = ReadUInt16();
			header.SpecialHeader.Reserved = ReadInt32();
			header.SpecialHeader.Checksum = ReadUInt16();
		}
		else
		{
			// Rewinds so the standard fields are read from the same four bytes that were tested as
			// the marker.
			Stream().Seek(-4L, SelneNo.SeekOrigin.Current);
		}
		header.FileType = ReadInt16();
		header.HeaderSize = ReadInt16();
		header.Version = ReadInt16();
		header.FileSize = ReadUInt32();
		header.NumOfObjects = ReadUInt16();
		header.MaxRecordSize = ReadUInt32();
		header.NoParameters = ReadInt16();
		bool result = header.IsValid(strict);
		if (!flag)
		{
			if (header.FileType == 0)
			{
				ReadInt16();
			}
			// Math.Abs is needed because ReadRectangle can give a negative width or height; left
			// 100 and right 20 give width -80, which becomes 80.
			header.SpecialHeader.CanvasSize = new Size(Math.Abs(header.SpecialHeader.Frame.Width), Math.Abs(header.SpecialHeader.Frame.Height));
		}
		return result;
	}

	internal WmfRecord ReadRecord()
	{
		// Only the size and the type are read here; the record's parameters are left for the
		// handler.
		return new WmfRecord
		{
			Size = ReadUInt32(),
			RecordType = (WmfRecordType)ReadInt16()
		};
	}

	internal int ReadUInt16()
	{
		byte[] array = new byte[2];
		Stream().Read(array, 0, array.Length);
		// Little-endian: the bytes 0x34, 0x12 give 0x1234. A short read leaves zero bytes in the
		// array.
		return array[1] << 8 | array[0];
	}

	internal long ReadUInt32()
	{
		byte[] array = new byte[4];
		Stream().Read(array, 0, array.Length);
		// The result is a long, so a value above int.MaxValue stays positive; the bytes FF FF FF
		// FF give 4294967295.
		return uint.MaxValue & (long)array[3] << 24 | (long)array[2] << 16 | (long)array[1] << 8 | array[0];
	}

	internal short ReadInt16()
	{
		byte[] array = new byte[2];
		Stream().Read(array, 0, array.Length);
		// The cast keeps the sign, so the bytes 0xFF, 0xFF give -1.
		return (short)(array[1] << 8 | array[0]);
	}

	internal short[] ReadInt16Array(int count)
	{
		// Checks the length before allocating count * 2 bytes from an untrusted count.
		EnsureAvailable(count, 2);
		byte[] array = new byte[count * 2];
		Stream().Read(array, 0, array.Length);
		short[] array2 = new short[count];
		for (int i = 0; i < count; i++)
		{
			array2[i] = (short)(array[i * 2 + 1] << 8 | array[i * 2]);
		}
		return array2;
	}

	internal int ReadInt32()
	{
		byte[] array = new byte[4];
		Stream().Read(array, 0, array.Length);
		return (int)array[3] << 24 | (int)array[2] << 16 | (int)array[1] << 8 | array[0];
	}

	internal int[] ReadInt32Array(int count)
	{
		EnsureAvailable(count, 4);
		byte[] array = new byte[count * 4];
		Stream().Read(array, 0, array.Length);
		int[] array2 = new int[count];
		for (int i = 0; i < count; i++)
		{
			array2[i] = (int)array[i * 4 + 3] << 24 | (int)array[i * 4 + 2] << 16 | (int)array[i * 4 + 1] << 8 | array[i * 4];
		}
		return array2;
	}

	internal string ReadCp1250String(int length, out byte padding)
	{
		// An odd length reads one extra byte to stay 2-byte aligned. Length 5 reads 6 bytes,
		// returns array[5] as padding and decodes 5 bytes as code page 1250; an even length gives
		// padding 0.
		EnsureAvailable(length, 1);
		int num = length;
		if (length % 2 > 0)
		{
			num = length + 1;
		}
		byte[] array = new byte[num];
		Stream().Read(array, 0, num);
		padding = ((num > length) ? array[length] : ((byte)0));
		return EncodingHelper.GetEncodingByCodePage(1250).GetString(array, 0, length);
	}

	internal string ReadUtf8String(int length)
	{
		EnsureAvailable(length, 1);
		byte[] array = new byte[length];
		int i;
		// Reads one byte at a time and stops at a zero byte, which is not part of the result.
		// Bytes after the terminator, up to the length, are not consumed.
		for (i = 0; i < length; i++)
		{
			Stream().Read(array, i, 1);
			if (array[i] == 0)
			{
				break;
			}
		}
		// The padding depends on the requested length, not on how many bytes were read before the
		// terminator.
		if (array.Length % 2 != 0)
		{
			Stream().ReadByte();
		}
		return Encoding.UTF8.GetString(array, 0, i);
	}

	internal int[] ReadUInt16Array(long count)
	{
		EnsureAvailable(count, 2);
		int[] array = new int[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = ReadUInt16();
		}
		return array;
	}

	internal Point ReadSwappedPoint()
	{
		// Object initializers run in the order written, so Y is read before X.
		return new Point
		{
			Y = ReadInt16(),
			X = ReadInt16()
		};
	}

	internal Point ReadPoint()
	{
		// C# evaluates arguments left to right, so the first value read goes to the first
		// constructor parameter.
		return new Point(ReadInt16(), ReadInt16());
	}

	internal Point[] ReadPoints(int count)
	{
		EnsureAvailable(count, 4);
		// Values come in X,Y pairs, with 4 bytes per point, as checked above.
		short[] array = ReadInt16Array(count * 2);
		Point[] array2 = new Point[count];
		for (int i = 0; i < count; i++)
		{
			array2[i].X = array[i * 2];
			array2[i].Y = array[i * 2 + 1];
		}
		return array2;
	}

	internal Rectangle ReadRectangle()
	{
		short[] array = ReadInt16Array(4);
		// The file order is left, top, right, bottom; for example, [10, 20, 110, 70] gives x 10, y
		// 20, width 100, height 50.
		return new Rectangle(array[0], array[1], array[2] - array[0], array[3] - array[1]);
	}

	internal Rectangle ReadBoundsFromEdges()
	{
		// This is the reverse order, bottom, right, top, left; [70, 110, 20, 10] gives the same
		// rectangle as the example in ReadRectangle.
		short[] array = ReadInt16Array(4);
		short bottom = array[0];
		short right = array[1];
		short top = array[2];
		short left = array[3];
		int width = right - left;
		int height = bottom - top;
		return new Rectangle(left, top, width, height);
	}

	internal byte[] ReadBytes(int count)
	{
		EnsureAvailable(count, 1);
		byte[] array = new byte[count];
		Stream().Read(array, 0, count);
		return array;
	}

	internal byte ReadByte2()
	{
		// Goes through ReadBytes, so the length check applies.
		return ReadBytes(1)[0];
	}

	internal int ReadColor(out byte reserved)
	{
		byte[] array = ReadBytes(4);
		reserved = array[3];
		// The first byte goes into bits 16-23, the second into bits 8-15 and the third into bits
		// 0-7, with alpha forced to 0xFF. The bytes 10, 20, 30, 0 give 0xFF0A141E, a negative int;
		// the fourth byte is returned as reserved.
		return (int)(0xFF000000u | (uint)(array[0] << 16) | (uint)(array[1] << 8)) | array[2];
	}

	internal int ReadColor()
	{
		byte[] array = ReadBytes(4);
		return (int)(0xFF000000u | (uint)(array[0] << 16) | (uint)(array[1] << 8)) | array[2];
	}

	/// <summary>
	/// Hands out the smallest freed handle first, and otherwise the next new number. With freed
	/// handles {3, 1}, it returns 1 and leaves {3}; with none freed, it returns nextHandle and
	/// increments it.
	/// </summary>
	internal int AllocateHandle()
	{
		int handle = -1;
		foreach (int item in freeHandles)
		{
			if (item < handle || handle == -1)
			{
				handle = item;
			}
		}
		freeHandles.Remove(freeHandles.Find(h => h == handle));
		handle = ((handle != -1) ? handle : (nextHandle++));
		return handle;
	}

	internal void FreeHandle(int handle)
	{
		// The handle goes back into the pool for AllocateHandle to reuse, lowest first.
		freeHandles.Add(handle);
	}

	internal void Reset()
	{
		// Numbering starts again from 0 and earlier freed handles are forgotten.
		freeHandles = new();
		nextHandle = 0;
	}
}
[TagAttribute]
internal sealed class RecordFactory5 : IHasTransformer
{
	public StyledElement GetTransformer()
	{
		// Each call returns a new instance, so callers never share one.
		return new BodyEntity();
	}
}
[TagAttribute]
internal sealed class ItemFactory4 : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		// Each call returns a new instance.
		return new SectionManagerObject();
	}
}
internal sealed class TgaImageWriter
{
	public void Write(TgaImage image)
	{
		// cvos() and cvou() are both required; every Calculate step below reads from them.
		if (image.cvos() == null)
		{
			throw new FormatException(StringDecoder.DecodeString(312537034));
		}
		if (image.cvou() == null)
		{
			throw new FormatException(StringDecoder.DecodeString(312876116));
		}
		// This starts after the fixed 18-byte header. Each Calculate step adds its section's
		// length in file order, so later offsets depend on earlier sections.
		uint position = 18u;
		int finalColorDepth = 0;
		CalculateImageId(image, ref position);
		CalculateColorMap(image, ref position);
		CalculateImageData(image, ref position, ref finalColorDepth);
		// The developer area, extension area and footer are laid out only when cvpa() exists,
		// because their offsets are stored on it.
		if (image.cvpa() != null)
		{
			CalculateDeveloperArea(image, ref position);
			CalculateExtensionArea(image, ref position, finalColorDepth);
			CalculateFooter(image, ref position);
		}
	}

	private void CalculateColorCorrectionTable(TgaImage image, ref uint position)
	{
		if (image.cvow().azzi() == null)
		{
			image.cvow().azzl(0u);
			return;
		}
		// Exactly 1024 entries are needed, counted as 2 bytes each, so the table takes 2048 bytes.
		if (image.cvow().azzi().Length != 1024)
		{
			throw new FormatException(StringDecoder.DecodeString(312876047));
		}
		image.cvow().azzl(position);
		position += (uint)(image.cvow().azzi().Length * 2);
	}

	private void CalculateColorMap(TgaImage image, ref uint position)
	{
		if (!image.cvos().HasColorMap())
		{
			return;
		}
		if (image.cvos().GetColorMapSpecification() == null)
		{
			throw new FormatException(StringDecoder.DecodeString(312876994));
		}
		if (image.cvos().GetColorMapSpecification().GetColorMapLength() == 0)
		{
			throw new FormatException(StringDecoder.DecodeString(312877049));
		}
		if (image.cvou().GetColorMapData() == null)
		{
			throw new FormatException(StringDecoder.DecodeString(312876960));
		}
		// Entry bits are rounded up to whole bytes: 15 bits become 2 and 24 bits become 3. For
		// example, 256 entries of 24 bits need 768 data bytes.
		int num = (int)Math.Ceiling((double)(byte)image.cvos().GetColorMapSpecification().GetColorMapEntrySize() / 8.0);
		if (image.cvos().GetColorMapSpecification().GetColorMapLength() * num != image.cvou().GetColorMapData().Length)
		{
			throw new FormatException(StringDecoder.DecodeString(312876883));
		}
		position += (uint)image.cvou().GetColorMapData().Length;
	}

	private void CalculateDeveloperArea(TgaImage image, ref uint position)
	{
		if (image.cvoy() != null)
		{
			// Drops null or zero-size fields, sorts by Tag, rejects duplicate tags, and places
			// fields one after another with the directory after them. Sizes 8 and 12 at position
			// 1000 get offsets 1000 and 1008, the directory goes at 1020, and the position ends at
			// 1042.
			int num = image.cvoy().GetFieldCount();
			for (int i = 0; i < num; i++)
			{
				if (image.cvoy()[i] == null || image.cvoy()[i].FieldSize <= 0)
				{
					image.cvoy().GetFields().RemoveAt(i);
					num--;
					// Lowering both i and num after RemoveAt makes the loop look again at the
					// element that moved into slot i.
					i--;
				}
			}
			if (image.cvoy().GetFieldCount() <= 0)
			{
				image.cvpa().SetDeveloperDirectoryOffset(0u);
			}
			if (image.cvoy().GetFieldCount() > 1)
			{
				// Sorting puts equal tags next to each other, so one pass over neighbors finds
				// every duplicate.
				image.cvoy().GetFields().Sort((TaggedField x, TaggedField y) => x.Tag.CompareTo(y.Tag));
				for (int j = 0; j < image.cvoy().GetFieldCount() - 1; j++)
				{
					if (image.cvoy()[j].Tag == image.cvoy()[j + 1].Tag)
					{
						throw new FormatException(StringDecoder.DecodeString(312876821));
					}
				}
			}
			for (int k = 0; k < image.cvoy().GetFieldCount(); k++)
			{
				image.cvoy()[k].Offset = position;
				position += (uint)image.cvoy()[k].FieldSize;
			}
			image.cvpa().SetDeveloperDirectoryOffset(position);
			// The directory takes a 2-byte count plus 10 bytes per field.
			position += (uint)(image.cvoy().GetFieldCount() * 10 + 2);
		}
		else
		{
			image.cvpa().SetDeveloperDirectoryOffset(0u);
		}
	}

	private void CalculateExtensionArea(TgaImage image, ref uint position, int colorDepth)
	{
		if (image.cvow() != null)
		{
			// The size starts at 495 and grows by the length of baaa(); for example, a length of
			// 10 gives 505, and that total is what the position advances by.
			image.cvow().azzp(495);
			if (image.cvow().baaa() != null)
			{
				fio extensionArea = image.cvow();
				extensionArea.azzp((ushort)(extensionArea.azzo() + (ushort)image.cvow().baaa().Length));
			}
			if (!image.cvow().azzm().HasValue)
			{
				// Fills in the current UTC time only when no value is set.
				image.cvow().azzn(DateTime.UtcNow);
			}
			image.cvpa().SetExtensionAreaOffset(position);
			position += image.cvow().azzo();
			// The scan line table, postage stamp and color correction table follow the extension
			// area in this order, each placed at the running position.
			CalculateScanLineTable(image, ref position);
			CalculatePostageStamp(image, ref position, colorDepth);
			CalculateColorCorrectionTable(image, ref position);
		}
		else
		{
			image.cvpa().SetExtensionAreaOffset(0u);
		}
	}

	private void CalculateFooter(TgaImage image, ref uint position)
	{
		// The byte form of cvpa() must be exactly 26 bytes.
		if (image.cvpa().ToByteArray().Length != 26)
		{
			throw new FormatException(StringDecoder.DecodeString(312876743));
		}
		position += 26;
	}

	private void CalculateImageId(TgaImage image, ref uint position)
	{
		if (image.cvou().GetImageId() != null)
		{
			// The limit drops to 254 when HasImageId is true; a 300-byte id is clamped to 255 or
			// 254.
			int num = 255;
			if (image.cvou().HasImageId())
			{
				num--;
			}
			image.cvos().SetIdLength((byte)Math.Min(image.cvou().GetImageId().Length, num));
			position += image.cvos().GetIdLength();
		}
		else
		{
			image.cvos().SetIdLength(0);
		}
	}

	private void CalculateImageData(TgaImage image, ref uint position, ref int colorDepth)
	{
		// When cvoo() is 0, nothing is added and colorDepth stays 0 for CalculatePostageStamp.
		if ((byte)image.cvoo() == 0)
		{
			return;
		}
		if (image.cvos().GetImageSpecification() == null)
		{
			throw new FormatException(StringDecoder.DecodeString(312876777));
		}
		if (image.cvos().GetImageSpecification().yam() == 0 || image.cvos().GetImageSpecification().yak() == 0)
		{
			throw new FormatException(StringDecoder.DecodeString(312876681));
		}
		if (image.cvou().GetImageData() == null)
		{
			throw new FormatException(StringDecoder.DecodeString(312876609));
		}
		// Bits per pixel are rounded up to bytes, and the data must hold width × height × bytes;
		// 100 × 50 at 24 bits needs 15000 bytes.
		colorDepth = (int)Math.Ceiling((double)(byte)image.cvos().GetImageSpecification().yao() / 8.0);
		if (image.Width * image.Height * colorDepth != image.cvou().GetImageData().Length)
		{
			throw new FormatException(StringDecoder.DecodeString(312876658));
		}
		// For cvoo() values 9 to 11, the length counted is that of the array returned by
		// RleDecoder.bcdk, not that of the stored data.
		if ((byte)image.cvoo() >= 9 && (byte)image.cvoo() <= 11)
		{
			byte[] array = RleDecoder.bcdk(image.cvou().GetImageData(), image.Width, image.Height);
			if (array == null)
			{
				throw new FormatException(StringDecoder.DecodeString(312876601));
			}
			position += (uint)array.Length;
			array = null;
		}
		else
		{
			position += (uint)image.cvou().GetImageData().Length;
		}
	}

	private void CalculatePostageStamp(TgaImage image, ref uint position, int colorDepth)
	{
		if (image.cvow().baag() == null)
		{
			image.cvow().baaj(0u);
			return;
		}
		if (image.cvow().baag().GetWidth() == 0 || image.cvow().baag().GetHeight() == 0)
		{
			throw new FormatException(StringDecoder.DecodeString(312877541));
		}
		if (image.cvow().baag().GetData() == null)
		{
			throw new FormatException(StringDecoder.DecodeString(312877475));
		}
		// This uses the byte depth from CalculateImageData; 64 × 64 at 3 bytes needs 12288 bytes.
		// The check is skipped when cvoo() is 0.
		int num = image.cvow().baag().GetWidth() * image.cvow().baag().GetHeight() * colorDepth;
		if ((byte)image.cvoo() != 0 && image.cvow().baag().GetData().Length != num)
		{
			throw new FormatException(StringDecoder.DecodeString(312877423));
		}
		image.cvow().baaj(position);
		position += (uint)image.cvow().baag().GetData().Length;
	}

	private void CalculateScanLineTable(TgaImage image, ref uint position)
	{
		if (image.cvow().baam() == null)
		{
			image.cvow().baal(0u);
			return;
		}
		// One entry is needed per image row, at 4 bytes each; a height of 480 takes 1920 bytes.
		if (image.cvow().baam().Length != image.Height)
		{
			throw new FormatException(StringDecoder.DecodeString(312877331));
		}
		image.cvow().baal(position);
		position += (uint)(image.cvow().baam().Length * 4);
	}
}
internal sealed partial class CmxPageReader : CmxRecordReader2
{
	private readonly CmxRectangleRecordReader rectangleRecordReader;

	private readonly BrushRecordSerializer brushRecordSerializer;

	private readonly CmxRectangleSpecReader rectangleSpecReader;

	private readonly CmxEllipseSerializer ellipseSerializer;

	private readonly CmxPathSpecReader pathSpecReader;

	private readonly CmxImageRecordReader imageRecordReader;

	private readonly cje groupReader;

	private readonly RectangleBoxParser rectangleBoxParser;

	private readonly CmxTextBlockReader textBlockReader;

	private readonly CdrShapeReader shapeReader;

	private readonly EntityHandler entityHandler;

	private readonly CmxParagraphStyleSerializer paragraphStyleSerializer;

	private readonly RectangleBlockHandler rectangleBlockHandler;

	private CmxPage page;

	/// <summary>
	/// With a start page, the first ReadCommands seeks to page.Offset before reading.
	/// </summary>
	public CmxPageReader(CmxPage startPage)
	{
		page = startPage;
		rectangleRecordReader = new CmxRectangleRecordReader();
		brushRecordSerializer = new BrushRecordSerializer();
		rectangleSpecReader = new CmxRectangleSpecReader();
		ellipseSerializer = new CmxEllipseSerializer();
		pathSpecReader = new CmxPathSpecReader();
		imageRecordReader = new CmxImageRecordReader();
		groupReader = new cje();
		rectangleBoxParser = new RectangleBoxParser();
		textBlockReader = new CmxTextBlockReader();
		shapeReader = new CdrShapeReader();
		entityHandler = new EntityHandler();
		paragraphStyleSerializer = new CmxParagraphStyleSerializer();
		rectangleBlockHandler = new RectangleBlockHandler();
	}

	public CmxPageReader()
	{
		// Leaves page null and every reader field except rectangleRecordReader null.
		rectangleRecordReader = new CmxRectangleRecordReader();
	}

	public void ReadPage(NestedStreamContext context)
	{
		// A fixed tag must come first; otherwise nothing more is read. ReadLayer works the same
		// way with a different tag.
		if (context.GetActiveWriter().ReadUInt32() != 1701273968)
		{
			return;
		}
		uint size = context.GetActiveWriter().ReadUInt32();
		ReadCommands(context, size);
	}

	public void ReadLayer(NestedStreamContext context)
	{
		if (context.GetActiveWriter().ReadUInt32() != 1668248176)
		{
			return;
		}
		uint size = context.GetActiveWriter().ReadUInt32();
		ReadCommands(context, size);
	}

	private void ReadCommands(NestedStreamContext context, uint size)
	{
		// A null page means no page was stored yet, so the first BeginPage record found ends the
		// read.
		bool noStoredPage = page == null;
		if (!noStoredPage)
		{
			context.GetActiveStream().Position = page.Offset;
			// Clearing page makes only the first ReadCommands call seek to the stored offset.
			page = null;
		}
		// The end is measured from the position after that seek.
		long end = context.GetActiveStream().Position + size;
		// IsAtEnd stops the loop when size goes past the end of the stream.
		while (!StreamExtensions.IsAtEnd(context.GetActiveStream()) && context.GetActiveStream().Position < end)
		{
			long position = context.GetActiveStream().Position;
			int recordSize = context.GetActiveWriter().ReadInt16();
			int headerSize = 4;
			// A negative 16-bit size means a 32-bit size follows, and the header grows from 4 to 8
			// bytes.
			if (recordSize < 0)
			{
				recordSize = context.GetActiveWriter().ReadInt32();
				headerSize += 4;
			}
			// Clamping to the header size makes the loop always move forward; a size of 0 becomes
			// 4.
			if (recordSize < headerSize)
			{
				recordSize = headerSize;
			}
			long nextPosition = position + recordSize;
			// Taking the absolute value maps a negative code to the same command as the positive
			// one.
			CmxCommandCodes command = (CmxCommandCodes)Math.Abs(context.GetActiveWriter().ReadInt16());
			switch (command)
			{
			case CmxCommandCodes.BeginPage:
				qui(context);
				if (noStoredPage)
				{
					// Saves the position after this record in bmzz().Offset and stops reading.
					context.GetOptions().bmzz().Offset = nextPosition;
					return;
				}
				break;
			case CmxCommandCodes.EndPage:
				context.GetOptions().bnad();
				break;
			case CmxCommandCodes.BeginLayer:
				quj(context);
				break;
			case CmxCommandCodes.EndLayer:
				context.GetOptions().bnah();
				break;
			case CmxCommandCodes.BeginGroup:
				quk(context);
				break;
			case CmxCommandCodes.EndGroup:
				context.GetOptions().bnaj();
				break;
			case CmxCommandCodes.PolyCurve:
				qul(context);
				break;
			case CmxCommandCodes.Ellipse:
				qum(context);
				break;
			case CmxCommandCodes.Rectangle:
				qun(context);
				break;
			case CmxCommandCodes.JumpAbsolute:
				// JumpAbsolute may replace nextPosition through the ref parameter.
				quo(context, ref nextPosition);
				break;
			case CmxCommandCodes.DrawImage:
				qup(context);
				break;
			case CmxCommandCodes.BeginParagraph:
				quq(context);
				break;
			case CmxCommandCodes.BeginTextGroup:
				qur(context);
				break;
			case CmxCommandCodes.SetCharStyle:
				qus(context);
				break;
			case CmxCommandCodes.DrawChars:
				qut(context);
				break;
			case CmxCommandCodes.BeginProcedure:
				quu(context);
				break;
			}
			// This always seeks to nextPosition, however many bytes the handler read; command
			// codes not listed are skipped this way.
			context.GetActiveStream().Seek(nextPosition, System.IO.SeekOrigin.Begin);
		}
	}
}
