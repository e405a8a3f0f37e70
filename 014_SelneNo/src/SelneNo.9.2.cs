using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Escapes strings for JSON output and reads dates written as JSON constructors.
/// </summary>
[ByteValue(1)]
[DataTag(0)]
internal static class JsonStringEscaper
{
    /// <summary>
    /// Each table is indexed by character code, and a true entry marks a character that must be
    /// escaped. Characters at or beyond a table's length are never looked up in it; each caller
    /// decides what to do with them.
    /// </summary>
    internal static readonly bool[] DefaultTable;
    internal static readonly bool[] QuoteTable;
    internal static readonly bool[] StrictTable;

    /// <summary>
    /// Picks the escape lookup table for the given <paramref name="mode"/> and <paramref name="quoteChar"/>.
    /// </summary>
    /// <returns><see cref="StrictTable"/> for hexadecimal encoding, <see cref="QuoteTable"/> for a double quote,
    /// otherwise <see cref="DefaultTable"/>.</returns>
    /// <param name="mode">The escape mode.</param>
    /// <param name="quoteChar">The quote character.</param>
    public static bool[] SelectEscapeTable(ReferenceLoopMode mode, char quoteChar)
    {
        // Hexadecimal mode takes priority, so the strict table is used whatever quote character is
        // passed.
        if (mode == ReferenceLoopMode.HexadecimalEncode)
        {
            return StrictTable;
        }

        if (quoteChar == '"')
        {
            return QuoteTable;
        }

        return DefaultTable;
    }

