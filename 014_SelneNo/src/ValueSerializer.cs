/*
 * Writes a tree of NodeBase values to a BinaryWriter in a BSON-like layout. An object or array
 * gets a four-byte size, then each child as a type byte, a zero-terminated name and the child's
 * encoding, then a closing zero byte. WriteValue makes two passes. CalculateSize walks the tree
 * and stores sizes with SetDepth, and UTF-8 byte counts with Count on string nodes. WriteElement
 * then reads those stored values back as length prefixes. Dates are written as Unix milliseconds
 * after conversion to the configured DateTimeKind, which starts as Utc.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class ValueSerializer
{
    private readonly BinaryWriter writer;
    /// <summary>
    /// This is UTF-8 without a byte order mark. The same encoding counts bytes in CalculateSize and
    /// produces them in WriteString, so the sizes from the first pass match the bytes written.
    /// </summary>
    private static readonly Encoding Utf8Encoding = new UTF8Encoding(false);
    /// <summary>
    /// A scratch buffer for strings of up to 256 bytes; it is created on the first such string and
    /// reused by later ones.
    /// </summary>
    private byte[] buffer;
    private DateTimeKind dateTimeKind;
    public ValueSerializer(BinaryWriter writer)
    {
        // Dates are converted to UTC until SetDateTimeKind chooses another kind.
        this.SetDateTimeKind(DateTimeKind.Utc);
        this.writer = writer;
    }
    public DateTimeKind GetDateTimeKind()
    {
        return this.dateTimeKind;
    }
    public void SetDateTimeKind(DateTimeKind dateTimeKind)
    {
        this.dateTimeKind = dateTimeKind;
    }
    public void Flush()
    {
        this.writer.Flush();
    }
    public void Close()
    {
        this.writer.Close();
    }
    public void WriteValue(NodeBase element)
    {
        // Sizes must be computed first. WriteElement takes the object, array and string prefixes,
        // and every name's byte count, from values that CalculateSize stored on the nodes. Calling
        // WriteElement alone would write whatever those nodes held before.
        this.CalculateSize(element);
        this.WriteElement(element);
    }
    private void WriteElement(NodeBase element)
    {
        BsonType elementType = element.Evaluate();
        switch (elementType)
        {
            case BsonType.Object:
                {
                    ItemList4 objElement = (ItemList4)element;
                    // The stored size counts these four bytes, every member and the closing zero
                    // byte.
                    this.writer.Write(objElement.GetDepth());
                    foreach (ResourceHolder3 item in objElement)
                    {
                        // Each member is written as the type byte of its value node, then the key
                        // as a zero-terminated string using the byte count cached in the first
                        // pass, then the value itself.
                        this.writer.Write((sbyte)item.GetSecondary().Evaluate());
                        this.WriteCString((string)item.GetPrimary().GetTarget(), item.GetPrimary().Count(), null);
                        this.WriteElement(item.GetSecondary());
                    }
                    this.writer.Write((byte)0);
                    break;
                }
            case BsonType.Array:
                {
                    NodeCollection arrElement = (NodeCollection)element;
                    this.writer.Write(arrElement.GetDepth());
                    ulong rowIndex = 0UL;
                    foreach (NodeBase item2 in arrElement)
                    {
                        this.writer.Write((sbyte)item2.Evaluate());
                        // Array children are keyed by their position as invariant decimal text: 0,
                        // 1, 2 and so on. CountDecimalDigits supplies the byte length passed with
                        // each key, and the size pass adds that same count plus one.
                        this.WriteCString(rowIndex.ToString(CultureInfo.InvariantCulture), HexDigits.CountDecimalDigits(rowIndex), null);
                        this.WriteElement(item2);
                        rowIndex += 1UL;
                    }
                    this.writer.Write((byte)0);
                    break;
                }
            case BsonType.Integer:
                {
                    Binding intElement = (Binding)element;
                    // Integer, Long and Number values are converted from the node's stored object
                    // with the invariant culture and written as 4, 8 and 8 little-endian bytes.
                    this.writer.Write(Convert.ToInt32(intElement.GetTarget(), CultureInfo.InvariantCulture));
                    break;
                }
            case BsonType.Long:
                {
                    Binding longElement = (Binding)element;
                    this.writer.Write(Convert.ToInt64(longElement.GetTarget(), CultureInfo.InvariantCulture));
                    break;
                }
            case BsonType.Number:
                {
                    Binding doubleElement = (Binding)element;
                    this.writer.Write(Convert.ToDouble(doubleElement.GetTarget(), CultureInfo.InvariantCulture));
                    break;
                }
            case BsonType.String:
                {
                    PixelBuffer stringElement = (PixelBuffer)element;
                    // For a node whose IsQuoted is true, the stored size is 5 + bytes, so the
                    // prefix written here is bytes + 1, which counts the closing zero. For
                    // example, "abc" has size 8, prefix 4, then 3 bytes and a zero byte: 8 bytes
                    // in all.
                    this.WriteCString((string)stringElement.GetTarget(), stringElement.Count(), stringElement.GetDepth() - 4);
                    break;
                }
            case BsonType.Boolean:
                // One byte is written: true exactly when the node compares equal to
                // BooleanValue.awhd, false for any other Boolean node.
                this.writer.Write(element == BooleanValue.awhd);
                break;
            case BsonType.Date:
                {
                    Binding dateElement = (Binding)element;
                    // A null value, or a value that is not a DateTime, is written as 0.
                    long num = 0L;
                    object value = dateElement.GetTarget();
                    if (value != null)
                    {
                        if (value is DateTime date)
                        {
                            // Kind Utc converts to UTC and Local converts to local time. Any other
                            // kind leaves the value unchanged before it becomes milliseconds.
                            if (this.GetDateTimeKind() == DateTimeKind.Utc)
                            {
                                date = date.ToUniversalTime();
                            }
                            else if (this.GetDateTimeKind() == DateTimeKind.Local)
                            {
                                date = date.ToLocalTime();
                            }

                            num = XmlDateTimeHelper.ToUnixMilliseconds(date, false);
                        }
                    }
                    this.writer.Write(num);
                    break;
                }
            case BsonType.Binary:
                {
                    BinaryContent bdElement = (BinaryContent)element;
                    byte[] binaryData = (byte[])bdElement.GetTarget();
                    // Binary data is a four-byte byte count, a one-byte descriptor and the raw
                    // bytes, 5 + length in all, which matches the size pass.
                    this.writer.Write(binaryData.Length);
                    this.writer.Write((byte)bdElement.GetDescriptor());
                    this.writer.Write(binaryData);
                    break;
                }
            case BsonType.Oid:
                {
                    byte[] oidData = (byte[])((Binding)element).GetTarget();
                    // The stored bytes are written as they are, while the size pass counts 12 for
                    // this type.
                    this.writer.Write(oidData);
                    break;
                }
            case BsonType.Regex:
                {
                    RegexPatternPair regexElement = (RegexPatternPair)element;
                    // Pattern and replacement are each written as zero-terminated strings with no
                    // length prefix, using byte counts that the size pass cached on them.
                    this.WriteCString((string)regexElement.GetPattern().GetTarget(), regexElement.GetPattern().Count(), null);
                    this.WriteCString((string)regexElement.GetReplacement().GetTarget(), regexElement.GetReplacement().Count(), null);
                    break;
                }
            case BsonType.Undefined:
            // Undefined and Null have no payload; only the type byte written by the parent marks
            // them.
            case BsonType.Null:
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1523550235), StringHelper.Format(StringTable.GetString(1523550220), CultureInfo.InvariantCulture, element.Evaluate()));
        }
    }
    /// <summary>
    /// Writes an optional four-byte size, the first length bytes of s in UTF-8 and a closing zero
    /// byte. For example, "ab" with no override writes 61 62 00.
    /// </summary>
    private void WriteCString(string s, int length, int? overrideSize)
    {
        if (overrideSize != null)
        {
            this.writer.Write(overrideSize.GetValueOrDefault());
        }

        this.WriteString(s, length);
        this.writer.Write((byte)0);
    }
    /// <summary>
    /// length is expected to be the UTF-8 byte count of s. Up to 256, the text is encoded into the
    /// shared buffer and only length bytes are written. Longer strings are encoded into a new array
    /// that is written whole, and length is then not used. A null string writes nothing.
    /// </summary>
    public void WriteString(string s, int length)
    {
        if (s != null)
        {
            if (length <= 256)
            {
                if (this.buffer == null)
                {
                    this.buffer = new byte[256];
                }

                Utf8Encoding.GetBytes(s, 0, s.Length, this.buffer, 0);
                this.writer.Write(this.buffer, 0, length);
            }
            else
            {
                byte[] array = Utf8Encoding.GetBytes(s);
                this.writer.Write(array);
            }
        }
    }
    /// <summary>
    /// A zero-terminated string takes its byte count plus one for the closing zero.
    /// </summary>
    private int GetCStringSize(int size)
    {
        return size + 1;
    }
    /// <summary>
    /// A prefixed string adds a four-byte length and the closing zero, 5 in all; otherwise only the
    /// zero, 1. So 3 bytes give 8 or 4.
    /// </summary>
    private int GetStringSize(int size, bool is4Byte)
    {
        return (is4Byte ? 5 : 1) + size;
    }
    /// <summary>
    /// Returns a node's encoded size, excluding its type byte and name. Along the way it stores
    /// sizes with SetDepth on objects, arrays, strings, binaries and regexes, and byte counts on
    /// strings, for WriteElement to reuse.
    /// </summary>
    private int CalculateSize(NodeBase element)
    {
        BsonType elementType = element.Evaluate();
        switch (elementType)
        {
            case BsonType.Object:
                {
                    ItemList4 objElement = (ItemList4)element;
                    // The count starts with the four-byte size. Each member adds one type byte
                    // plus the sizes of its key node and its value, and the final 1 is the closing
                    // zero. For example, one member with an unprefixed one-byte key (size 2) and
                    // an Integer value gives 4 + (1 + 2 + 4) + 1 = 12.
                    int num = 4;
                    foreach (ResourceHolder3 item in objElement)
                    {
                        int num2 = 1;
                        num2 += CalculateSize(item.GetPrimary());
                        num2 += CalculateSize(item.GetSecondary());
                        num += num2;
                    }
                    num += 1;

                    objElement.SetDepth(num);
                    return num;
                }
            case BsonType.Array:
                {
                    NodeCollection arrElement = (NodeCollection)element;
                    // Uses the same frame as an object, but each key is the child's index as text,
                    // sized as its digit count plus the closing zero. For example, two Integer
                    // children with one-digit keys give 4 + (1 + 2 + 4) * 2 + 1 = 19.
                    int num = 4;
                    ulong rowIndex = 0UL;
                    foreach (NodeBase child in arrElement)
                    {
                        num += 1;
                        num += GetCStringSize(HexDigits.CountDecimalDigits(rowIndex));
                        num += CalculateSize(child);
                        rowIndex += 1UL;
                    }
                    num += 1;

                    arrElement.SetDepth(num);
                    return arrElement.GetDepth();
                }
            case BsonType.Integer:
                return 4;
            case BsonType.Long:
                return 8;
            case BsonType.Number:
                return 8;
            case BsonType.String:
                {
                    PixelBuffer strElement = (PixelBuffer)element;
                    string bk = (string)strElement.GetTarget();
                    // The UTF-8 byte count, or 0 for null, is cached on the node for the writing
                    // pass, so the text must stay the same between the two passes.
                    strElement.Count(bk != null ? Utf8Encoding.GetByteCount(bk) : 0);
                    strElement.SetDepth(this.GetStringSize(strElement.Count(), strElement.IsQuoted()));

                    return strElement.GetDepth();
                }
            case BsonType.Boolean:
                return 1;
            case BsonType.Undefined:
            case BsonType.Null:
                return 0;
            case BsonType.Date:
                return 8;
            case BsonType.Binary:
                {
                    BinaryContent binElement = (BinaryContent)element;
                    byte[] binData = (byte[])binElement.GetTarget();
                    // The 5 covers the four-byte length and the descriptor byte.
                    binElement.SetDepth(5 + binData.Length);
                    return binElement.GetDepth();
                }
            case BsonType.Oid:
                return 12;
            case BsonType.Regex:
                {
                    RegexPatternPair regElement = (RegexPatternPair)element;
                    // A regex has no frame of its own, so its size is the sum of the sizes of its
                    // two string nodes.
                    int num = 0;
                    num += CalculateSize(regElement.GetPattern());
                    num += CalculateSize(regElement.GetReplacement());
                    regElement.SetDepth(num);
                    return regElement.GetDepth();
                }
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1523550418), StringHelper.Format(StringTable.GetString(1523550220), CultureInfo.InvariantCulture, element.Evaluate()));
        }
    }
}
