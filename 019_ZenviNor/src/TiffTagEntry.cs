/*
 * Models one table entry by name, tag, count, offset and size, holding either named typed fields
 * or a raw byte block. Two Create factories choose a subclass from the lower-cased name: one works
 * from a byte buffer and may read a selector at the tag position, the other works from a
 * dictionary of values. BuildValues fills the fields from the buffer; WriteValues then writes them
 * back and GetDataLength sums their sizes, each falling back to the raw bytes when Values was not
 * filled. TypeMap and ValueCounts are never assigned in this class, so the typed path depends on a
 * subclass setting them.
 */
using System;
using System.Collections.Generic;

internal class TiffTagEntry
{
	protected string Name;

	protected uint Tag;

	protected uint Count;

	/// <summary>
	/// Not set by the constructor, so it stays 0 until SetOffset is called.
	/// </summary>
	protected uint Offset;

	protected uint Size;

	/// <summary>
	/// Maps each field name to its type; when null, BuildValues reads Count raw bytes instead of
	/// fields.
	/// </summary>
	protected Dictionary<string, FieldType> TypeMap;

	/// <summary>
	/// Holds the length of each field and is required for UNDEFINED and UNKNOWN fields, which have
	/// no fixed size.
	/// </summary>
	protected Dictionary<string, uint> ValueCounts;

	/// <summary>
	/// Null until BuildValues runs with a TypeMap; WriteValues and GetDataLength use it to choose
	/// the typed path.
	/// </summary>
	protected Dictionary<string, object> Values;

	/// <summary>
	/// Filled only by BuildValues when there is no TypeMap.
	/// </summary>
	private byte[] rawData;

	/// <summary>
	/// Reads return null for a missing key, and writes add or replace the entry. Both need Values
	/// to be non-null, which holds only after a typed BuildValues.
	/// </summary>
	public object this[string dkd]
	{
		get
		{
			if (Values.ContainsKey(dkd))
			{
				return Values[dkd];
			}
			return null;
		}
		set
		{
			if (!Values.ContainsKey(dkd))
			{
				Values.Add(dkd, null);
			}
			Values[dkd] = value;
		}
	}

	public TiffTagEntry(string name, uint tag, uint count, uint size)
	{
		Name = name;
		Tag = tag;
		Count = count;
		Size = size;
	}

	public string GetName()
	{
		return Name;
	}

	public uint GetTag()
	{
		return Tag;
	}

	public void SetTag(uint tag)
	{
		Tag = tag;
	}

	public uint GetSize()
	{
		return Size;
	}

	public void SetSize(uint size)
	{
		Size = size;
	}

	public uint GetCount()
	{
		return Count;
	}

	public void SetCount(uint count)
	{
		Count = count;
	}

	public uint GetOffset()
	{
		return Offset;
	}

	public void SetOffset(uint offset)
	{
		Offset = offset;
	}

	/// <summary>
	/// Compares the key by ordinal equality with each resource string; it returns false when no ids
	/// are given.
	/// </summary>
	private static bool MatchesAny(string key, params int[] ids)
	{
		foreach (int id in ids)
		{
			if (key == ResourceStrings2.GetString(id))
			{
				return true;
			}
		}
		return false;
	}

	public static TiffTagEntry Create(ByteBufferReader2 dq, FontModel tiffImageLoader, string name, uint tag, uint count, uint size)
	{
		TiffTagEntry result = null;
		// The lower-cased name is used only for matching; the plain entry built below keeps the
		// caller's original spelling.
		string key = name.ToLower();
		if (key == ResourceStrings2.GetString(-923530672))
		{
			result = new DictionaryObjectReader(tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923530714))
		{
			// The two-byte value at offset tag picks the class: 0 gives FontMetricsTable, 1 gives
			// DefaultPropertyHolder, and any other value gives PropertyBagObject.
			ushort num2 = dq.ReadUInt16(tag);
			if (num2 == 0)
			{
				result = new FontMetricsTable(tag, count, size);
			}
			else if (num2 == 1)
			{
				result = new DefaultPropertyHolder(tag, count, size);
			}
			else
			{
				result = new PropertyBagObject(tag, count, size);
			}
		}
		else if (key == ResourceStrings2.GetString(-923530709))
		{
			result = new CmapTable(tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923530704))
		{
			result = new CodeTableSchema(tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923530747))
		{
			result = new TypedPropertyBag(tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923530742))
		{
			result = new RunLengthCodec(tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923530721))
		{
			result = new RecordSchema(tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923301175))
		{
			result = new AppXDataSerializer(tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923530268))
		{
			result = new HuffmanTableCodec(tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923530263))
		{
			result = new NamedCodeMap(tag, count, size);
		}
		else if (MatchesAny(key, -923530246, -923530289, -923530284, -923530279, -923530321, -923530316, -923530311, -923530354, -923530349))
		{
			result = new TiffTagEntry(name, tag, count, size);
		}
		else if (key == ResourceStrings2.GetString(-923530344))
		{
			// This name is recognised but refused here, although the dictionary-based Create
			// builds an EntryTableReader for it. Any unrecognised name throws with a different
			// message.
			throw new Exception(ResourceStrings2.GetString(-923530392));
		}
		else
		{
			throw new Exception(ResourceStrings2.GetString(-923530408));
		}
		return result;
	}