    /// <summary>
    /// Determines whether the specified <paramref name="value"/> contains characters 
    /// that would have to be escaped with the given lookup table.
    /// </summary>
    /// <returns>true if the string has characters to be escaped.</returns>
    /// <param name="value">The <see cref="T:System.String" /> to inspect.</param>
    /// <param name="escapeTable">The lookup table.</param>
    public static bool NeedsEscaping([DataTag(2)] string value, bool[] escapeTable)
    {
        if (value == null)
        {
            return false;
        }

        for (int index = 0; index < value.Length; index++)
        {
            char current = value[index];
            // Any character past the end of the table counts as needing escaping here, whatever
            // the mode.
            if (current >= escapeTable.Length || escapeTable[current])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Writes <paramref name="value"/> to <paramref name="writer"/>, escaping the characters that require it.
    /// </summary>
    /// <param name="writer">The <see cref="T:System.IO.TextWriter" /> to write to.</param>
    /// <param name="value">The string to write.</param>
    /// <param name="quoteChar">The quote character.</param>
    /// <param name="appendQuotes">Whether to write the quote character before and after the value.</param>
    /// <param name="escapeTable">The lookup table of characters to escape.</param>
    /// <param name="mode">The escape mode.</param>
    /// <param name="bufferProvider">The provider of character buffers.</param>
    /// <param name="buffer">The working buffer.</param>
    [ByteValue(2)]
    public static void WriteEscaped([DataTag(1)] TextWriter writer, string value, char quoteChar,
            bool appendQuotes, [DataTag(1)] bool[] escapeTable, ReferenceLoopMode mode, IArrayProvider<char> bufferProvider, ref char[] buffer)
    {
        if (appendQuotes)
        {
            writer.Write(quoteChar);
        }

        // A null or empty value writes nothing between the quotes, but the quotes themselves are
        // still written when requested.
        if (!StringHelper.IsEmpty(value))
        {
            string escapedValue;
            // Everything before the first escapable character is written in one block. A result of
            // -1 means the whole string goes out unchanged.
            int lastWritePosition = FindFirstEscapeIndex(value, escapeTable, mode);
            if (lastWritePosition == -1)
            {
                writer.Write(value);
            }
            else
            {
                // When the first escapable character is at index 0, there is no leading run to
                // copy.
                if (lastWritePosition != 0)
                {
                    // The caller's buffer is passed by ref and reused across writes, so it is
                    // replaced only when it is shorter than the run.
                    if (buffer == null || buffer.Length < lastWritePosition)
                    {
                        buffer = CharBufferHelper.ExchangeChars(bufferProvider, lastWritePosition, buffer);
                    }

                    value.CopyTo(0, buffer, 0, lastWritePosition);
                    writer.Write(buffer, 0, lastWritePosition);
                }

                // loop through the rest of the string, writing each char.
                // If it has an escapeValue, write that instead, otherwise write the char itself
                for (int index = lastWritePosition; index < value.Length; index++)
                {
                    char current = value[index];

                    // Characters inside the lookup table are escaped only when flagged;
                    // characters beyond it are always inspected.
                    if (current < escapeTable.Length && !escapeTable[current])
                    {
                        continue;
                    }

                    // If character requires escaping, see if there is a valid replacement. 
                    switch (current)
                    {
                        case '\t':
                            escapedValue = StringTable.GetString(1522930240);
                            break;
                        case '\n':
                            escapedValue = StringTable.GetString(1522930265);
                            break;
                        case '\r':
                            escapedValue = StringTable.GetString(1522930251);
                            break;
                        case '\f':
                            escapedValue = StringTable.GetString(1522678982);
                            break;
                        case '\b':
                            escapedValue = StringTable.GetString(1523324937);
                            break;
                        case '\\':
                            escapedValue = StringTable.GetString(1522889098);
                            break;
                        case '\u0085':
                            escapedValue = StringTable.GetString(1523325168);
                            break;
                        case '\u2028':
                            escapedValue = StringTable.GetString(1523325159);
                            break;
                        case '\u2029':
                            escapedValue = StringTable.GetString(1523325162);
                            break;
                        default:
                            // In any mode but EscapeNonAscii, a character past the table end gets
                            // no replacement. It stays in the pending run and is written unchanged
                            // with it.
                            if (current >= escapeTable.Length && mode != ReferenceLoopMode.EscapeNonAscii)
                            {
                                escapedValue = null;
                            }
                            else if (current == '\'' && mode != ReferenceLoopMode.HexadecimalEncode)
                            {
                                escapedValue = StringTable.GetString(1523325145);
                            }
                            else if (current == '"' && mode != ReferenceLoopMode.HexadecimalEncode)
                            {
                                escapedValue = StringTable.GetString(1523553747);
                            }
                            else
                            {
                                // The character was not one which had a special replacement, so do a hexadecimal escape sequence.
                                if (buffer == null || buffer.Length < 6)
                                {
                                    buffer = CharBufferHelper.ExchangeChars(bufferProvider, 6, buffer);
                                }

                                StringHelper.WriteUnicodeEscape(current, buffer);

                                // This string only acts as a marker that line 190 compares
                                // against. The text actually written comes from the buffer.
                                escapedValue = StringTable.GetString(1522904456);
                            }

                            break;
                    }

                    if (escapedValue != null)
                    {
                        // A hexadecimal escape is already held in the first 6 chars of the buffer.
                        bool isEscapedUnicodeText = string.Equals(escapedValue, StringTable.GetString(1522904456), StringComparison.Ordinal);

                        // The unescaped run between the last write and this character is copied in
                        // after the six escape slots. For example, with lastWritePosition 2, index
                        // 5 and a hexadecimal escape, length is 3 + 6 = 9 and chars 2..4 land in
                        // buffer[6..9).
                        if (index > lastWritePosition)
                        {
                            int length = index - lastWritePosition + (isEscapedUnicodeText ? 6 : 0);
                            int start = isEscapedUnicodeText ? 6 : 0;

                            if (buffer == null || buffer.Length < length)
                            {
                                // When the buffer grows, the six escape characters are copied
                                // across before the old buffer is handed back to the provider.
                                // Otherwise the escape would be lost.
                                char[] newBuffer = CharBufferHelper.ReadChars(bufferProvider, length);
                                if (isEscapedUnicodeText)
                                {
                                    Array.Copy(buffer, newBuffer, 6);
                                }
                                CharBufferHelper.WriteChars(bufferProvider, buffer);
                                buffer = newBuffer;
                            }

                            value.CopyTo(lastWritePosition, buffer, start, length - start);
                            writer.Write(buffer, start, length - start);
                        }

                        // The next verbatim run starts just after the character that was replaced.
                        lastWritePosition = index + 1;
                        //write the replacement
                        if (!isEscapedUnicodeText)
                        {
                            writer.Write(escapedValue);
                        }
                        else
                        {
                            writer.Write(buffer, 0, 6);
                        }
                    }
                }

                // write the rest of the value, it doesn't need to be escaped.
                int remaining = value.Length - lastWritePosition;
                // The tail after the last escaped character needs no escaping and goes out in one
                // block.
                if (remaining > 0)
                {
                    if (buffer == null || buffer.Length < remaining)
                    {
                        buffer = CharBufferHelper.ExchangeChars(bufferProvider, remaining, buffer);
                    }

                    value.CopyTo(lastWritePosition, buffer, 0, remaining);
                    writer.Write(buffer, 0, remaining);
                }
            }
        }
        if (appendQuotes)
        {
            // write the closing quote character
            writer.Write(quoteChar);
        }
    }

    /// <summary>
    /// Returns <paramref name="value"/> escaped for JSON output.
    /// </summary>
    /// <returns>The escaped string.</returns>
    /// <param name="value">The string to escape.</param>
    /// <param name="quoteChar">The quote character.</param>
    /// <param name="appendQuotes">Whether to add the quote character to the start and end.</param>
    /// <param name="mode">The escape mode.</param>
    public static string EscapeString([DataTag(2)] string value, char quoteChar, bool appendQuotes, ReferenceLoopMode mode)
    {
        bool[] escapeTable = SelectEscapeTable(mode, quoteChar);

        // The initial capacity follows the input length, with 16 used for a null value.
        using (StringWriter writer = StringHelper.CreateInvariantWriter(value?.Length ?? 16))
        {
            // Each call uses its own buffer, and no provider is passed.
            char[] buffer = null;
            WriteEscaped(writer, value, quoteChar, appendQuotes, escapeTable, mode, null, ref buffer);

            return writer.ToString();
        }
    }

    /// <summary>
    /// Finds the first character of <paramref name="value"/> that needs escaping.
    /// </summary>
    /// <returns> The index at which the first char was found, otherwise -1.</returns>
    /// <param name="value">The string to inspect.</param>
    /// <param name="escapeTable">The lookup table of characters to escape.</param>
    /// <param name="mode">The escape mode.</param>
    private static int FindFirstEscapeIndex(string value, bool[] escapeTable, ReferenceLoopMode mode)
    {
        for (int index = 0; index != value.Length; index++)
        {
            char current = value[index];

            if (current < escapeTable.Length)
            {
                if (escapeTable[current])
                {
                    return index;
                }
            }
            else
            {
                // Line and paragraph separators are always escaped
                if (mode == ReferenceLoopMode.EscapeNonAscii ||
                    current == '\u0085' ||
                    current == '\u2028' ||
                    current == '\u2029')
                {
                    return index;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Tries to read a date from the integer arguments of a JSON constructor.
    /// </summary>
    public static bool ReadDate(JsonReader reader, out DateTime date, [DataTag(2)] [NotNullWhen(false)] out string error)
    {
        date = default(DateTime);
        error = null;

        long? first;
        // At least one integer is required. A constructor that ends immediately returns false.
        if (!ReadNextInteger(reader, out first, out error) || !first.HasValue)
        {
            // ReadNextInteger leaves error null when it hits the end of the constructor, so a
            // default message is supplied here.
            error = error ?? StringTable.GetString(1523325120);
            return false;
        }

        long? second;
        if (!ReadNextInteger(reader, out second, out error))
        {
            return false;
        }

        // One argument is read as milliseconds. Two or more are read as date parts.
        if (second.HasValue)
        {
            // /Date(year, month, day[, hours, minutes, seconds, milliseconds])/
            List<long> parts =
                new List<long> { first.Value, second.Value };
            long? next;
            while (true)
            {
                if (!ReadNextInteger(reader, out next, out error))
                {
                    return false;
                }

                if (!next.HasValue)
                {
                    break;
                }

                parts.Add(next.Value);
            }

            // Year, month, day, hours, minutes, seconds and milliseconds make at most seven parts.
            if (parts.Count > 7)
            {
                error = StringTable.GetString(1523325099);
                return false;
            }

            // Missing trailing parts default to zero.
            while (parts.Count < 7)
            {
                parts.Add(0);
            }

            // Months are zero-based, and a day of 0 is read as 1. For example, (2020, 0, 15) gives
            // 15 January 2020 at 00:00:00.000. Out-of-range parts make the DateTime constructor
            // throw rather than return false.
            date = new DateTime(
                (int)parts[0], (int)parts[1] + 1,
                (parts[2] == 0) ? 1 : (int)parts[2],
                (int)parts[3], (int)parts[4], (int)parts[5],
                (int)parts[6]);
        }
        else
        {
            // /Date(milliseconds)/
            date = XmlDateTimeHelper.FromUnixMilliseconds(first.Value);
        }
        return true;
    }

    // Reads the next integer; at the end of the constructor returns true with no value.
    private static bool ReadNextInteger(JsonReader reader, out long? value, [DataTag(2)] [NotNullWhen(false)] out string error)
    {
        value = default(long?);
        error = null;

        if (!reader.Read())
        {
            error = StringTable.GetString(1523325783);
            return false;
        }

        // The end of the constructor returns true with a null value. Callers use that to stop
        // reading.
        if (reader.GetTokenType() == JsonToken.EndConstructor)
        {
            return true;
        }
        if (reader.GetTokenType() != JsonToken.Integer)
        {
            error = StringTable.GetString(1523325731) + reader.GetTokenType().ToString();
            return false;
        }
        value = (long)reader.GetValue();
        return true;
    }
}

/// <summary>
/// Wraps an <see cref="XmlElement"/>.
/// </summary>
[ByteValue(1)]
[DataTag(0)]
internal sealed class XmlElementNode : XmlNodeWrapper, IXmlElementNode, NodeBase2
{
    readonly XmlElement _myE;

    public XmlElementNode(XmlElement _myE) : base(_myE)
    {
        this._myE = _myE;
    }

    public void AddAttribute(NodeBase2 attribute)
    {
        // The attribute must be an XmlNodeWrapper around an XmlAttribute, or these casts throw
        // InvalidCastException.
        XmlNodeWrapper attr = (XmlNodeWrapper)(object)attribute;
        _myE.SetAttributeNode((XmlAttribute)attr.GetWrappedNode());
    }

    public string LookupPrefix(string namespaceUri)
    {
        return _myE.GetPrefixOfNamespace(namespaceUri);
    }

    public bool IsEmpty()
    {
        // XmlElement.IsEmpty is true only for the short-tag form with no closing tag.
        bool res = _myE.IsEmpty;
        return res;
    }
}

/// <summary>
/// Base packet compared by its payload and kind.
/// </summary>
internal abstract class ReferenceBase : IPacket
{
    private ExecutionScope2 _xml;

    private IPacket _dataBlock;

    private short _blockType;

    public abstract string GetPayload();

    public abstract void SetPayload(string value);

    internal ReferenceBase(ExecutionScope2 xml, IPacket dataBlock, short blockType)
    {
        _xml = xml;
        _dataBlock = dataBlock;
        _blockType = blockType;
    }

    public short GetKind()
    {
        return _blockType;
    }

    internal ExecutionScope2 GetOwner()
    {
        return _xml;
    }

    IStreamReader IPacket.GetHeader()
    {
        return _xml;
    }

    public IPacket Clone()
    {
        return _dataBlock;
    }

    public override int GetHashCode()
    {
        string payload = GetPayload();
        // Multiplication binds tighter than XOR, so this computes (payload hash * 397) ^ kind
        // hash. A null payload contributes 0. Equal instances share payload and kind, so their
        // hashes match.
        return (payload != null ? payload.GetHashCode() : 0) * 397 ^ _blockType.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        ReferenceBase other = obj as ReferenceBase;
        // The cast to object forces a reference null check. Using the overloaded == here would
        // call Equals again.
        if ((object)other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return other.GetKind() == GetKind() && IsContentEqual(other);
    }

    protected bool IsContentEqual(ReferenceBase other)
    {
        // The static object.Equals handles null payloads, so two null payloads compare equal.
        return Equals(GetPayload(), other.GetPayload()) && _blockType == other._blockType;
    }

    public static bool operator ==(ReferenceBase left, ReferenceBase right)
    {
        // This resolves to object.Equals(object, object). Two nulls are equal, one null is
        // unequal, and otherwise the virtual override decides.
        return Equals(left, right);
    }

    public static bool operator !=(ReferenceBase left, ReferenceBase right)
    {
        return !Equals(left, right);
    }
}

/// <summary>
/// Loads 32-bit bitmap pixel data as ARGB colors.
/// </summary>
internal sealed class BmpPixelLoader : BmpRasterImage
{
    public BmpPixelLoader(BmpImageHeader header, StreamContainer streamContainer, LoadOptions loadOptions)
        : base(header, streamContainer, null, loadOptions)
    {
    }

    /// <param name="destColors"></param>
    /// <param name="data"></param>
    /// <param name="rect"></param>
    /// <param name="lineSize"></param>
    public override void ConvertToArgb32(int[] destColors, byte[] data, Rectangle rect, int lineSize)
    {
        // data must hold four bytes per pixel and destColors one entry per pixel of rect, read
        // contiguously with no per-line padding.
        int dataLen = rect.Width * rect.Height;
        int k;
        int l;
        k = 0;
        l = 0;
        // Only an uncompressed file with a plain 40-byte BitmapInfoHeader treats the fourth byte
        // as unused. Its pixels are made fully opaque. OnRawDataRead tests the same condition, and
        // the two must stay in step.
        if (GetBmpHeader().GetCompression() == BitmapCompression.Rgb &&
            GetBmpHeader().GetInfoHeader().GetType() == typeof(BitmapInfoHeader) &&
            GetBmpHeader().GetInfoHeader().HeaderSize == 40)
        {
            // Format Bgra32
            for (int j = 0; j < dataLen; j++)
            {
                byte byte_1 = data[k++];
                byte byte_2 = data[k++];
                byte byte_3 = data[k++];
                k++; // Alpha
                // Bytes are read as blue, green, red. For example, 0x10, 0x20, 0x30 gives
                // 0xFF302010.
                int color = unchecked((int)0xFF000000) | byte_3 << 16 | byte_2 << 8 | byte_1;
                destColors[l++] = color;
            }
        }
        else
        {
            // Format Argb32
            for (int j = 0; j < dataLen; j++)
            {
                byte byte_4 = data[k++];
                byte byte_5 = data[k++];
                byte byte_6 = data[k++];
                byte byte_7 = data[k++];
                // All four bytes are kept, with the fourth as alpha. For example, 0x10, 0x20,
                // 0x30, 0x80 gives 0x80302010. An alpha of 0x80 or above yields a negative int.
                int color = byte_7 << 24 | byte_6 << 16 | byte_5 << 8 | byte_4;
                destColors[l++] = color;
            }
        }
    }

    /// <param name="data"></param>
    public override void OnRawDataRead(byte[] data)
    {
        if (GetBmpHeader().GetCompression() == BitmapCompression.Rgb &&
            GetBmpHeader().GetInfoHeader().GetType() == typeof(BitmapInfoHeader) &&
            GetBmpHeader().GetInfoHeader().HeaderSize == 40)
        {
            // Starting at 3 hits the fourth byte of every four-byte pixel.
            for (int i = 3; i < data.Length; i += 4)
            {
                data[i] = 0xFF; // Alpha
            }
        }
    }
}

/// <summary>
/// Provides coordinates of the dividend and the divisor for the formula by which horizontal extents 
/// in logical units are converted to physical units. 
///</summary>
internal sealed class ScaleWindowExtRecordHandler : WmfRecordHandler
{
    ///<summary>
    /// Initializes a new instance of the <see cref="ScaleWindowExtRecordHandler"/> class.
    ///</summary>
    public ScaleWindowExtRecordHandler()
    {
    }

    /// <summary> Reads the <see cref="T:SelneNo.FileFormats.Wmf.Objects.WmfScaleWindowExt"/> object.</summary>
    /// <param name="wmfObject">The object to fill.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="record">The record.</param>
    /// <exception cref="T:System.ArgumentException"></exception>
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        WmfScaleWindowExt wmfScaleWindowExt = wmfObject as WmfScaleWindowExt;
        // The type is checked before the cast result is used, so a wrong object type raises
        // ArgumentException rather than NullReferenceException.
        if (!(wmfObject is WmfScaleWindowExt))
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }
        // The fields are read in the order YDenom, YNum, XDenom, XNum. Line 617 writes them in the
        // same order, and the two must stay matched.
        wmfScaleWindowExt.YDenom = reader.ReadInt16();
        wmfScaleWindowExt.YNum = reader.ReadInt16();
        wmfScaleWindowExt.XDenom = reader.ReadInt16();
        wmfScaleWindowExt.XNum = reader.ReadInt16();
    }

    /// <summary> Writes the <see cref="T:SelneNo.FileFormats.Wmf.Objects.WmfScaleWindowExt"/> object.</summary>
    /// <param name="wmfObject">The object to write.</param>
    /// <param name="writer">The writer.</param>
    /// <exception cref="T:System.ArgumentException"></exception>
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        WmfScaleWindowExt wmfScaleWindowExt = wmfObject as WmfScaleWindowExt;
        if (wmfScaleWindowExt == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        //writing values
        writer.WriteInt16(new short[4] {wmfScaleWindowExt.YDenom, wmfScaleWindowExt.YNum, wmfScaleWindowExt.XDenom, wmfScaleWindowExt.XNum});
    }
}

internal sealed class Marker3
{
    public Marker3()
    {
    }
}
