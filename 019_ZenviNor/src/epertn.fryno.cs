/*
 * Holds several small format helpers that share no state with one another. Two structs decode a
 * 32-bit word of packed bit fields, a second 32-bit word and one or two Record values, in that
 * order, from a BinaryReader. Other types read a numeric value with length-prefixed text, fill a
 * link object from XML attributes and pass it to visitors, and resolve an XML node's integer index
 * lazily. PredictiveImageEncoder applies the PNG row filters 0 to 4, prefixing each row with its
 * filter-type byte. The remaining types hash strings with FNV-1a, accept text bytes, and keep the
 * text that follows a line's first space.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Layout of bits: 0-3 low nibble, 4-7 high nibble, 8-9 two-bit field, 10-31 upper field; each
/// setter masks its input, so SetLowNibble(0x1F) stores only 0xF and leaves the other fields
/// unchanged.
/// </summary>
internal struct BitPackedHeader3
{
	private uint bits;

	public uint SecondWord;

	public Record PrimaryRecord;

	public Record SecondaryRecord;

	public uint GetLowNibble()
	{
		return bits & 0xFu;
	}

	public void SetLowNibble(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF0uL) | (value & 0xFu));
	}

	public uint GetHighNibble()
	{
		return (bits & 0xF0u) >> 4;
	}

	public void SetHighNibble(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFF0FuL) | ((value << 4) & 0xF0u));
	}

	public uint GetTwoBitField()
	{
		return (bits & 0x300u) >> 8;
	}

	public void SetTwoBitField(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFCFFuL) | ((value << 8) & 0x300u));
	}

	public uint GetUpperField()
	{
		return (uint)((bits & 0xFFFFFFFFFFFFFC00uL) >> 10);
	}

	public void SetUpperField(uint value)
	{
		// The low 10 bits are kept and the value is shifted into bits 10-31, so any value bits
		// above bit 21 are lost.
		bits = (uint)((bits & 0x3FF) | ((value << 10) & 0xFFFFFFFFFFFFFC00uL));
	}

	/// <summary>
	/// Fills this struct in stream order: packed word, second word, primary record, secondary
	/// record; because it is a struct, the returned value is a copy of the filled instance.
	/// </summary>
	public BitPackedHeader3 Read(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		SecondWord = reader.ReadUInt32();
		Record record = default(Record);
		PrimaryRecord = record.ReadFrom(reader);
		record = default(Record);
		SecondaryRecord = record.ReadFrom(reader);
		return this;
	}
}
/// <summary>
/// Layout of bits: 0-3 field, 4-7 single flags, 8-10 and 11-13 three-bit fields, 14-16 single
/// flags, 17-19 three-bit field, 20-31 twelve-bit field; SetField8(5) puts 0x500 into bits 8-10.
/// </summary>
internal struct BitPackedFlags
{
	private uint bits;

	public uint SecondWord;

	public Record PrimaryRecord;

	public uint GetField0()
	{
		return bits & 0xFu;
	}

	public void SetField0(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFF0uL) | (value & 0xFu));
	}

	public uint GetFlag4()
	{
		return (bits & 0x10u) >> 4;
	}

	public void SetFlag4(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFEFuL) | ((value << 4) & 0x10u));
	}

	public uint GetFlag5()
	{
		return (bits & 0x20u) >> 5;
	}

	public void SetFlag5(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFDFuL) | ((value << 5) & 0x20u));
	}

	public uint GetFlag6()
	{
		return (bits & 0x40u) >> 6;
	}

	public void SetFlag6(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFFBFuL) | ((value << 6) & 0x40u));
	}

	public uint GetFlag7()
	{
		return (bits & 0x80u) >> 7;
	}

	public void SetFlag7(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFFF7FuL) | ((value << 7) & 0x80u));
	}

	public uint GetField8()
	{
		return (bits & 0x700u) >> 8;
	}

	public void SetField8(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFF8FFuL) | ((value << 8) & 0x700u));
	}

	public uint GetField11()
	{
		return (bits & 0x3800u) >> 11;
	}

	public void SetField11(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFC7FFuL) | ((value << 11) & 0x3800u));
	}

	public uint GetFlag14()
	{
		return (bits & 0x4000u) >> 14;
	}

	public void SetFlag14(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFFBFFFuL) | ((value << 14) & 0x4000u));
	}

	public uint GetFlag15()
	{
		return (bits & 0x8000u) >> 15;
	}

	public void SetFlag15(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFF7FFFuL) | ((value << 15) & 0x8000u));
	}

	public uint GetFlag16()
	{
		return (bits & 0x10000u) >> 16;
	}

	public void SetFlag16(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFFEFFFFuL) | ((value << 16) & 0x10000u));
	}

	public uint GetField17()
	{
		return (bits & 0xE0000u) >> 17;
	}

	public void SetField17(uint value)
	{
		bits = (uint)((bits & 0xFFFFFFFFFFF1FFFFuL) | ((value << 17) & 0xE0000u));
	}

	public uint GetField20()
	{
		return (uint)((bits & 0xFFFFFFFFFFF00000uL) >> 20);
	}

	public void SetField20(uint value)
	{
		bits = (uint)((bits & 0xFFFFF) | ((value << 20) & 0xFFFFFFFFFFF00000uL));
	}

	/// <summary>
	/// Reads the packed word, then the second word, then one Record; unlike BitPackedHeader3 there
	/// is no secondary record.
	/// </summary>
	public BitPackedFlags Read(BinaryReader reader)
	{
		bits = reader.ReadUInt32();
		SecondWord = reader.ReadUInt32();
		Record record = default(Record);
		PrimaryRecord = record.ReadFrom(reader);
		return this;
	}
}
internal sealed class MarkerOneSource : AttributeBase
{
	/// <summary>
	/// Kind byte is the character code of 'O', which is 79.
	/// </summary>
	internal override byte GetKind()
	{
		return Convert.ToByte('O');
	}
}
internal sealed class NullMarkerSource : StyledElement
{
	internal override byte GetKind()
	{
		// Kind byte is zero.
		return Convert.ToByte('\0');
	}
}
/// <summary>
/// FNV-1a: start at the 32-bit offset basis, then for each UTF-16 char XOR it in and multiply by
/// the FNV prime, wrapping modulo 2^32.
/// </summary>
internal sealed class Fnv1aHash2
{
	internal static uint ComputeHash(string text)
	{
		uint result = 0u;
		// A null string hashes to 0, while an empty string returns the offset basis 2166136261.
		if (text != null)
		{
			result = 2166136261u;
			for (int i = 0; i < text.Length; i++)
			{
				result = ((uint)text[i] ^ result) * 16777619u;
			}
		}
		return result;
	}
}
internal sealed class ReferenceLink : ISourceSink, INamedText, ISummary, ITitledItem
{
	private string title;

	private string description;

	private string summary;

	private string text;

	/// <summary>
	/// Fields start as empty strings so that absent attributes read back as empty rather than null;
	/// description is not set here and stays null.
	/// </summary>
	public ReferenceLink(System.Xml.XmlElement xmlElement)
	{
		SetSummary(string.Empty);
		SetText(string.Empty);
		SetTitle3(string.Empty);
		if (xmlElement.Attributes[ResourceStrings2.GetString(-923391890)] != null)
		{
			SetTitle3(xmlElement.Attributes[ResourceStrings2.GetString(-923391890)].Value);
		}
		if (xmlElement.Attributes[ResourceStrings2.GetString(-923387771)] != null)
		{
			SetSummary(xmlElement.Attributes[ResourceStrings2.GetString(-923387771)].Value);
		}
		// Two different attribute keys both feed the summary; when both are present, the second
		// check runs last and its value wins.
		if (xmlElement.Attributes[ResourceStrings2.GetString(-923391816)] != null)
		{
			SetSummary(xmlElement.Attributes[ResourceStrings2.GetString(-923391816)].Value);
		}
		if (xmlElement.Attributes[ResourceStrings2.GetString(-923390909)] != null)
		{
			SetText(xmlElement.Attributes[ResourceStrings2.GetString(-923390909)].Value);
		}
	}

	/// <summary>
	/// Arguments map crosswise: mediaType goes to text, subType to summary and suffix to title.
	/// </summary>
	internal ReferenceLink(string mediaType, string subType, string suffix)
	{
		SetText(mediaType);
		SetSummary(subType);
		SetTitle3(suffix);
	}

	public bool IsAvailable()
	{
		return false;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle3(string value)
	{
		title = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	public string GetSummary()
	{
		return summary;
	}

	public void SetSummary(string value)
	{
		summary = value;
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	/// <summary>
	/// A null visitor is ignored; otherwise the object is registered as sink and named text, then
	/// visited as summary and as titled item, in that order.
	/// </summary>
	public void SetSource(IVisitor5 state)
	{
		if (state == null)
		{
			return;
		}
		state.Add((ISourceSink)this);
		state.Add((INamedText)this);
		((IEntityVisitor3)state).Visit11((ISummary)this);
		((IEntityVisitor3)state).Visit14((ITitledItem)this);
	}

	/// <summary>
	/// If reading as ISourceSink reports false, nothing else is read; otherwise summary, named text
	/// and titled item follow in this order.
	/// </summary>
	public void SetSource(IEntityVisitor2 loadContext)
	{
		if (loadContext == null)
		{
			return;
		}
		if (!loadContext.ReadChildren((ISourceSink)this))
		{
			return;
		}
		((IVisitor2)loadContext).Visit((ISummary)this);
		loadContext.ReadChildren((INamedText)this);
		((IVisitor2)loadContext).Visit((ITitledItem)this);
	}
}
internal sealed class DeflateFilterNode : XmlBindingElement
{
	/// <summary>
	/// A single StringKeyedLoader describes the one child attribute this node resolves;
	/// GetChildDescriptors hands out this same array.
	/// </summary>
	private AttributeResolver[] childDescriptors = new AttributeResolver[1] { new StringKeyedLoader() };

	/// <summary>
	/// -1 marks an index not yet resolved; only non-negative values are ever stored.
	/// </summary>
	private int index = -1;

	internal DeflateFilterNode()
	{
	}

	internal DeflateFilterNode(TreeNode8 xmp)
		: base(xmp)
	{
	}

	internal override string GetElementName()
	{
		return ResourceStrings2.GetString(-923398012);
	}

	/// <summary>
	/// Resolves lazily: the loader is found in the child map under the attribute name of a fresh
	/// StringKeyedLoader. If no usable value is found, index stays -1 and the lookup runs again on
	/// the next call.
	/// </summary>
	internal int ResolveIndex()
	{
		if (index <= -1)
		{
			StringKeyedLoader loader = GetChildMap()[new StringKeyedLoader().GetAttributeName()] as StringKeyedLoader;
			LoadIndex(loader);
		}
		return index;
	}

	protected override AttributeResolver[] GetChildDescriptors()
	{
		return childDescriptors;
	}

	internal override XmlBindingElement CreateChild(TreeNode8 node)
	{
		return new DeflateFilterNode(node);
	}

	/// <summary>
	/// Returns without change when the loader is null, when it resolves to something other than
	/// IntegerParameter2, or when the value is negative.
	/// </summary>
	private void LoadIndex(StringKeyedLoader loader)
	{
		if (loader == null)
		{
			return;
		}
		IntegerParameter2 parameter = loader.Resolve(GetElement()) as IntegerParameter2;
		if (parameter == null)
		{
			return;
		}
		if (parameter.Value() <= -1)
		{
			return;
		}
		index = parameter.Value();
	}
}
internal sealed class SerializedCountCodec : CodecBase4
{
	/// <summary>
	/// Keeps the text length from the most recent ReadEntity call, so it reflects the last record
	/// read by this codec instance.
	/// </summary>
	private int valueCount;

	internal int GetValueCount()
	{
		return valueCount;
	}

	private void SetValueCount(int value)
	{
		valueCount = value;
	}

	internal override StyledElement CreateEntity()
	{
		return new NamedValueRecord();
	}

	/// <summary>
	/// Wire order: a 32-bit numeric value, one length byte (0 to 255), then that many units of text
	/// when the length is non-zero. Null context, wrong record type or missing header return false,
	/// as does any exception during reading.
	/// </summary>
	internal override bool ReadEntity(IRenderState2 ctx, StyledElement newObj)
	{
		if (ctx == null)
		{
			return false;
		}
		NamedValueRecord record = newObj as NamedValueRecord;
		if (record == null)
		{
			return false;
		}
		if (ctx.GetHeader() == null)
		{
			return false;
		}
		try
		{
			record.SetNumericValue(ctx.GetHeader().ReadInt32());
			byte count = ctx.GetHeader().ReadBytes(1)[0];
			SetValueCount(count);
			// A zero length skips the string read, so the record's text value is not set.
			if (GetValueCount() != 0)
			{
				record.SetTextValue(ctx.GetHeader().ReadString(GetValueCount()));
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 ctx, StyledElement newObj)
	{
		if (ctx == null)
		{
			return false;
		}
		NamedValueRecord record = newObj as NamedValueRecord;
		if (record == null)
		{
			return false;
		}
		// Attaches the record to the children of the element on top of the stack, if any, before
		// the base processing runs.
		if (ctx.GetStack().Count > 0)
		{
			ctx.GetStack().Peek().GetChildren().Add(record);
		}
		return base.ProcessEntity(ctx, record);
	}
}
internal struct Point3D4
{
	public double X;

	public double Y;

	public double Z;

	/// <summary>
	/// Reads three doubles, 24 bytes, in X, Y, Z order and returns a copy of the filled struct.
	/// </summary>
	public Point3D4 ReadFrom(BinaryReader reader)
	{
		X = reader.ReadDouble();
		Y = reader.ReadDouble();
		Z = reader.ReadDouble();
		return this;
	}
}
internal sealed class PltPlotReader : EnumNameProvider
{
	internal override MessageType GetEnumValue()
	{
		return MessageType.Initialize;
	}

	/// <summary>
	/// A null properties argument throws; any other input yields a null plot object.
	/// </summary>
	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties pltPlotProperties, out PltPlotObject pltPlotObject)
	{
		if (pltPlotProperties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455598));
		}
		pltPlotObject = null;
	}
}
internal sealed class TextByteValidator : ExtractorBase
{
	/// <summary>
	/// Holds bytes 32 to 254, then tab (9) and 255, which is every byte except control bytes 0 to
	/// 31 other than tab.
	/// </summary>
	private readonly List<byte> allowedBytes = new List<byte>();

	internal TextByteValidator()
	{
		for (byte b = 32; b < 255; b++)
		{
			allowedBytes.Add(b);
		}
		allowedBytes.Add(9);
		allowedBytes.Add(byte.MaxValue);
	}

	/// <summary>
	/// Only a StreamTokenParser can produce a token, and it receives this validator; any other item
	/// yields false with a null token.
	/// </summary>
	public override bool TryExtract(IHasFlag nextItem, out DataChunk3 token)
	{
		StreamTokenParser parser = nextItem as StreamTokenParser;
		if (parser != null)
		{
			if (parser.ReadToken(this, out token))
			{
				return true;
			}
			return false;
		}
		token = null;
		return false;
	}

	/// <summary>
	/// Returns true when the last byte is in the allowed list. An empty array, a byte outside the
	/// list, and an array holding a single space all return false.
	/// </summary>
	internal bool EndsWithSeparator(byte[] data)
	{
		int length = data.Length;
		if (data.Length == 0)
		{
			return false;
		}
		byte last = data[length - 1];
		foreach (byte item in allowedBytes)
		{
			if (item == last)
			{
				if (length == 1 && item == 32)
				{
					return false;
				}
				return true;
			}
		}
		return false;
	}

	internal DataChunk3 CreateBlock(long offset, byte[] data)
	{
		return new TextFieldKind(offset, data);
	}
}
internal sealed class PredictiveImageEncoder
{
	private int rowLength;

	private int bytesPerPixel;

	private byte[] currentRow;

	private byte[] previousRow;

	private int channels;

	private int width;

	private int bitDepth;

	private CompressionMode6 mode;

	private CompressionMode6 activeMode;

	/// <summary>
	/// Channels and bit depth are checked before any field is set, so an invalid pair throws and
	/// leaves no object.
	/// </summary>
	public PredictiveImageEncoder(CompressionMode6 mode, int channels, int width, int bitDepth)
	{
		ValidateParameters(channels, bitDepth);
		this.channels = channels;
		this.width = width;
		this.bitDepth = bitDepth;
		this.mode = mode;
	}

	/// <summary>
	/// Capacity allows one extra byte per row for the filter type: 3 channels, width 100 and 3000
	/// source bytes give 3000 + 10 = 3010.
	/// </summary>
	public MemoryStream Encode(MemoryStream source)
	{
		MemoryStream memoryStream = new MemoryStream((int)(source.Length + Math.Round((double)source.Length / (double)(channels * width))));
		source.Position = 0L;
		memoryStream.Position = 0L;
		// Rounds the bytes per pixel up, so depth 8 gives 1 byte per channel and depths 1, 2 and 4
		// give at least 1 byte; a row holds the packed bits of all pixels.
		bytesPerPixel = (int)Math.Ceiling((double)(channels * bitDepth) / 8.0);
		// Example: 3 channels at depth 8 and width 100 give 300 bytes; 1 channel at depth 1 and
		// width 10 give ceil(10/8) = 2.
		rowLength = (int)Math.Ceiling((double)(channels * bitDepth * width) / 8.0);
		currentRow = new byte[rowLength];
		previousRow = new byte[rowLength];
		for (int i = 0; i < bytesPerPixel; i++)
		{
			previousRow[i] = 0;
		}
		byte[] array = new byte[rowLength];
		int num;
		while (source.Position < source.Length)
		{
			for (num = 0; num < rowLength; num++)
			{
				int num2 = source.ReadByte();
				if (num2 == -1)
				{
					break;
				}
				currentRow[num] = (byte)num2;
			}
			// In adaptive mode the filter is chosen separately for every row.
			activeMode = ((mode != CompressionMode6.FilterAdaptive) ? mode : SelectBestFilter());
			for (int i = 0; i < rowLength; i++)
			{
				array[i] = ApplyFilter(activeMode, currentRow[i], i);
			}
			// The row is copied into previousRow only after filtering, because the Up, Average and
			// Paeth filters read previousRow as the row above.
			for (int i = 0; i < rowLength; i++)
			{
				previousRow[i] = currentRow[i];
			}
			memoryStream.WriteByte(GetFilterByte(activeMode));
			memoryStream.Write(array, 0, rowLength);
		}
		return memoryStream;
	}

	/// <summary>
	/// Values follow the PNG filter-type numbers; Default shares 3 with Average, and FilterAdaptive
	/// has no number, so Encode resolves it to a concrete filter first.
	/// </summary>
	private static byte GetFilterByte(CompressionMode6 filter)
	{
		switch (filter)
		{
		case CompressionMode6.FilterNone:
			return 0;
		case CompressionMode6.FilterSub:
			return 1;
		case CompressionMode6.FilterUp:
			return 2;
		case CompressionMode6.Default:
		case CompressionMode6.FilterAverage:
			return 3;
		case CompressionMode6.FilterPaeth:
			return 4;
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-922779962));
		}
	}

	/// <summary>
	/// Tries every enum value from FilterNone up to, but not including, FilterAdaptive. It keeps
	/// the one with the lowest mean filtered byte; on a tie the earlier candidate stays.
	/// </summary>
	private CompressionMode6 SelectBestFilter()
	{
		CompressionMode6 result = CompressionMode6.Default;
		double num = double.PositiveInfinity;
		byte[] array = new byte[rowLength];
		for (CompressionMode6 candidate = CompressionMode6.FilterNone; candidate != CompressionMode6.FilterAdaptive; candidate++)
		{
			for (int i = 0; i < rowLength; i++)
			{
				array[i] = currentRow[i];
			}
			// The copy is filtered, but the filters take their neighbour bytes from currentRow, so
			// every candidate works on the unfiltered row.
			for (int i = 0; i < rowLength; i++)
			{
				array[i] = ApplyFilter(candidate, array[i], i);
			}
			double num2 = 0.0;
			for (int j = 0; j < rowLength; j++)
			{
				num2 += (double)array[j];
			}
			num2 /= (double)rowLength;
			if (num2 < num)
			{
				result = candidate;
				num = num2;
			}
		}
		return result;
	}

	private byte ApplyFilter(CompressionMode6 filter, int value, int index)
	{
		// Default is treated as the average filter here and in GetFilterByte.
		if (filter == CompressionMode6.Default)
		{
			return FilterAverage(value, index);
		}
		switch (filter)
		{
		case CompressionMode6.FilterNone:
			return (byte)value;
		case CompressionMode6.FilterSub:
			return FilterSub(value, index);
		case CompressionMode6.FilterUp:
			return FilterUp(value, index);
		case CompressionMode6.FilterAverage:
			return FilterAverage(value, index);
		case CompressionMode6.FilterPaeth:
			return FilterPaeth(value, index);
		default:
			throw new InvalidOperationException(ResourceStrings2.GetString(-922779995));
		}
	}

	/// <summary>
	/// Subtracts the byte one pixel to the left, or 0 in the first pixel; in unchecked context 10 -
	/// 20 = -10 casts to 246, matching modulo-256 arithmetic.
	/// </summary>
	private byte FilterSub(int value, int index)
	{
		int left = (index - bytesPerPixel < 0) ? 0 : currentRow[index - bytesPerPixel];
		return (byte)((value - left) % 256);
	}

	private byte FilterUp(int value, int index)
	{
		int num = previousRow[index];
		return (byte)((value - num) % 256);
	}

	/// <summary>
	/// Uses the floor of the mean of left and above: left 5 and above 10 predict 7; in the first
	/// pixel only above/2 is used.
	/// </summary>
	private byte FilterAverage(int value, int index)
	{
		int num = 0;
		num = ((index - bytesPerPixel >= 0) ? (currentRow[index - bytesPerPixel] + previousRow[index]) / 2 : previousRow[index] / 2);
		return (byte)((value - num) % 256);
	}

	/// <summary>
	/// Left and upper-left come from one pixel back in the current and previous rows and are 0 in
	/// the first pixel; above is the same column of the previous row.
	/// </summary>
	private byte FilterPaeth(int value, int index)
	{
		int a = ((index - bytesPerPixel >= 0) ? currentRow[index - bytesPerPixel] : 0);
		int b = ((index - bytesPerPixel >= 0) ? previousRow[index - bytesPerPixel] : 0);
		return (byte)((value - PaethPredictor(a, previousRow[index], b)) % 256);
	}

	/// <summary>
	/// Picks the neighbour nearest to left + above - upperLeft, with ties going to left, then
	/// above. For example, left 10, above 20 and upperLeft 15 give an estimate of 15 and distances
	/// 5, 5 and 0, so it returns upperLeft.
	/// </summary>
	private static int PaethPredictor(int left, int above, int upperLeft)
	{
		int estimate = left + above - upperLeft;
		int distanceLeft = Math.Abs(estimate - left);
		int distanceAbove = Math.Abs(estimate - above);
		int distanceUpperLeft = Math.Abs(estimate - upperLeft);
		if (distanceLeft <= distanceAbove && distanceLeft <= distanceUpperLeft)
		{
			return left;
		}
		if (distanceAbove <= distanceUpperLeft)
		{
			return above;
		}
		return upperLeft;
	}

	private static void ValidateParameters(int channels, int bitDepth)
	{
		if (channels > 4 || channels < 1)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922780026));
		}
		// The unsigned compare accepts bitDepth 1 or 2; together with 4 and 8, these are the only
		// valid depths.
		if ((uint)(bitDepth - 1) <= 1u || bitDepth == 4 || bitDepth == 8)
		{
			return;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-922780015));
	}
}
internal sealed class LineSuffixDescriptor : NumericFormatBase
{
	private string payload;

	public override string GetName()
	{
		return ResourceStrings2.GetString(-922796623);
	}

	public string Payload()
	{
		return payload;
	}

	public void Payload(string value)
	{
		payload = value;
	}

	/// <summary>
	/// Keeps the text after the first space, trimmed: "CMD  foo " gives "foo". With no space,
	/// IndexOf returns -1, so the whole input is trimmed. The method always returns 0.
	/// </summary>
	public override int IndexOf(string input)
	{
		payload = input.Substring(input.IndexOf(' ') + 1).Trim();
		return 0;
	}

	public override void Accept(IDocumentState pw)
	{
	}

	/// <summary>
	/// Substitutes the stored payload into a resource template at its placeholder text.
	/// </summary>
	public override string ToString()
	{
		return ResourceStrings2.GetString(-922796667).Replace(ResourceStrings2.GetString(-923331296), payload);
	}
}
