/*
 * Serializes a tree of NodeBase values to a BinaryWriter as length-prefixed documents. Each
 * container holds a 4-byte total size, then for each child a type byte, a null-terminated name and
 * the child's body, and finally a 0 byte. WriteValue makes two passes. CalculateSize first walks
 * the tree and stores sizes and UTF-8 byte counts on the nodes through SetDepth and SetValue.
 * WriteItem then writes using those stored values, so it must only run on a tree that
 * CalculateSize has just measured.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class AmfWriter
{
	private readonly BinaryWriter writer;

	/// <summary>
	/// UTF-8 without a byte order mark, so encoded strings begin directly with their text bytes.
	/// </summary>
	private static readonly Encoding Utf8 = new UTF8Encoding(false);

	/// <summary>
	/// Scratch buffer of 256 bytes, created on first use by WriteUtf8Bytes and reused for every
	/// string of up to 256 encoded bytes.
	/// </summary>
	private byte[] byteBuffer;

	/// <summary>
	/// Chooses how Date values are converted before they become epoch milliseconds: Utc and Local
	/// convert, and Unspecified writes the DateTime as it is.
	/// </summary>
	private DateTimeKind dateKind;

	public AmfWriter(BinaryWriter writer)
	{
		// Dates default to UTC conversion until SetDateKind is called.
		this.SetDateKind(DateTimeKind.Utc);
		this.writer = writer;
	}

	public DateTimeKind GetDateKind()
	{
		return this.dateKind;
	}

	public void SetDateKind(DateTimeKind kind)
	{
		this.dateKind = kind;
	}

	public void Flush()
	{
		this.writer.Flush();
	}

	public void Close()
	{
		this.writer.Close();
	}

	public void WriteValue(NodeBase value)
	{
		// Sizes must come first, because WriteItem writes the sizes and byte counts that this pass
		// stores on each node.
		this.CalculateSize(value);
		this.WriteItem(value);
	}

	private void WriteItem(NodeBase value)
	{
		RegexFilterRule regexRule;
		ulong index;
		StringItem stringItem;
		DateTime dateTime;
		NamedItemCollection2 namedItems;
		NodeCollection nodes;
		long milliseconds;
		object rawValue;
		BinaryResourceBlock binaryBlock;
		byte[] data;
		// Only the body is written here; a child's type byte is written by its parent container
		// before the child's name, so a top-level value gets no type byte.
		ValueKind2 kind = value.BuildResult();
		switch (kind)
		{
		case ValueKind2.Object:
			namedItems = (NamedItemCollection2)value;
			// Total size stored by CalculateSize, covering this size field, the entries and the
			// closing 0 byte.
			this.writer.Write(namedItems.GetDepth());
			foreach (ProfileHolder entry in namedItems)
			{
				this.writer.Write((sbyte)entry.GetSecondaryPalette().BuildResult());
				this.WriteCString((string)entry.GetPrimaryMapping().swd(), entry.GetPrimaryMapping().GetValue(), null);
				this.WriteItem(entry.GetSecondaryPalette());
			}
			this.writer.Write((byte)0);
			break;
		case ValueKind2.Array:
			nodes = (NodeCollection)value;
			this.writer.Write(nodes.GetDepth());
			index = 0uL;
			foreach (NodeBase item in nodes)
			{
				this.writer.Write((sbyte)item.BuildResult());
				// Array entries are named by their decimal position (0, 1, 2 and so on), the same
				// keys CalculateSize counted.
				this.WriteCString(index.ToString(CultureInfo.InvariantCulture), DoubleComparer.aivb(index), null);
				this.WriteItem(item);
				index++;
			}
			this.writer.Write((byte)0);
			break;
		case ValueKind2.Integer:
		{
			TypedValueBase integerValue = (TypedValueBase)value;
			this.writer.Write(Convert.ToInt32(integerValue.swd(), CultureInfo.InvariantCulture));
			break;
		}
		case ValueKind2.Long:
		{
			TypedValueBase longValue = (TypedValueBase)value;
			this.writer.Write(Convert.ToInt64(longValue.swd(), CultureInfo.InvariantCulture));
			break;
		}
		case ValueKind2.Number:
		{
			TypedValueBase numberValue = (TypedValueBase)value;
			this.writer.Write(Convert.ToDouble(numberValue.swd(), CultureInfo.InvariantCulture));
			break;
		}
		case ValueKind2.String:
			stringItem = (StringItem)value;
			// The length prefix is the stored size minus its own 4 bytes, which is the UTF-8 byte
			// count plus the terminator: "abc" with a prefix has size 8 and prefix 4.
			this.WriteCString((string)stringItem.swd(), stringItem.GetValue(), stringItem.GetDepth() - 4);
			break;
		case ValueKind2.Boolean:
			// This is a reference comparison: only the shared BoolValueType.TrueValue instance
			// writes true, and any other Boolean node writes false.
			this.writer.Write((object)value == (object)BoolValueType.TrueValue);
			break;
		case ValueKind2.Date:
		{
			TypedValueBase dateValue = (TypedValueBase)value;
			milliseconds = 0L;
			rawValue = dateValue.swd();
			// A value that is not a DateTime is written as 0 milliseconds.
			if (rawValue is DateTime)
			{
				dateTime = (DateTime)rawValue;
				if (this.GetDateKind() == DateTimeKind.Utc)
				{
					dateTime = dateTime.ToUniversalTime();
				}
				else if (this.GetDateKind() == DateTimeKind.Local)
				{
					dateTime = dateTime.ToLocalTime();
				}
				milliseconds = DateFormatter.ToEpochMilliseconds(dateTime, false);
			}
			this.writer.Write(milliseconds);
			break;
		}
		case ValueKind2.Binary:
			binaryBlock = (BinaryResourceBlock)value;
			data = (byte[])binaryBlock.swd();
			// Binary layout is a 4-byte data length, one subtype byte from GetContext, then the
			// raw bytes, matching the 5 + length that CalculateSize stores.
			this.writer.Write(data.Length);
			this.writer.Write((byte)binaryBlock.GetContext());
			this.writer.Write(data);
			break;
		case ValueKind2.Oid:
		{
			byte[] oid = (byte[])((TypedValueBase)value).swd();
			this.writer.Write(oid);
			break;
		}
		case ValueKind2.Regex:
			regexRule = (RegexFilterRule)value;
			this.WriteCString((string)regexRule.GetFirstPattern().swd(), regexRule.GetFirstPattern().GetValue(), null);
			this.WriteCString((string)regexRule.GetSecondPattern().swd(), regexRule.GetSecondPattern().GetValue(), null);
			break;
		default:
			throw new ArgumentOutOfRangeException("itemType", KeyComparisons.pyr("Unexpected item type: {0}", CultureInfo.InvariantCulture, value.BuildResult()));
		// Undefined and Null have no body; the type byte written by the parent is all that marks
		// them.
		case ValueKind2.Undefined:
		case ValueKind2.Null:
			break;
		}
	}

	private void WriteCString(string text, int byteCount, int? length)
	{
		if (length.HasValue)
		{
			this.writer.Write(length.GetValueOrDefault());
		}
		this.WriteUtf8Bytes(text, byteCount);
		this.writer.Write((byte)0);
	}

	/// <summary>
	/// For strings up to 256 encoded bytes this writes exactly byteCount bytes from the shared
	/// buffer, so byteCount must be the text's real UTF-8 length as stored by CalculateSize; a null
	/// text writes nothing.
	/// </summary>
	public void WriteUtf8Bytes(string text, int byteCount)
	{
		if (text != null)
		{
			if (byteCount <= 256)
			{
				if (this.byteBuffer == null)
				{
					this.byteBuffer = new byte[256];
				}
				Utf8.GetBytes(text, 0, text.Length, this.byteBuffer, 0);
				this.writer.Write(this.byteBuffer, 0, byteCount);
			}
			else
			{
				byte[] bytes = Utf8.GetBytes(text);
				this.writer.Write(bytes);
			}
		}
	}

	private int GetNameSize(int byteCount)
	{
		return byteCount + 1;
	}

	private int GetStringSize(int byteCount, bool withLength)
	{
		// One byte for the terminator, plus 4 for the length prefix when present: 3 text bytes
		// give 4 without the prefix and 8 with it.
		return ((!withLength) ? 1 : 5) + byteCount;
	}

	/// <summary>
	/// Returns the encoded size of the value's body. For strings, containers, binary blocks and
	/// regexes it also stores that size on the node with SetDepth for WriteItem.
	/// </summary>
	private int CalculateSize(NodeBase value)
	{
		int arraySize;
		int regexSize;
		StringItem stringItem;
		int entrySize;
		int objectSize;
		RegexFilterRule regexRule;
		NodeCollection nodes;
		ulong index;
		NamedItemCollection2 namedItems;
		string input;
		ValueKind2 kind = value.BuildResult();
		switch (kind)
		{
		case ValueKind2.Object:
			namedItems = (NamedItemCollection2)value;
			objectSize = 4;
			foreach (ProfileHolder entry in namedItems)
			{
				// One byte for the entry's type, then the name's and the value's own sizes.
				entrySize = 1;
				entrySize += this.CalculateSize(entry.GetPrimaryMapping());
				entrySize += this.CalculateSize(entry.GetSecondaryPalette());
				objectSize += entrySize;
			}
			objectSize = objectSize + 1;
			namedItems.SetDepth(objectSize);
			return objectSize;
		case ValueKind2.Array:
			nodes = (NodeCollection)value;
			arraySize = 4;
			index = 0uL;
			// Each element costs a type byte, its key bytes plus a terminator, and its body: two
			// Integer elements with one-byte keys give 4 + 2 × (1 + 2 + 4) + 1 = 19.
			foreach (NodeBase item in nodes)
			{
				arraySize = arraySize + 1;
				arraySize = arraySize + this.GetNameSize(DoubleComparer.aivb(index));
				arraySize = arraySize + this.CalculateSize(item);
				index++;
			}
			arraySize = arraySize + 1;
			nodes.SetDepth(arraySize);
			return nodes.GetDepth();
		case ValueKind2.Integer:
			return 4;
		case ValueKind2.Long:
			return 8;
		case ValueKind2.Number:
			return 8;
		case ValueKind2.String:
			stringItem = (StringItem)value;
			input = (string)stringItem.swd();
			// The byte count, not the character count, is stored so that WriteItem writes the
			// exact UTF-8 length; a null string counts as 0 bytes.
			stringItem.SetValue((input != null) ? Utf8.GetByteCount(input) : 0);
			stringItem.SetDepth(this.GetStringSize(stringItem.GetValue(), stringItem.IsDefault()));
			return stringItem.GetDepth();
		case ValueKind2.Boolean:
			return 1;
		case ValueKind2.Undefined:
		case ValueKind2.Null:
			return 0;
		case ValueKind2.Date:
			return 8;
		case ValueKind2.Binary:
		{
			BinaryResourceBlock binaryBlock = (BinaryResourceBlock)value;
			byte[] data = (byte[])binaryBlock.swd();
			binaryBlock.SetDepth(5 + data.Length);
			return binaryBlock.GetDepth();
		}
		case ValueKind2.Oid:
			// Counted as a fixed 12 bytes.
			return 12;
		case ValueKind2.Regex:
			regexRule = (RegexFilterRule)value;
			regexSize = 0;
			regexSize += this.CalculateSize(regexRule.GetFirstPattern());
			regexSize += this.CalculateSize(regexRule.GetSecondPattern());
			// A regex's size is just the sum of its two pattern strings' sizes.
			regexRule.SetDepth(regexSize);
			return regexRule.GetDepth();
		default:
			throw new ArgumentOutOfRangeException("itemType", KeyComparisons.pyr("Unexpected item type: {0}", CultureInfo.InvariantCulture, value.BuildResult()));
		}
	}
}
