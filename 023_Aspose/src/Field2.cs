/*
 * Models one named field of a binary file and moves it between a byte stream, a key-to-value
 * dictionary and an output buffer. Two static factories pick a concrete subclass from a lowercased
 * type name: one for parsing from a ByteStreamReader2, one for building from values already in
 * hand. A parsed field fills one of two states. With FieldTypes set, ToDictionary reads each typed
 * entry into Values; without it, Count raw bytes are kept. Write and GetByteCount then follow
 * whichever state was filled, checking Values first and then the raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal class Field2
{
    protected string Name;
    /// <summary>
    /// In this class Size also serves as a reader position: ToDictionary seeks to it, and Create
    /// reads the format value there.
    /// </summary>
    protected uint Size;
    /// <summary>
    /// Number of raw bytes that ToDictionary reads when FieldTypes is null.
    /// </summary>
    protected uint Count;
    protected uint Offset;
    protected uint Level;

    /// <summary>
    /// Maps each entry key to its element code; when non-null, it selects the structured read path
    /// in ToDictionary.
    /// </summary>
    protected Dictionary<string, ElementCode> FieldTypes;
    /// <summary>
    /// Byte lengths for ByteArray and ByteString entries, which have no fixed size; other codes
    /// never consult it.
    /// </summary>
    protected Dictionary<string, uint> FieldLengths;

    /// <summary>
    /// In this class Values is assigned only by ToDictionary, so the indexer needs that call, or a
    /// subclass, to have filled it first.
    /// </summary>
    protected Dictionary<string, object> Values;
    /// <summary>
    /// Holds the bytes from the unstructured path; Write and GetByteCount fall back to it while
    /// Values is null.
    /// </summary>
    private byte[] rawData;

    public Field2(string name, uint size, uint count, uint level)
    {
        this.Name = name;
        this.Size = size;
        this.Count = count;
        this.Level = level;
    }

    /// <summary>
    /// Leaves size, count and level at zero; Offset stays zero in every constructor until SetOffset
    /// is called.
    /// </summary>
    public Field2(string name)
        : this(name, 0, 0, 0)
    {
    }

    public string GetName()
    {
        return Name;
    }

    public uint GetSize()
    {
        return Size;
    }

    public void SetSize(uint value_)
    {
        Size = value_;
    }

    public uint GetCount()
    {
        return Count;
    }

    public void SetCount(uint value_)
    {
        Count = value_;
    }

    public uint GetLevel()
    {
        return Level;
    }

    public void SetLevel(uint value_)
    {
        Level = value_;
    }

    public uint GetOffset()
    {
        return Offset;
    }

    public void SetOffset(uint value_)
    {
        Offset = value_;
    }

    public static Field2 Create(ByteStreamReader2 reader, FileModel model, string type, uint size, uint count, uint level)
    {
        Field2 field = null;
        // Lowercasing makes the match case-insensitive, since every comparison key is tested
        // against this lowered string.
        string key = type.ToLower();

        if (key == ResourceStrings.GetString(-1405737991))
        {
            field = new RecordParser(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405738219))
        {
            // For this type, a 16-bit value read at position size selects the subclass: 0 gives
            // Int32Field, 1 gives Int64Field, and any other value gives UInt32Field.
            ushort format = reader.ReadUInt16(size);

            if (format == 0)
            {
                field = new Int32Field(size, count, level);
            }
            else if (format == 1)
            {
                field = new Int64Field(size, count, level);
            }
            else
            {
                field = new UInt32Field(size, count, level);
            }
        }
        else if (key == ResourceStrings.GetString(-1405738216))
        {
            field = new CmapSubtable(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405738164))
        {
            field = new DateTimeField(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405738157))
        {
            field = new CharField(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405738138))
        {
            field = new StringField(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405738193))
        {
            field = new ByteArrayField(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405738131))
        {
            field = new NameTable(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405738128))
        {
            field = new PacketSerializer(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405731643))
        {
            field = new SubfieldList(size, count, level);
        }
        else if (key == ResourceStrings.GetString(-1405731628))
        {
            // This type name cannot be parsed here and throws, though CreateFromValues builds a
            // TableDirectory for the same key.
            throw new Exception(ResourceStrings.GetString(-1405731612));
        }
        else if (key == ResourceStrings.GetString(-1405738225)
            || key == ResourceStrings.GetString(-1405738190)
            || key == ResourceStrings.GetString(-1405738183)
            || key == ResourceStrings.GetString(-1405731705)
            || key == ResourceStrings.GetString(-1405731702)
            || key == ResourceStrings.GetString(-1405731695)
            || key == ResourceStrings.GetString(-1405731676)
            || key == ResourceStrings.GetString(-1405731669)
            || key == ResourceStrings.GetString(-1405731650))
        {
            // These type names need no subclass and become a plain Field2 that keeps the original,
            // un-lowered type string as its name.
            field = new Field2(type, size, count, level);
        }
        else
        {
            // Any type name not matched above throws rather than returning null.
            throw new Exception(ResourceStrings.GetString(-1405731820));
        }

        return field;
    }

    public static Field2 CreateFromValues(string name, Dictionary<string, object> values)
    {
        Field2 field = null;
        string key = name.ToLower();

        if (key == ResourceStrings.GetString(-1405731628))
        {
            field = new TableDirectory();
        }
        else if (key == ResourceStrings.GetString(-1405738219))
        {
            // The format is taken from the supplied values instead of the stream; the unboxing
            // cast throws InvalidCastException unless the stored object is a boxed ushort.
            ushort format = (ushort)values[ResourceStrings.GetString(-1405731781)];

            if (format == 0)
            {
                field = new Int32Field(values);
            }
            else if (format == 1)
            {
                field = new Int64Field(values);
            }
            else
            {
                field = new UInt32Field(values);
            }
        }
        else if (key == ResourceStrings.GetString(-1405738216))
        {
            field = new CmapSubtable(values);
        }
        else if (key == ResourceStrings.GetString(-1405738164))
        {
            field = new DateTimeField(values);
        }
        else if (key == ResourceStrings.GetString(-1405738157))
        {
            field = new CharField(values);
        }
        else if (key == ResourceStrings.GetString(-1405738138))
        {
            field = new StringField(values);
        }
        else if (key == ResourceStrings.GetString(-1405738193))
        {
            field = new ByteArrayField(values);
        }
        else if (key == ResourceStrings.GetString(-1405738131))
        {
            field = new NameTable(values);
        }
        else if (key == ResourceStrings.GetString(-1405738128))
        {
            field = new PacketSerializer(values);
        }
        else if (key == ResourceStrings.GetString(-1405731807))
        {
            field = new GlyphTableWriter(values);
        }
        else if (key == ResourceStrings.GetString(-1405731788))
        {
            field = new RowLayout(values);
        }
        else if (key == ResourceStrings.GetString(-1405731643)
            || key == ResourceStrings.GetString(-1405738225)
            || key == ResourceStrings.GetString(-1405738190)
            || key == ResourceStrings.GetString(-1405738183)
            || key == ResourceStrings.GetString(-1405731705)
            || key == ResourceStrings.GetString(-1405731702)
            || key == ResourceStrings.GetString(-1405731695)
            || key == ResourceStrings.GetString(-1405731676)
            || key == ResourceStrings.GetString(-1405731669)
            || key == ResourceStrings.GetString(-1405731650))
        {
            // Keys that Create turns into a plain Field2 or a SubfieldList cannot be built from
            // values and throw here.
            throw new NotImplementedException();
        }
        else
        {
            throw new Exception(ResourceStrings.GetString(-1405731820));
        }

        return field;
    }

    public object this[string key]
    {
        get
        {
            // A missing key reads as null instead of throwing, so null cannot tell an absent key
            // from a stored null.
            if (this.Values.ContainsKey(key))
            {
                return this.Values[key];
            }
            return null;
        }
        set
        {
            // The setter adds any missing key, so a key written this way must also be present in
            // FieldTypes, or Write and GetByteCount throw KeyNotFoundException when they look up
            // its type.
            if (!this.Values.ContainsKey(key))
            {
                this.Values.Add(key, null);
            }
            this.Values[key] = value;
        }
    }

    public virtual Dictionary<string, object> ToDictionary(ByteStreamReader2 reader, FileModel model)
    {
        uint start = Size;
        // Seeks once to the start position; after that each read continues from wherever the
        // previous one left the reader.
        reader.Position(start);

        if (FieldTypes != null)
        {
            // A fresh dictionary is made on each call, so repeated calls never hit duplicate-key
            // errors from Add.
            Values = new Dictionary<string, object>();

            // Entries are read one after another from the current position, so the enumeration
            // order of FieldTypes decides which bytes each key receives.
            foreach (KeyValuePair<string, ElementCode> element in FieldTypes)
            {
                string key = element.Key;
                ElementCode type = element.Value;

                switch (type)
                {
                    case ElementCode.Int16:
                    case ElementCode.UInt16:
                    case ElementCode.Int32:
                    case ElementCode.UInt32:
                    case ElementCode.Int64:
                    case ElementCode.String:
                    case ElementCode.Filler:
                        Values.Add(key, reader.ReadValue(type, reader.Position(), false));
                        break;
                    case ElementCode.Double:
                        Values.Add(key, reader.ReadFixedPoint(null));
                        break;
                    case ElementCode.DateTime:
                        Values.Add(key, reader.ReadTimestamp(null));
                        break;
                    case ElementCode.ByteArray:
                        uint length;
                        // Variable-length entries need a FieldLengths entry for their key; without
                        // one the read stops with an exception that names the key.
                        if (FieldLengths != null && FieldLengths.TryGetValue(key, out length))
                        {
                            Values.Add(key, reader.ReadBytes(reader.Position(), length));
                        }
                        else
                        {
                            throw new Exception(ResourceStrings.GetString(-1405731763) + key + ResourceStrings.GetString(-1405736708));
                        }

                        break;
                    case ElementCode.Char:
                        Values.Add(key, reader.ReadChar(null));
                        break;
                    case ElementCode.ByteString:
                        if (FieldLengths != null && FieldLengths.TryGetValue(key, out length))
                        {
                            Values.Add(key, reader.ReadString(reader.Position(), length));
                        }
                        else
                        {
                            throw new Exception(ResourceStrings.GetString(-1405731717) + key + ResourceStrings.GetString(-1405736708));
                        }
                        break;
                    default:
                        throw new Exception(ResourceStrings.GetString(-1405731402));
                }
            }
            // Returns a copy, so changes the caller makes to the result do not reach Values.
            return new Dictionary<string, object>(Values);
        }
        else
        {
            // Unstructured path: Values stays null, and the raw bytes are returned alone in a
            // single-entry dictionary.
            rawData = reader.ReadBytes(Size, Count);
            return new Dictionary<string, object>() { { string.Empty, rawData } };
        }
    }

    public virtual void Write(ByteBufferWriter writer, FileModel model)
    {
        // A non-null Values means the field was read or filled per entry; otherwise the raw bytes
        // from the unstructured read are written.
        if (this.Values != null)
        {
            object val;
            string key;
            ElementCode type;

            foreach (KeyValuePair<string, object> element in Values)
            {
                key = element.Key;
                val = element.Value;
                // Each value's element code comes from FieldTypes, which must therefore contain
                // every key present in Values.
                type = FieldTypes[key];
                uint length;

                switch (type)
                {
                    case ElementCode.Int16:
                    case ElementCode.UInt16:
                    case ElementCode.Int32:
                    case ElementCode.UInt32:
                    case ElementCode.Int64:
                    case ElementCode.String:
                    case ElementCode.Filler:
                        writer.WriteValue(type, val, writer.Position(), false);
                        break;
                    case ElementCode.Double:

                        writer.WriteFixedPoint((double)val, null);
                        break;
                    case ElementCode.DateTime:
                        writer.WriteTimestamp((DateTime)val, null);
                        break;
                    case ElementCode.ByteArray:
                        // As in ToDictionary, a missing FieldLengths entry for a ByteArray key
                        // throws instead of writing.
                        if (FieldLengths != null && FieldLengths.TryGetValue(key, out length))
                        {
                            writer.WriteBytes((byte[])val, writer.Position(), 0u);
                        }
                        else
                        {
                            throw new Exception(ResourceStrings.GetString(-1405731763) + key + ResourceStrings.GetString(-1405736708));
                        }
                        break;
                    case ElementCode.Char:
                        writer.WriteChar((char)val, null);
                        break;
                    case ElementCode.ByteString:
                        if (FieldLengths != null && FieldLengths.TryGetValue(key, out length))
                        {
                            // ByteString values are written with their declared length from
                            // FieldLengths.
                            writer.WriteString((string)val, writer.Position(), length);
                        }
                        else
                        {
                            throw new Exception(ResourceStrings.GetString(-1405731717) + key + ResourceStrings.GetString(-1405736708));
                        }
                        break;
                    default:
                        throw new Exception(ResourceStrings.GetString(-1405731402));
                }
            }
        }
        else
        {
            writer.WriteBytes(rawData, writer.Position(), 0u);
        }
    }

    public virtual uint GetByteCount(FileModel model)
    {
        // Sums the encoded size of every entry in Values. For example, a ByteArray of length 6
        // plus a ByteString of length 10 gives 16. Fixed-size codes add ElementTypeMap.ToSize
        // instead.
        if (this.Values != null)
        {
            uint count = 0;

            foreach (KeyValuePair<string, object> element in this.Values)
            {
                string key = element.Key;

                ElementCode type = this.FieldTypes[element.Key];

                uint len = 0;
                if (FieldLengths != null)
                {
                    // A key with no FieldLengths entry leaves len at 0, which the switch below
                    // treats as an error for the variable-length codes.
                    FieldLengths.TryGetValue(key, out len);
                }

                switch (type)
                {
                    case ElementCode.ByteString:
                    case ElementCode.ByteArray:
                        // A zero length is rejected, whether it was missing or declared as 0, so
                        // variable-length entries can never count as empty.
                        if (len == 0)
                        {
                            throw new Exception(ResourceStrings.GetString(-1405731371));
                        }
                        count += len;
                        break;
                    default:
                        count += ElementTypeMap.ToSize(type);
                        break;
                }
            }
            return count;
        }
        else if (this.rawData != null)
        {
            return (uint)rawData.Length;
        }
        else
        {
            // A field that was never read and holds no values reports zero bytes.
            return 0;
        }
    }
}
