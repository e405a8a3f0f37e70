/*
 * Contains several independent format helpers. BitVector reads and writes single bits over a byte
 * array, or only reads them from a BitSource, and its views share storage with their parent. The
 * handler classes each read a record's fields from a binary reader and write them back in the same
 * order, so read and write must stay symmetric. GifPlainTextBlockLoader and PsdImageLoader3 check
 * leading signature bytes and then parse a fixed-layout header. The collection classes do linear
 * lookups by name or code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;
using SelneNo.FileFormats.Wmf.Objects;
using SeekOrigin = SelneNo.SeekOrigin;

/// <summary>
/// Stores bits either in a byte array, where they can be read and written, or in a BitSource, where
/// they are read-only; the fields below choose the storage and map a view-relative index to an
/// absolute bit.
/// </summary>
[Label]
internal sealed class BitVector : IEnumerable<bool>, IEnumerable
{
	/// <summary>
	/// Set only by the BitSource constructor and copied into sub-views; it decides whether the
	/// indexer uses source or data.
	/// </summary>
	private readonly bool isSourceBacked;

	private readonly BitSource source;

	/// <summary>
	/// Absolute bit position in the shared storage where index 0 of this view lies.
	/// </summary>
	private readonly long bitOffset;

	private readonly long bitLength;

	private readonly byte[] data;

	/// <summary>
	/// When true, bit 0 of each byte is its high bit (mask 1 &lt;&lt; 7); when false, it is the low
	/// bit.
	/// </summary>
	private readonly bool isMostSignificantFirst;

	public long GetBitLength()
	{
		return bitLength;
	}

	[IndexerName("Bit")]
	public bool this[long index]
	{
		get
		{
			CheckIndex(index);
			// Example: bitOffset 3 and index 6 give absolute bit 9, which is byte 1 and bit 1 when
			// LSB-first, or bit 6 when MSB-first.
			if (!isSourceBacked)
			{
				return IsBitSet(data[GetByteIndex(index)], GetBitIndex(index));
			}
			// bitOffset is added here too, so a sub-view of a source-backed vector reads its own
			// span.
			return source.GetBit(bitOffset + index);
		}
		set
		{
			CheckIndex(index);
			// Source-backed vectors and every view derived from them reject writes.
			if (isSourceBacked)
			{
				throw new DxfImageException(StringTable.GetString(1522683963));
			}
			int byteIndex = GetByteIndex(index);
			int bitIndex = GetBitIndex(index);
			// Read-modify-write of one byte, which leaves the other seven bits unchanged.
			data[byteIndex] = (value ? SetBit(data[byteIndex], bitIndex) : ClearBit(data[byteIndex], bitIndex));
		}
	}

	/// <summary>
	/// Offset is relative to the parent and the range is checked against the parent's length.
	/// Example: a parent at offset 4 with length 20 and offset 8, length 12 gives absolute offset
	/// 12. The new view shares the parent's array, so writes through either one are seen by both.
	/// </summary>
	public BitVector(BitVector parent, long offset, long length)
	{
		if (parent == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522684284));
		}
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522684257), StringTable.GetString(1522684266));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522684208), StringTable.GetString(1522684197));
		}
		if (parent.bitLength < offset + length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522684163), StringTable.GetString(1522684404));
		}
		bitOffset = parent.bitOffset + offset;
		bitLength = length;
		data = parent.data;
		isMostSignificantFirst = parent.isMostSignificantFirst;
		source = parent.source;
		isSourceBacked = parent.isSourceBacked;
	}

	public BitVector(byte[] bytes, bool mostSignificantFirst = false)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522684356));
		}
		data = bytes;
		bitOffset = 0L;
		bitLength = bytes.Length * 8L;
		isMostSignificantFirst = mostSignificantFirst;
	}

	public BitVector(byte[] bytes, long offset, long length, bool mostSignificantFirst = false)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522684361));
		}
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522684338), StringTable.GetString(1522684266));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522684327), StringTable.GetString(1522684197));
		}
		// Rounds offset+length up to whole bytes. Example: offset 5 and length 10 make 15 bits, so
		// 2 bytes must exist.
		long num = (length + offset) / 8;
		if ((length + offset) % 8 > 0)
		{
			num++;
		}
		if (num > bytes.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522684328), StringTable.GetString(1522684317));
		}
		data = bytes;
		bitOffset = offset;
		bitLength = length;
		isMostSignificantFirst = mostSignificantFirst;
	}

	public BitVector(long length, bool mostSignificantFirst = false)
	{
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522684006), StringTable.GetString(1522684266));
		}
		// Same rounding, so 17 bits need 3 bytes; a zero length gives an empty array.
		long num = length / 8;
		if (length % 8 > 0)
		{
			num++;
		}
		// Array lengths are int, so larger bit counts are refused.
		if (num > int.MaxValue)
		{
			throw new NotSupportedException(StringTable.GetString(1522684011));
		}
		bitLength = length;
		data = new byte[num];
		isMostSignificantFirst = mostSignificantFirst;
	}

	/// <summary>
	/// data stays null and bitOffset stays 0; the length is the source's byte count times 8.
	/// </summary>
	public BitVector(BitSource bitSource)
	{
		source = bitSource;
		bitLength = bitSource.GetByteCount() * 8L;
		isSourceBacked = true;
	}

	private static byte SetBit(byte value, int bit)
	{
		return (byte)(value | (1 << bit));
	}

	private static byte ClearBit(byte value, int bit)
	{
		return (byte)(value & ~(1 << bit));
	}

	private static bool IsBitSet(byte value, int bit)
	{
		return (value & (1 << bit)) != 0;
	}

	private int GetByteIndex(long index)
	{
		// Integer division of the absolute bit position, so absolute bit 9 lies in byte 1.
		return (int)((bitOffset + index) / 8);
	}

	private int GetBitIndex(long index)
	{
		int num = (int)((bitOffset + index) % 8);
		if (!isMostSignificantFirst)
		{
			return num;
		}
		return 7 - num;
	}

	private void CheckIndex(long index)
	{
		// For an empty vector bitLength - 1 is -1, so every index is rejected.
		if (index < 0 || index > bitLength - 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522684157), StringTable.GetString(1522684134));
		}
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		// Goes through the indexer, so the source-backed case and the bit order behave the same as
		// for direct reads.
		for (long index = 0L; index < bitLength; index++)
		{
			yield return this[index];
		}
	}

	System.Collections.Generic.IEnumerator<bool> System.Collections.Generic.IEnumerable<bool>.GetEnumerator()
	{
		for (long index = 0L; index < bitLength; index++)
		{
			yield return this[index];
		}
	}

	/// <summary>
	/// Copies all bitLength bits of this vector into the target, starting at offset.
	/// </summary>
	public void CopyTo(BitVector target, long offset)
	{
		// Each write is checked by the target's indexer. If the target is too short, or is
		// source-backed, the copy throws partway through and the bits already copied remain.
		for (long index = 0L; index < bitLength; index++)
		{
			target[offset + index] = this[index];
		}
	}

	/// <summary>
	/// Copies all bitLength bits of this vector into the array, starting at offset.
	/// </summary>
	public void CopyTo(bool[] target, long offset)
	{
		for (long index = 0L; index < bitLength; index++)
		{
			target[offset + index] = this[index];
		}
	}

	/// <summary>
	/// Copies bits start..bitLength-1 into a new LSB-first vector and returns its bytes, with
	/// unused high bits of the last byte left zero. Example: length 20 and start 4 give 16 bits in
	/// 2 bytes. A start past the end makes a negative length, which throws; start == bitLength
	/// returns an empty array.
	/// </summary>
	public byte[] ExtractFrom(long start)
	{
		BitVector result = new BitVector(bitLength - start);
		for (long num = 0L; num < result.GetBitLength(); num++)
		{
			result[num] = this[start + num];
		}
		return result.data;
	}
}
internal sealed class EmptyContainer2
{
	public EmptyContainer2()
	{
	}
}
internal sealed class EmfPlusFillPolygonHandler : EmfPlusRecordSerializer
{
	public EmfPlusFillPolygonHandler()
	{
	}

	/// <summary>
	/// Field order is brush id, point count, then the points. The IsCompressed flag of the record
	/// built from the header picks packed or float point reading. The ref record is replaced by the
	/// typed record.
	/// </summary>
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfPlusFillPolygon emfPlusFillPolygon = new EmfPlusFillPolygon(record);
		emfPlusFillPolygon.BrushId = reader.ReadInt32();
		int count = reader.ReadInt32();
		emfPlusFillPolygon.PointData = ((!emfPlusFillPolygon.IsCompressed) ? PointFSerializer.ReadPointFArray(count, reader) : PointArraySerializer.ReadPoints(count, reader));
		record = emfPlusFillPolygon;
		return true;
	}

	public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfPlusFillPolygon emfPlusFillPolygon = record as EmfPlusFillPolygon;
		writer.Write(emfPlusFillPolygon.BrushId);
		// The count comes from the array length, so ReadRecord reads back exactly this many
		// points.
		writer.Write(emfPlusFillPolygon.PointData.Length);
		if (!emfPlusFillPolygon.IsCompressed)
		{
			PointFSerializer.WritePointFArray(emfPlusFillPolygon.PointData, writer);
		}
		else
		{
			PointArraySerializer.WritePoints(emfPlusFillPolygon.PointData, writer);
		}
	}
}
internal sealed class WmfViewportOriginHandler : WmfObjectHandler
{
	public WmfViewportOriginHandler()
	{
	}

	/// <summary>
	/// Any object other than WmfOffsetViewPortOrg throws, with a message naming both types.
	/// Otherwise the current viewport is shifted by the record's point after conversion.
	/// </summary>
	public override void ProcessObject(WmfObject wmfObject, bool isPlayback, IBorderSettings settings)
	{
		WmfOffsetViewPortOrg wmfOffsetViewPortOrg = wmfObject as WmfOffsetViewPortOrg;
		if (wmfOffsetViewPortOrg == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		settings.GetStyle().GetViewport().Offset(GraphicsConversions.ToDrawing(wmfOffsetViewPortOrg.Point));
	}
}
[Configuration(FormatKind.Common)]
[Label]
internal sealed class ShortFlagRecord : BinaryRecord
{
	private short threshold;

	private bool enabled;

	[Serialized]
	public short Threshold
	{
		get
		{
			return threshold;
		}
		set
		{
			threshold = value;
		}
	}

	[Serialized]
	public bool Enabled
	{
		get
		{
			return enabled;
		}
		set
		{
			enabled = value;
		}
	}

	/// <summary>
	/// Two bytes of Threshold plus one flag byte, matching what WriteData emits.
	/// </summary>
	public override int GetDataLength()
	{
		return 3;
	}

	public override int GetFixedLength()
	{
		return 6;
	}

	[DefaultConstructor]
	public ShortFlagRecord()
	{
		SetFlags(1022);
	}

	protected override void WriteData(StreamContainer stream)
	{
		// Threshold is written big-endian; Enabled follows as a single byte, 1 or 0.
		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(Threshold));
		stream.WriteByte(Enabled ? ((byte)1) : ((byte)0));
	}
}
internal sealed class GifPlainTextBlockLoader : GifBlockLoaderBase
{
	public GifPlainTextBlockLoader()
	{
	}

	/// <summary>
	/// Reads two bytes and matches them against 33 and 1; returns false on a short read instead of
	/// throwing.
	/// </summary>
	public override bool CanLoad(StreamContainer stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522698423));
		}
		bool result = false;
		byte[] signature = new byte[2];
		if (stream.Read(signature) == signature.Length)
		{
			result = signature[0] == 33 && signature[1] == 1;
		}
		return result;
	}

	public override IGifBlock Load(StreamContainer stream, IColorPalette palette)
	{
		// The fixed 15-byte header is read again here and all three leading bytes are validated,
		// so Load does not depend on CanLoad having been called.
		byte[] array = GifStreamHelpers.ReadBlock(stream, 15);
		if (array[0] != 33)
		{
			throw new GifImageException(StringTable.GetString(1522698424));
		}
		if (array[1] != 1)
		{
			throw new GifImageException(StringTable.GetString(1522699107));
		}
		if (array[2] != 12)
		{
			throw new GifImageException(StringTable.GetString(1522699055));
		}
		// BitConverter uses the host byte order for these 16-bit fields at offsets 3, 5, 7 and 9;
		// bytes 11 to 14 are single-byte fields.
		ushort leftPos = BitConverter.ToUInt16(array, 3);
		ushort topPos = BitConverter.ToUInt16(array, 5);
		ushort gridLeft = BitConverter.ToUInt16(array, 7);
		ushort gridTop = BitConverter.ToUInt16(array, 9);
		byte gridWidth = array[11];
		byte gridHeight = array[12];
		byte foregroundColorIndex = array[13];
		byte backgroundColorIndex = array[14];
		// The variable-length text after the header is read by the sub-block codec.
		byte[] bytes = ImageCodecFactory.Create(CodecKind.SubBlocks).ReadData(stream);
		return new GifPlainTextRenderingBlock(leftPos, topPos, gridLeft, gridTop, gridWidth, gridHeight, foregroundColorIndex, backgroundColorIndex, bytes);
	}
}
internal sealed class CmxColorConverter : IConverter2<CmxColor, ArgbColor>
{
	public CmxColorConverter()
	{
	}

	/// <summary>
	/// The color value is split into bytes in host byte order. The decoder for the color's model
	/// reads them from offset 0 and yields red, green and blue.
	/// </summary>
	public ArgbColor Convert(CmxColor color)
	{
		byte[] value = BitConverter.GetBytes(color.Value);
		int red;
		int green;
		int blue;
		ColorModelConverter.GetConverter(color.ColorModel).Invoke(value, 0, out red, out green, out blue);
		return ArgbColor.FromRgb(red, green, blue);
	}
}
internal sealed class WmfResizePaletteHandler : WmfRecordHandler
{
	public WmfResizePaletteHandler()
	{
	}

	public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
	{
		WmfResizePalette wmfResizePalette = wmfObject as WmfResizePalette;
		if (!(wmfObject is WmfResizePalette))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
		}
		// One unsigned 16-bit entry count; SelectObjectHandle writes the same field so the record
		// round-trips.
		wmfResizePalette.NumberOfEntries = reader.ReadUInt16();
	}

	public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
	{
		WmfResizePalette wmfResizePalette = wmfObject as WmfResizePalette;
		if (wmfResizePalette == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
		}
		writer.WriteUInt16(wmfResizePalette.NumberOfEntries);
	}
}
/// <summary>
/// items is the base class's list cast to its typed form, so changes made through either one are
/// visible to both.
/// </summary>
[Label]
internal sealed class NamedItemCollection : NonGenericList, ICloneable
{
	private readonly List<TableRecord> items;

	private CadBlockRecord metadata;

	public NamedItemCollection()
		: base(new List<TableRecord>())
	{
		items = (List<TableRecord>)(object)base.list;
		metadata = new CadBlockRecord();
	}

	public CadBlockRecord GetMetadata()
	{
		return metadata;
	}

	public void SetMetadata(CadBlockRecord value)
	{
		metadata = value;
	}

	/// <summary>
	/// The item references are added as they are, not cloned, while the metadata is cloned through
	/// its own Clone.
	/// </summary>
	public object Clone()
	{
		NamedItemCollection copy = new NamedItemCollection();
		copy.AddItems(items.ToArray());
		copy.SetMetadata((CadBlockRecord)metadata.Clone());
		return copy;
	}

	public void AddItems(TableRecord[] records)
	{
		items.AddRange(records);
	}

	/// <summary>
	/// Linear scan that returns the first item whose owner-handle value equals name by string
	/// comparison, or null when nothing matches.
	/// </summary>
	public TableRecord FindByName(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522678334));
		}
		foreach (TableRecord item in items)
		{
			if (item.GetOwnerHandle().GetValue() == name)
			{
				return item;
			}
		}
		return null;
	}
}
[Label]
internal sealed class CadEntityRegistry
{
	private List<CadEntityValue> entities;

	public CadEntityRegistry()
	{
		SetEntities(new List<CadEntityValue>());
	}

	public List<CadEntityValue> GetEntities()
	{
		return entities;
	}

	public void SetEntities(List<CadEntityValue> value)
	{
		entities = value;
	}

	/// <summary>
	/// Returns the first entity whose code equals the attribute's integer value, or null when the
	/// list is empty or has no match.
	/// </summary>
	public CadEntityValue FindEntity(CadEntityAttribute attribute)
	{
		if (GetEntities().Count > 0)
		{
			for (int i = 0; i < GetEntities().Count; i++)
			{
				if (GetEntities()[i].GetCode() == (int)attribute)
				{
					return GetEntities()[i];
				}
			}
		}
		return null;
	}
}
[Label]
internal sealed class PsdImageLoader3 : ImageLoaderBase
{
	public PsdImageLoader3()
	{
	}

	/// <summary>
	/// Reads 8 bytes and compares them, as two big-endian ints, against fixed values; a short read
	/// returns false.
	/// </summary>
	public bool HasPsdSignature(StreamContainer stream, int options)
	{
		bool result = false;
		byte[] buffer = new byte[8];
		if (stream.Read(buffer) == 8)
		{
			int num = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
			int num2 = BigEndianConverter.ReadBigEndianInt32(buffer, 4);
			result = num == 943868237 && 1668641652 == num2;
		}
		return result;
	}

	public ImageHeaderBase LoadImage(StreamContainer stream, int options)
	{
		// Skips the first 8 bytes, reads the next 8 and takes the big-endian int at offset 4 of
		// them as the block length, so stream bytes 12 to 15.
		stream.Seek(8L, SeekOrigin.Begin);
		int num = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 8L), 4);
		long position = stream.Position;
		// A negative length, or one larger than the bytes left after position, is rejected before
		// any allocation.
		if (num < 0 || num > stream.Length - position)
		{
			throw new PsdImageException("Resource block length exceeds the available data.");
		}
		// The whole block is buffered, then the stream is rewound so the same bytes can be parsed
		// field by field; the first field must equal 16.
		byte[] buffer = PsdStrings.ReadBytes(stream, num);
		stream.Seek(position, SeekOrigin.Begin);
		if (BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0) != 16)
		{
			throw new PsdImageException(StringTable.GetString(1522745001));
		}
		TimestampedBlock block = new TimestampedBlock(buffer);
		ReadContents(stream, ref block);
		// Seeks to the end of the block however much ReadContents consumed, so the next reader
		// starts right after it.
		stream.Seek(position + buffer.Length, SeekOrigin.Begin);
		return block;
	}

	/// <summary>
	/// Reads, in order, a UTF-16 name, a length-prefixed header, a big-endian entry count and that
	/// many entries from the underlying stream. A count of zero or less adds no entries.
	/// </summary>
	private static void ReadContents(StreamContainer stream, ref TimestampedBlock block)
	{
		string name = PsdStrings.ReadUtf16String(stream);
		PrefixedValue header = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
		block.SetNameAndHeader(name, header);
		int count = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
		for (int i = 0; i < count; i++)
		{
			WmfObjectBase entry = LayerReader.ReadObject(stream.Stream);
			block.AddEntry(entry);
		}
	}
}