	/// <summary>
	/// Builds entries from values that have already been parsed; only this factory offers
	/// ShapeDataWriter and CoordinateTableRecord.
	/// </summary>
	public static TiffTagEntry Create(string name, Dictionary<string, object> tags)
	{
		TiffTagEntry result = null;
		string key = name.ToLower();
		if (key == ResourceStrings2.GetString(-923530344))
		{
			result = new EntryTableReader();
		}
		else if (key == ResourceStrings2.GetString(-923530714))
		{
			// The selector is unboxed directly to ushort, so a missing key throws
			// KeyNotFoundException and a value boxed as any other type throws
			// InvalidCastException.
			ushort num = (ushort)tags[ResourceStrings2.GetString(-923391652)];
			if (num == 0)
			{
				result = new FontMetricsTable(tags);
			}
			else if (num == 1)
			{
				result = new DefaultPropertyHolder(tags);
			}
			else
			{
				result = new PropertyBagObject(tags);
			}
		}
		else if (key == ResourceStrings2.GetString(-923530709))
		{
			result = new CmapTable(tags);
		}
		else if (key == ResourceStrings2.GetString(-923530704))
		{
			result = new CodeTableSchema(tags);
		}
		else if (key == ResourceStrings2.GetString(-923530747))
		{
			result = new TypedPropertyBag(tags);
		}
		else if (key == ResourceStrings2.GetString(-923530742))
		{
			result = new RunLengthCodec(tags);
		}
		else if (key == ResourceStrings2.GetString(-923530721))
		{
			result = new RecordSchema(tags);
		}
		else if (key == ResourceStrings2.GetString(-923301175))
		{
			result = new AppXDataSerializer(tags);
		}
		else if (key == ResourceStrings2.GetString(-923530268))
		{
			result = new HuffmanTableCodec(tags);
		}
		else if (key == ResourceStrings2.GetString(-923530445))
		{
			result = new ShapeDataWriter(tags);
		}
		else if (key == ResourceStrings2.GetString(-923530440))
		{
			result = new CoordinateTableRecord(tags);
		}
		else if (MatchesAny(key, -923530263, -923530246, -923530289, -923530284, -923530279, -923530321, -923530316, -923530311, -923530354, -923530349))
		{
			// These names, which the buffer factory turns into NamedCodeMap or plain entries,
			// cannot be built from a dictionary.
			throw new NotSupportedException();
		}
		else
		{
			throw new Exception(ResourceStrings2.GetString(-923530408));
		}
		return result;
	}

	public virtual Dictionary<string, object> BuildValues(ByteBufferReader2 dq, FontModel tiffImageLoader)
	{
		// The data is read starting at Tag, not at Offset.
		uint position = Tag;
		dq.SetPosition(position);
		if (TypeMap != null)
		{
			Values = new Dictionary<string, object>();
			// Each field read starts at the reader's current position, and the loop follows
			// TypeMap's enumeration order.
			foreach (KeyValuePair<string, FieldType> item in TypeMap)
			{
				string key = item.Key;
				FieldType value = item.Value;
				switch (value)
				{
				case FieldType.BYTE:
				case FieldType.ASCII:
				case FieldType.SHORT:
				case FieldType.LONG:
				case FieldType.RATIONAL:
				case FieldType.SLONG:
				case FieldType.CALVERIX8:
					Values.Add(key, dq.ReadValue(value, dq.GetPosition(), false));
					break;
				case FieldType.DOUBLE:
					Values.Add(key, dq.ReadFixed16(null));
					break;
				case FieldType.IFD:
					Values.Add(key, dq.ReadDateTime(null));
					break;
				case FieldType.UNDEFINED:
				{
					// A variable-length field needs a count in ValueCounts; without one the read
					// stops with an exception and leaves Values partly filled.
					if (ValueCounts != null && ValueCounts.TryGetValue(key, out var value3))
					{
						Values.Add(key, dq.ReadBytes(dq.GetPosition(), value3));
						break;
					}
					throw new Exception(ResourceStrings2.GetString(-923530483) + key + ResourceStrings2.GetString(-923333581));
				}
				case FieldType.SBYTE:
					Values.Add(key, dq.ReadChar(null));
					break;
				case FieldType.UNKNOWN:
				{
					if (ValueCounts != null && ValueCounts.TryGetValue(key, out var value2))
					{
						Values.Add(key, dq.ReadString(dq.GetPosition(), value2));
						break;
					}
					throw new Exception(ResourceStrings2.GetString(-923529989) + key + ResourceStrings2.GetString(-923333581));
				}
				default:
					throw new Exception(ResourceStrings2.GetString(-923530072));
				}
			}
			// A copy is returned, so adding or removing keys in the result does not change Values.
			return new Dictionary<string, object>(Values);
		}
		// Without a TypeMap, Count bytes from offset Tag become the single entry of the result.
		rawData = dq.ReadBytes(Tag, Count);
		return new Dictionary<string, object> { { string.Empty, rawData } };
	}

