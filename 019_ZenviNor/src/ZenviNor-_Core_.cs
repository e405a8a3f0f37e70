/*
 * Small internal types for a CAD and image file-format library: a byte record that hides an 8-byte
 * leading area, a PNG histogram chunk reader, a 16-bit to 64-bit sample expander, Huffman
 * code-length building, an offset/colour table entry, an object-section reader that attaches
 * object payloads to image definitions, and entity and header writers for CAD output. Most classes
 * pass work to their base class or a wrapped object and add one rule of their own.
 * CadObjectSectionReader is the one with a multi-stage flow: it scans readers first, then retries
 * pending ones, then links the results.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Keeps the raw bytes inside a HeaderedEntryTable, shifted 8 bytes to the right, so the table sees
/// a leading 8-byte area. The length reported to the base record and the bytes written both leave
/// that area out. All item and flag accessors go straight to the table.
/// </summary>
[StringValue]
internal sealed class PaddedByteStream : BinaryRecord, IItemContainer
{
	public override int GetBodyLength()
	{
		// Takes away the 8 bytes the constructor adds in front, the same 8 that WriteTo skips.
		return this.table.ComputeSize() - 8;
	}

	public override int GetFlags()
	{
		return 6;
	}

	public SerializableBlock[] GetItems()
	{
		return this.table.GetItems();
	}

	public void SetItems(SerializableBlock[] value)
	{
		this.table.SetItems(value);
	}

	public int GetLength()
	{
		return this.table.GetLength();
	}

	public void SetLength(int value)
	{
		this.table.SetLength(value);
	}

	public bool GetVisible()
	{
		return this.table.GetVisible();
	}

	public void SetVisible(bool value)
	{
		this.table.SetVisible(value);
	}

	public bool GetEnabled()
	{
		return this.table.GetEnabled();
	}

	public void SetEnabled(bool value)
	{
		this.table.SetEnabled(value);
	}

	public bool GetLocked()
	{
		return this.table.GetLocked();
	}

	public void SetLocked(bool value)
	{
		this.table.SetLocked(value);
	}

	protected override void WriteTo(StreamContainer target)
	{
		byte[] array = this.table.ToBytes();
		// Writes the serialized table from offset 8 onward, so only the body after the leading
		// area reaches the target.
		target.Write(array, 8, array.Length - 8);
	}

	internal PaddedByteStream(byte[] rawData)
	{
		this.set_Level(1025);
		// Example: 10 bytes of rawData give an 18-byte buffer, with bytes 0–7 zero and the data at
		// 8–17.
		byte[] array = new byte[rawData.Length + 8];
		Buffer.BlockCopy(rawData, 0, array, 8, rawData.Length);
		this.table = new HeaderedEntryTable(array);
	}

	private readonly HeaderedEntryTable table;
}

internal sealed class UShortArrayFactory : PngChunkReader
{
	public override PngChunkType ReadChunkType()
	{
		return PngChunkType.Histogram;
	}

	/// <summary>
	/// Reads length / 2 values with ReadUInt16, two bytes each; with an odd length such as 7, three
	/// values (6 bytes) are read and the last byte is left unread.
	/// </summary>
	protected override Chunk ReadChunkData(BigEndianStream cadBinaryReaderStream, int length)
	{
		ValuesRecord cadHatchDash = new ValuesRecord();
		int num = length / 2;
		cadHatchDash.SetValues(new ushort[num]);
		for (int i = 0; i < num; i++)
		{
			cadHatchDash.GetValues()[i] = cadBinaryReaderStream.ReadUInt16();
		}
		return cadHatchDash;
	}
}

internal sealed partial class ReaderHolder : CounterBase
{
	public ReaderHolder.ZvqItem GetReader()
	{
		return this.reader;
	}

	public void SetReader(ReaderHolder.ZvqItem value)
	{
		this.reader = value;
	}

	private ReaderHolder.ZvqItem reader;
}

internal sealed class ByteToLongExpander : RasterDrawerBase
{
	/// <summary>
	/// Each pair of bytes becomes one long; the output holds buffer.Length / 2 entries.
	/// </summary>
	protected override long[] DecodeLongs(byte[] buffer)
	{
		int num = buffer.Length;
		long[] array = new long[num / 2];
		int num2 = 0;
		for (int i = 0; i < num; i += 2)
		{
			// The first byte of the pair is the high byte: bytes 0x12, 0x34 give 0x1234.
			long num3 = (long)((ulong)buffer[i] << 8 | (ulong)buffer[i + 1]);
			// Copies the 16-bit value into the low three 16-bit lanes and sets the top 16 bits to
			// all ones (the constant is 0xFFFF000000000000), so 0x1234 becomes 0xFFFF123412341234.
			array[num2++] = -281474976710656L | (num3 << 32 | num3 << 16 | num3);
		}
		return array;
	}
}

internal sealed class IntValueHolder4 : ByteHeaderBase
{
	public int GetValue()
	{
		return this.storedValue;
	}

	public void SetValue(int value)
	{
		this.storedValue = value;
	}

	private int storedValue;

	/// <summary>
	/// Builds a 5-byte header: a fixed 4-byte word written by the big-endian helper, then one byte
	/// of storedValue.
	/// </summary>
	protected override byte[] BuildHeader()
	{
		byte[] array = new byte[5];
		BigEndianConverter.WriteUInt32BigEndian(1649100612u, array, 0);
		// Only the low 8 bits are kept: a stored value of 300 writes 44.
		array[4] = (byte)this.storedValue;
		return array;
	}
}

internal abstract class HuffmanCodeBase
{
	protected static int InitialBitCount = 11;

	protected static int MinBitCount = 10;

	protected static int MaxBitCount = 15;

	protected static int SecondaryBitCount = 14;

	public bool IsInitialized()
	{
		return this.initialized;
	}

	public void SetInitialized(bool value)
	{
		this.initialized = value;
	}

	public abstract HuffmanTable2[] GetCodes();

	public abstract void SetCodeTables(short[][] strData);

	public abstract void Initialize();

	public abstract void ApplyTables(short[][] strData);

	public abstract void Reset();

	public abstract void Finish();

	private DecoderState3 owner;

	/// <summary>
	/// Both arguments are required; a null owner or a null data source throws ArgumentNullException
	/// before any field is set.
	/// </summary>
	protected HuffmanCodeBase(DecoderState3 tableRecordXdata, BitWriter7 commonTableData)
	{
		if (tableRecordXdata == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923680605));
		}
		if (commonTableData == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923680600));
		}
		this.SetOwner(tableRecordXdata);
		this.dataSource = commonTableData;
	}

	protected BitWriter7 dataSource;

	public DecoderState3 GetOwner()
	{
		return this.owner;
	}

	public void SetOwner(DecoderState3 value)
	{
		this.owner = value;
	}

	private bool initialized;

	/// <summary>
	/// Builds Huffman code lengths from a frequency table of at least 257 entries, and changes that
	/// table in place. Each merge adds one bit to every symbol in the two merged groups. Example
	/// with freq[0]=2, freq[1]=3 and the forced freq[256]=1: 256 merges with 0, then 256 with 1.
	/// That gives lengths 0→2, 1→1, 256→2. After the pseudo-symbol's code is removed, the counts
	/// are one code of length 1 (symbol 1) and one of length 2 (symbol 0).
	/// </summary>
	internal static HuffmanTable2 BuildCodeTable(long[] symbFrequency)
	{
		HuffmanTable2 cadRawHuffmanData = new HuffmanTable2();
		byte[] numberOfCodesPerBitLength = new byte[33];
		int[] codeSizes = new int[257];
		int[] chain = new int[257];
		for (int s = 0; s < 257; s++)
		{
			chain[s] = -1;
		}
		// Index 256 is a pseudo-symbol with frequency 1. It makes sure at least one entry is
		// nonzero, and it takes one code that is removed again further down.
		symbFrequency[256] = 1L;
		while (true)
		{
			int first = -1;
			long lowest = long.MaxValue;
			for (int s = 0; s <= 256; s++)
			{
				// Because of <=, a tie goes to the highest index. The second scan below skips the
				// first pick, so the two smallest distinct entries are found.
				if (symbFrequency[s] != 0L && symbFrequency[s] <= lowest)
				{
					lowest = symbFrequency[s];
					first = s;
				}
			}
			int second = -1;
			lowest = long.MaxValue;
			for (int s = 0; s <= 256; s++)
			{
				if (symbFrequency[s] != 0L && symbFrequency[s] <= lowest && s != first)
				{
					lowest = symbFrequency[s];
					second = s;
				}
			}
			// Stops when only one nonzero entry is left, meaning all symbols are in one tree.
			if (second < 0)
			{
				break;
			}
			// The merged weight stays on `first` and `second` is zeroed so it is not picked again.
			// chain links the members of each group so that their sizes can all be increased.
			symbFrequency[first] += symbFrequency[second];
			symbFrequency[second] = 0L;
			codeSizes[first]++;
			while (chain[first] >= 0)
			{
				first = chain[first];
				codeSizes[first]++;
			}
			// Joins the second group to the end of the first group's chain, so the next merge
			// reaches every member.
			chain[first] = second;
			codeSizes[second]++;
			while (chain[second] >= 0)
			{
				second = chain[second];
				codeSizes[second]++;
			}
		}
		for (int s = 0; s <= 256; s++)
		{
			if (codeSizes[s] != 0)
			{
				numberOfCodesPerBitLength[codeSizes[s]]++;
			}
		}
		// Caps code lengths at 16. Two codes at an over-long length become one code a bit shorter,
		// and one shorter code is split into two codes one bit longer. The total count stays the
		// same and the code set stays complete.
		for (int bits = 32; bits > 16; bits--)
		{
			while (numberOfCodesPerBitLength[bits] > 0)
			{
				int shorter = bits - 2;
				while (numberOfCodesPerBitLength[shorter] == 0)
				{
					shorter--;
				}
				numberOfCodesPerBitLength[bits] -= 2;
				numberOfCodesPerBitLength[bits - 1]++;
				numberOfCodesPerBitLength[shorter + 1] += 2;
				numberOfCodesPerBitLength[shorter]--;
			}
		}
		int longest = 16;
		while (numberOfCodesPerBitLength[longest] == 0)
		{
			longest--;
		}
		// Removes one code from the longest length still in use. This is the code that belonged to
		// pseudo-symbol 256, which the symbol list below never includes because k only goes up to
		// 255.
		numberOfCodesPerBitLength[longest]--;
		cadRawHuffmanData.SetCodeLengths(numberOfCodesPerBitLength);
		int num14 = 0;
		// Lists the symbols by increasing code size, and by symbol value within the same size; the
		// order must match the counts passed to SetCodeLengths.
		for (int j = 1; j <= 32; j++)
		{
			for (int k = 0; k <= 255; k++)
			{
				if (codeSizes[k] == j)
				{
					cadRawHuffmanData.GetSymbols()[num14++] = (byte)k;
				}
			}
		}
		cadRawHuffmanData.BuildTables();
		return cadRawHuffmanData;
	}
}

internal sealed class OwcLookup
{
	private static string[] names;

	private static int[] values;

	/// <summary>
	/// Both lookups index a static array by the enum's integer value, so a value past the end of
	/// the array throws IndexOutOfRangeException.
	/// </summary>
	public static int LookupValue(StepKind a)
	{
		return OwcLookup.values[(int)a];
	}

	public static string LookupName(StepKind a)
	{
		return OwcLookup.names[(int)a];
	}
}

internal sealed class RunLengthCodec : TiffTagEntry
{
	public RunLengthCodec(Dictionary<string, object> tags) : base(ResourceStrings2.GetString(-923530742))
	{
		this.Values = tags;
	}

	/// <summary>
	/// Reads a first count of (offset, colour) pairs, then reads colour-only entries up to a
	/// second, total count. Each colour-only entry reuses the offset of the last pair, so the first
	/// count must be at least 1.
	/// </summary>
	public override Dictionary<string, object> BuildValues(ByteBufferReader2 reader, FontModel stack)
	{
		reader.SetPosition(this.Tag);
		List<Node2> list = new List<Node2>();
		ushort num = (ushort)stack[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923525753)];
		for (int i = 0; i < (int)num; i++)
		{
			ushort offset = reader.ReadUInt16(null);
			short color = reader.ReadInt16(null);
			list.Add(new Node2(offset, color));
		}
		ushort lastOffset = list[(int)(num - 1)].GetOffset();
		// The number of trailing colour-only entries is the difference between the two counts
		// stored in the font model.
		int num2 = (int)((ushort)stack[ResourceStrings2.GetString(-923530721)][ResourceStrings2.GetString(-923526582)] - num);
		for (int j = 0; j < num2; j++)
		{
			short color2 = reader.ReadInt16(null);
			list.Add(new Node2(lastOffset, color2));
		}
		return ByteHelpers.ToIndexedDictionary<Node2>(list);
	}

	/// <summary>
	/// Reads the pair count that GetDataLength stores, so GetDataLength must run first or the split
	/// between pairs and colour-only entries may be out of date.
	/// </summary>
	public override void WriteValues(ByteBufferWriter writer, FontModel stack)
	{
		ushort num = (ushort)stack[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923525753)];
		int num2;
		for (num2 = 0; num2 < (int)num; num2++)
		{
			writer.WriteUInt16(stack.GetEntries()[num2].GetOffsetValue(), null);
			writer.WriteInt16((short)stack.GetEntries()[num2].GetColorValue(), null);
		}
		int i = stack.GetEntries().Length - (int)num;
		num2 = 0;
		while (num2 < i)
		{
			writer.WriteInt16((short)stack.GetEntries()[(int)num + num2].GetColorValue(), null);
			num2++;
		}
	}

	/// <summary>
	/// Counts the trailing entries that share the last entry's offset; those entries are written as
	/// colours only. Example: offsets [0,5,9,9,9] give 2 trailing, 3 pairs, and a length of 4*3 +
	/// 2*2 = 16 bytes. An empty entry array throws.
	/// </summary>
	public override uint GetDataLength(FontModel stack)
	{
		int num = 0;
		ushort lastOffset = stack.GetEntries()[stack.GetEntries().Length - 1].GetOffsetValue();
		for (int i = stack.GetEntries().Length - 2; i >= 0; i--)
		{
			if (lastOffset != stack.GetEntries()[i].GetOffsetValue())
			{
				break;
			}
			num++;
		}
		int num2 = stack.GetEntries().Length - num;
		// Stores the pair count back in the model for WriteValues and BuildValues to use.
		stack[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923525753)] = (ushort)num2;
		return (uint)(4 * num2 + 2 * num);
	}
}

/// <summary>
/// A character sink that reports it is at the end straight away and drops any character given to
/// it.
/// </summary>
internal sealed class NoOpCharSink : StreamHandlerBase2
{
	internal override bool IsAtEnd()
	{
		return true;
	}

	internal override void Accept(char ch)
	{
	}
}

internal sealed class CadObjectSectionReader : BitStreamReader
{
	protected readonly CadAcdsData acdsData = new CadAcdsData();

	protected readonly CadHeader header;

	protected readonly byte[] rawData;

	public EntityCatalog GetResult()
	{
		return this.result;
	}

	public void SetResult(EntityCatalog value)
	{
		this.result = value;
	}

	public CadObjectSectionReader(byte[] streamContainer, CadDocument2 fileHeader)
	{
		this.rawData = streamContainer;
		this.header = fileHeader.GetHeader();
	}

	private EntityCatalog result;

	public override void ReadBody()
	{
		// The unsigned subtraction lets only AC1027 and the next enum value through: lower
		// versions wrap to a large number and return without setting a result.
		if ((uint)(this.header.AcadVersion - CadAcadVersion.AC1027) > 1u)
		{
			return;
		}
		ByteStreamReader2 cadStreamReaderBase = new ByteStreamReader2(this.rawData, 0UL);
		FileHeader6 cadHandleStack = new FileHeader6();
		cadHandleStack.Read(cadStreamReaderBase);
		// If the data is long enough, reading starts at byte 56 and is limited to the header's
		// count minus one.
		if (cadStreamReaderBase.IsWithinLength(56UL))
		{
			cadStreamReaderBase.Seek(56UL);
			cadStreamReaderBase.SetLength((ulong)cadHandleStack.GetCount() - 1UL);
		}
		ReferenceReader2.ReaderContext context = new ReferenceReader2.ReaderContext();
		context.SetSource(cadHandleStack);
		context.SetOffset(cadStreamReaderBase.GetPosition());
		context.SetPending(false);
		// Each pass makes a fresh reader. A pending context ends the scan, and so does reading
		// past an array end. Any other exception is swallowed; if the context was marked terminal,
		// the stream goes back to the position the context saved.
		while (cadStreamReaderBase.HasRemaining())
		{
			try
			{
				context.SetTerminal(false);
				ReferenceReader2 item = new ReferenceReader2();
				item.Visit(cadStreamReaderBase, context);
				if (context.IsPending())
				{
					break;
				}
				if (item.GetNextReader() != null && !item.GetNextReader().IsEmpty())
				{
					context.GetChildReaders().Add(item);
				}
			}
			catch (IndexOutOfRangeException)
			{
				break;
			}
			catch
			{
				if (context.IsTerminal())
				{
					cadStreamReaderBase.Seek(context.GetPosition());
				}
			}
		}
		// Readers left pending get a second try after the scan; failures are dropped. A reader is
		// kept only if it now has a next reader.
		foreach (ReferenceReader2 pending in context.GetPendingReaders())
		{
			try
			{
				pending.ReadNext(cadStreamReaderBase, context);
				if (pending.GetNextReader() != null)
				{
					context.GetChildReaders().Add(pending);
				}
			}
			catch
			{
			}
		}
		// Child readers are only ever added with a non-null next reader, so the lambdas can
		// dereference it. Without an entry table, the result is an empty catalog that has no root.
		if (context.GetChildReaders().Count == 0
			|| !context.GetChildReaders().Exists((ReferenceReader2 x) => x.GetNextReader().GetAppInfoData() == EntityCode.EntryTable))
		{
			EntityCatalog emptyCatalog = new EntityCatalog();
			emptyCatalog.SetItems(new ReferenceReader2[0]);
			this.SetResult(emptyCatalog);
			return;
		}
		EntryTable entryTable = (EntryTable)context.GetChildReaders().Find((ReferenceReader2 x) => x.GetNextReader().GetAppInfoData() == EntityCode.EntryTable).GetNextReader();
		List<ReferenceReader2> objectReaders = context.GetChildReaders().FindAll((ReferenceReader2 x) => x.GetNextReader().GetAppInfoData() == EntityCode.ObjectHeader);
		// For each image definition entry, finds the table slot with the same index, then the
		// object header whose handle equals that slot's offset, and copies the object's payload
		// into the entry. Entries with no slot or no matching header stay unchanged.
		foreach (ImageDataReader2.ImageDefinitionData definition in context.GetEntries())
		{
			if (definition.GetEntries() == null || definition.GetEntries().Length < 1)
			{
				continue;
			}
			ImageDataReader2.ImageDefinitionData.ImageDefinitionEntry[] array = definition.GetEntries();
			for (int num = 0; num < array.Length; num++)
			{
				ImageDataReader2.ImageDefinitionData.ImageDefinitionEntry entry = array[num];
				EntryTable.Slot slot = Array.Find<EntryTable.Slot>(entryTable.GetEntries(), (EntryTable.Slot x) => x.GetIndex() == (long)entry.GetIndex());
				if (slot == null)
				{
					continue;
				}
				ReferenceReader2 match = objectReaders.Find((ReferenceReader2 x) => x.GetCurrentRef().GetHandleValue() == slot.GetOffset());
				if (match != null)
				{
					entry.SetExtraData(((CadObjectHeader)match.GetNextReader()).GetPayload());
				}
			}
		}
		EntityCatalog catalog = new EntityCatalog();
		catalog.SetRoot(cadHandleStack);
		catalog.SetItems(context.GetChildReaders().ToArray());
		this.SetResult(catalog);
	}
}

internal class Cad160HeaderSpec : CadHeaderWriter
{
	protected override void InitializeFields()
	{
		this.AddLongProperty(CadHeaderAttribute.REQUIREDVERSIONS, CadEntityAttribute.Cad160);
	}

	/// <summary>
	/// The base records are handled first, so the light-list dictionary handle is added after them.
	/// </summary>
	protected override void SkipRecords()
	{
		base.SkipRecords();
		this.AddHandleReferenceProperty(CadHeaderAttribute.DICTIONARY_LIGHTLIST, CadEntityAttribute.Cad005);
	}
}

internal sealed class Polyline2DEntity : EntityHandlerBase
{
	private CadPolyline polyline;

	public Polyline2DEntity(BitWriter5 doc, CadPolyline polyline, DimensionData context) : base(doc, polyline, AcDbObjectType.POLYLINE_2D, context)
	{
		this.polyline = polyline;
	}

	/// <summary>
	/// The write order (flag, surface type, start and end width, thickness, elevation, extrusion)
	/// is the serialized layout; changing it moves fields in the output.
	/// </summary>
	protected override bool HasExtraData()
	{
		this.WriteSmallInt((short)this.polyline.Flag);
		this.WriteSmallInt(this.polyline.SurfaceType);
		this.WriteDouble(this.polyline.StartWidth);
		this.WriteDouble(this.polyline.EndWidth);
		this.WriteThickness(this.polyline.Thickness);
		this.WriteDouble(this.polyline.Elevation);
		this.WriteExtrusion(this.polyline.ExtrusionDirection);
		return true;
	}

	public override void CollectReferences(ItemCollection12 objectHandle)
	{
		int num = 0;
		base.CollectReferences(objectHandle);
		foreach (CadEntityBase cadEntityBase in this.polyline.ChildObjects)
		{
			// Object handles are hexadecimal strings: "2A" gives 42. A string that is not
			// hexadecimal makes Convert throw FormatException.
			num = Convert.ToInt32(cadEntityBase.ObjectHandle, 16);
			HandleEntry dxfHandle = new HandleEntry();
			dxfHandle.SetCode(3);
			// The index records how many significant bytes the handle needs, as counted by the
			// base class.
			dxfHandle.SetIndex(this.CountSignificantBytes(num));
			dxfHandle.SetHandle(num);
			this.handleEntries.Add(dxfHandle);
		}
	}

	public override void WriteString(string value)
	{
		this.WriteStringField(value);
	}
}

internal class LineEntity2 : EntityHandlerBase, IFlushable2
{
	protected CadLine GetLine()
	{
		return this.line;
	}

	private void SetLine(CadLine value)
	{
		this.line = value;
	}

	private CadLine line;

	public LineEntity2(BitWriter5 doc, CadLine line, DimensionData context) : base(doc, line, AcDbObjectType.LINE, context)
	{
		this.SetLine(line);
	}

	protected override bool HasExtraData()
	{
		// Both hooks do nothing here; derived writers override them to output the endpoint fields
		// before thickness and extrusion.
		this.WriteStartFields();
		this.WriteEndFields();
		this.WriteThickness(this.GetLine().Thickness);
		this.WriteExtrusion(this.GetLine().ExtrusionDirection);
		return true;
	}

	protected virtual void WriteStartFields()
	{
	}

	protected virtual void WriteEndFields()
	{
	}

	protected override void OnInitialize()
	{
		// OnUpdate runs before base initialization, so base setup sees values that are already
		// updated.
		this.OnUpdate();
		base.OnInitialize();
	}

	protected override void ApplyEntityBase(CadEntityBase newEntity)
	{
		// The new entity must be a CadLine; any other type throws InvalidCastException.
		this.SetLine((CadLine)newEntity);
	}
}

internal sealed class NamedStyleProvider : ObjectNameSource
{
	internal override string GetName()
	{
		return ResourceStrings2.GetString(-923447528);
	}
}

internal sealed class TextHeightStyle : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923510857);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.TextHeight;
	}

	/// <summary>
	/// The keyword table is filled once per type; it maps four keywords to their values, with Auto
	/// as the default.
	/// </summary>
	static TextHeightStyle()
	{
		TextHeightStyle.lookupTable = new Registry2<CodedValue>();
		TextHeightStyle.lookupTable.Add(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Auto);
		TextHeightStyle.lookupTable.Add(ResourceStrings2.GetString(-923519617), StyleCatalog.Primitives2.FontSize);
		TextHeightStyle.lookupTable.Add(ResourceStrings2.GetString(-923519665), StyleCatalog.Primitives2.TextSize);
		TextHeightStyle.lookupTable.Add(ResourceStrings2.GetString(-923519649), StyleCatalog.Primitives2.MaxSize);
	}

	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Auto;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return TextHeightStyle.lookupTable;
	}
}

internal sealed class RubyPositionStyle : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511546);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.RubyPosition;
	}

	static RubyPositionStyle()
	{
		RubyPositionStyle.lookupTable = new Registry2<CodedValue>();
		RubyPositionStyle.lookupTable.Add(ResourceStrings2.GetString(-923520673), StyleCatalog.Primitives2.Before);
		RubyPositionStyle.lookupTable.Add(ResourceStrings2.GetString(-923520693), StyleCatalog.Primitives2.After);
		RubyPositionStyle.lookupTable.Add(ResourceStrings2.GetString(-923520083), StyleCatalog.Primitives2.Right);
		RubyPositionStyle.lookupTable.Add(ResourceStrings2.GetString(-923523381), StyleCatalog.Primitives2.Inline);
	}

	/// <summary>
	/// Unlike TextHeightStyle, this property reports itself as constant.
	/// </summary>
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Before;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return RubyPositionStyle.lookupTable;
	}
}

internal sealed class EntryWithFlag : ElementHolder2
{
	/// <summary>
	/// Keeps the print command and a one-byte flag next to the conversion info passed to the base
	/// class.
	/// </summary>
	public EntryWithFlag(ConvertContext info, PrintCommand platform, byte flag) : base(info)
	{
		this.printCommand = platform;
		this.flag = flag;
	}

	public byte GetFlag()
	{
		return this.flag;
	}

	public void SetFlag(byte value)
	{
		this.flag = value;
	}

	internal byte flag;
}