	public virtual void WriteValues(ByteBufferWriter dataOutput, FontModel tiffImageLoader)
	{
		if (Values != null)
		{
			foreach (KeyValuePair<string, object> item in Values)
			{
				string key = item.Key;
				object value = item.Value;
				// Every key in Values must have a TypeMap entry, or this lookup throws
				// KeyNotFoundException; that includes keys added through the indexer.
				FieldType type = TypeMap[key];
				switch (type)
				{
				case FieldType.BYTE:
				case FieldType.ASCII:
				case FieldType.SHORT:
				case FieldType.LONG:
				case FieldType.RATIONAL:
				case FieldType.SLONG:
				case FieldType.CALVERIX8:
					dataOutput.WriteTypedValue(type, value, dataOutput.GetPosition(), false);
					break;
				case FieldType.DOUBLE:
					dataOutput.WriteFixedPoint((double)value, null);
					break;
				case FieldType.IFD:
					dataOutput.WriteDateTime((DateTime)value, null);
					break;
				case FieldType.UNDEFINED:
				{
					if (ValueCounts != null && ValueCounts.TryGetValue(key, out var value2))
					{
						// The whole byte array is written; the count in ValueCounts is only
						// checked for presence here.
						dataOutput.WriteBytes((byte[])value, dataOutput.GetPosition(), 0u);
						break;
					}
					throw new Exception(ResourceStrings2.GetString(-923530483) + key + ResourceStrings2.GetString(-923333581));
				}
				case FieldType.SBYTE:
					dataOutput.WriteChar((char)value, null);
					break;
				case FieldType.UNKNOWN:
				{
					if (ValueCounts != null && ValueCounts.TryGetValue(key, out var value3))
					{
						dataOutput.WriteString((string)value, dataOutput.GetPosition(), value3);
						break;
					}
					throw new Exception(ResourceStrings2.GetString(-923529989) + key + ResourceStrings2.GetString(-923333581));
				}
				default:
					throw new Exception(ResourceStrings2.GetString(-923530072));
				}
			}
		}
		else
		{
			// Reached when BuildValues took the raw path, and writes back the bytes it read.
			dataOutput.WriteBytes(rawData, dataOutput.GetPosition(), 0u);
		}
	}

	public virtual uint GetDataLength(FontModel tiffImageLoader)
	{
		if (Values != null)
		{
			uint num = 0u;
			foreach (KeyValuePair<string, object> item in Values)
			{
				string key = item.Key;
				FieldType key2 = TypeMap[item.Key];
				uint num2 = 0u;
				if (ValueCounts != null)
				{
					ValueCounts.TryGetValue(key, out num2);
				}
				// UNKNOWN and UNDEFINED fields add their count from ValueCounts and throw when it
				// is zero or missing. Other types add PixelFormatConverter3's size for that type,
				// so an UNDEFINED field of count 6 next to one SHORT field gives 6 plus the SHORT
				// size.
				switch (key2)
				{
				case FieldType.UNKNOWN:
				case FieldType.UNDEFINED:
					if (num2 == 0)
					{
						throw new Exception(ResourceStrings2.GetString(-923530091));
					}
					num += num2;
					break;
				default:
					num += PixelFormatConverter3.GetBytesPerPixel(key2);
					break;
				}
			}
			return num;
		}
		// With no typed values the length of the raw block is used, or 0 if nothing was read.
		if (rawData != null)
		{
			return (uint)rawData.Length;
		}
		return 0u;
	}
}
