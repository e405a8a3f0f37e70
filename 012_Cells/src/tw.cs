/*
 * Builds manifest-style text from quoted attributes and pooled fragments, and holds a byte
 * encoding in which each output byte depends on earlier plain and cipher bytes, with hex text on
 * top. Compression is delegated to LzCompressor. The other classes stand alone: a growable int
 * list with stack and range operations, a fixed-layout record body built from a ClassDefinition, a
 * key-holding algorithm whose equality combines the key with the base comparison, and a WinForms
 * panel drawn through a back buffer. No state is shared between classes.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

internal sealed class ManifestWriter2
{
    /// <summary>
    /// Writes the channel's first attribute, a separator, a code attribute chosen by CodeMode, and
    /// a trailing separator. The GUID modes create new values on every call, so the output text
    /// differs from call to call.
    /// </summary>
    internal static void AppendProductCode(ChannelDef channel, StringBuilder builder)
    {
        AppendAttribute(builder, StringPool.Lookup(-188243769), channel.bgln());
        builder.Append(StringPool.Lookup(-187751704));

        CodeMode mode = channel.bglo();
        // SingleGuid gives one GUID and DoubleGuid gives two joined by a pooled separator, each
        // closed with '}' and the whole string upper-cased. Any other mode uses the shared
        // ChannelDef.bglk unchanged.
        if (mode == CodeMode.SingleGuid)
        {
            StringBuilder code = new StringBuilder(StringPool.Lookup(-188243755));
            code.Append(Guid.NewGuid().ToString());
            code.Append('}');
            AppendAttribute(builder, StringPool.Lookup(-188243801), code.ToString().ToUpper());
        }
        else if (mode == CodeMode.DoubleGuid)
        {
            StringBuilder code = new StringBuilder(StringPool.Lookup(-188243755));
            code.Append(Guid.NewGuid().ToString());
            code.Append(StringPool.Lookup(-188243748));
            code.Append(Guid.NewGuid().ToString());
            code.Append('}');
            AppendAttribute(builder, StringPool.Lookup(-188243801), code.ToString().ToUpper());
        }
        else
        {
            AppendAttribute(builder, StringPool.Lookup(-188243801), ChannelDef.bglk);
        }

        builder.Append(StringPool.Lookup(-187751704));
    }

    /// <summary>
    /// If the channel's existing text already holds the pooled marker, it is returned untouched so
    /// a second header is never stacked on it. Otherwise this writes the product code, then six
    /// fixed fragments each followed by the separator, then the existing text if there is any. A
    /// null existing text ends the output after the fragments.
    /// </summary>
    internal static string BuildManifest(ChannelDef channel)
    {
        string existing = channel.bglg;
        if (existing != null && existing.IndexOf(StringPool.Lookup(-188240649)) != -1)
        {
            return existing;
        }

        StringBuilder builder = new StringBuilder();
        AppendProductCode(channel, builder);
        builder.Append(StringPool.Lookup(-188243787));
        builder.Append(StringPool.Lookup(-187751704));
        builder.Append(StringPool.Lookup(-188243810));
        builder.Append(StringPool.Lookup(-187751704));
        builder.Append(StringPool.Lookup(-188243131));
        builder.Append(StringPool.Lookup(-187751704));
        builder.Append(StringPool.Lookup(-188243155));
        builder.Append(StringPool.Lookup(-187751704));
        builder.Append(StringPool.Lookup(-188243185));
        builder.Append(StringPool.Lookup(-187751704));
        builder.Append(StringPool.Lookup(-188242960));
        builder.Append(StringPool.Lookup(-187751704));
        if (existing != null)
        {
            builder.Append(existing);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Writes the prefix, the name, a pooled joiner and the value in double quotes. The value is
    /// appended as given, with no escaping.
    /// </summary>
    internal static void AppendAttribute(StringBuilder builder, string name, string value)
    {
        builder.Append(StringPool.Lookup(-188242983));
        builder.Append(name);
        builder.Append(StringPool.Lookup(-188021938));
        builder.Append('"');
        builder.Append(value);
        builder.Append('"');
    }

    /// <summary>
    /// Returns the decompressed form of size bytes from source, using a new LzCompressor on each
    /// call.
    /// </summary>
    internal static Stream CreateReadStream(Stream source, int size)
    {
        LzCompressor compressor = new LzCompressor();
        compressor.Decompress(source, size);
        return compressor.DecompressedStream;
    }

    /// <summary>
    /// Mirror of CreateReadStream: returns the compressed form of size bytes from source.
    /// </summary>
    internal static Stream CreateWriteStream(Stream source, int size)
    {
        LzCompressor compressor = new LzCompressor();
        compressor.Compress(source, size);
        return compressor.CompressedStream;
    }

    /// <summary>
    /// Encodes first, then formats each output byte. The capacity allows two characters per byte,
    /// which is the pairing FromHexString reads back. The password only contributes a one-byte sum.
    /// </summary>
    internal static string ToHexString(byte[] data, string password)
    {
        byte[] encoded = Encode(data, password);
        StringBuilder builder = new StringBuilder(encoded.Length * 2);
        for (int i = 0; i < encoded.Length; i++)
        {
            builder.Append(StringConverter.FormatIntSpecC((int)encoded[i]));
        }
        return builder.ToString();
    }

    /// <summary>
    /// Reads two hex digits per byte, high nibble first. No password is needed because Decode gets
    /// the password sum back from the header.
    /// </summary>
    internal static byte[] FromHexString(string text)
    {
        byte[] bytes = new byte[text.Length / 2];
        for (int i = 0; i < text.Length; i += 2)
        {
            bytes[i / 2] = (byte)(NumericText.HexDigitValue(text[i]) << 4 | NumericText.HexDigitValue(text[i + 1]));
        }
        return Decode(bytes);
    }

    /// <summary>
    /// Output is seed, second, third, then 2 or 3 padding bytes, 4 length bytes and the body, all
    /// passed through one running chain.
    /// </summary>
    private static byte[] Encode(byte[] data, string password)
    {
        RandomSource2 random = new RandomSource2();
        // OR with 4 forces bit 2 on, so seed & 6 is 4 or 6 and the padding is 2 or 3 bytes. For
        // example, seed 0x4D gives 0x4D & 6 = 4, so the padding is 2.
        byte seed = (byte)(random.abvn() | 4);
        byte second = (byte)(seed ^ 2);

        byte sum = 0;
        // The sum wraps modulo 256 because it is a byte: "ab" gives 97 + 98 = 195.
        foreach (char c in password.ToCharArray())
        {
            sum += (byte)c;
        }

        // third holds seed XOR sum, so Decode recovers the sum as seed XOR third.
        byte third = (byte)(seed ^ sum);
        // Chain state: each step XORs the plain byte with olderCipher + prevPlain, then shifts the
        // cipher history along and keeps the plain byte.
        byte prevPlain = sum;
        byte prevCipher = third;
        byte olderCipher = second;
        int paddingLength = (seed & 6) / 2;

        byte[] padding = new byte[paddingLength];
        for (int i = 0; i < paddingLength; i++)
        {
            byte plain = (byte)random.abvn();
            // Addition binds tighter than XOR, so this computes plain ^ (olderCipher + prevPlain),
            // truncated to a byte.
            byte cipher = (byte)(plain ^ olderCipher + prevPlain);
            padding[i] = cipher;
            olderCipher = prevCipher;
            prevCipher = cipher;
            prevPlain = plain;
        }

        // BitConverter gives 4 bytes in machine byte order, and Decode rebuilds the length low
        // byte first.
        byte[] lengthBytes = BitConverter.GetBytes(data.Length);
        for (int i = 0; i < lengthBytes.Length; i++)
        {
            byte plain = lengthBytes[i];
            byte cipher = (byte)(plain ^ olderCipher + prevPlain);
            lengthBytes[i] = cipher;
            olderCipher = prevCipher;
            prevCipher = cipher;
            prevPlain = plain;
        }

        byte[] body = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            byte plain = data[i];
            byte cipher = (byte)(plain ^ olderCipher + prevPlain);
            body[i] = cipher;
            olderCipher = prevCipher;
            prevCipher = cipher;
            prevPlain = plain;
        }

        // 3 header bytes + padding + 4 length bytes + body. For example, 10 data bytes with
        // padding 3 give 20 bytes.
        byte[] result = new byte[3 + paddingLength + 4 + data.Length];
        result[0] = seed;
        result[1] = second;
        result[2] = third;
        int offset = 3;
        Array.Copy(padding, 0, result, offset, paddingLength);
        offset += paddingLength;
        Array.Copy(lengthBytes, 0, result, offset, lengthBytes.Length);
        offset += lengthBytes.Length;
        Array.Copy(body, 0, result, offset, body.Length);
        return result;
    }

    /// <summary>
    /// Replays Encode's chain from the header: second and third start the cipher history, and seed
    /// ^ third restores the password sum.
    /// </summary>
    private static byte[] Decode(byte[] data)
    {
        byte seed = data[0];
        byte olderCipher = data[1];
        byte prevCipher = data[2];
        byte prevPlain = (byte)(seed ^ data[2]);
        int paddingLength = (seed & 6) / 2;
        int offset = 3;

        // Padding bytes are decoded only to advance the chain state, and their values are
        // discarded.
        for (int i = 0; i < paddingLength; i++)
        {
            byte cipher = data[i + offset];
            byte plain = (byte)(cipher ^ olderCipher + prevPlain);
            olderCipher = prevCipher;
            prevCipher = cipher;
            prevPlain = plain;
        }

        int length = 0;
        offset += paddingLength;
        for (int i = 0; i < 4; i++)
        {
            byte cipher = data[i + offset];
            byte plain = (byte)(cipher ^ olderCipher + prevPlain);
            // Builds the length low byte first; for example, plain bytes 05 01 00 00 give 261.
            length += plain << (8 * i);
            olderCipher = prevCipher;
            prevCipher = cipher;
            prevPlain = plain;
        }

        byte[] result = new byte[length];
        offset += 4;
        for (int i = 0; i < length; i++)
        {
            byte cipher = data[i + offset];
            byte plain = (byte)(cipher ^ olderCipher + prevPlain);
            result[i] = plain;
            olderCipher = prevCipher;
            prevCipher = cipher;
            prevPlain = plain;
        }
        return result;
    }
}

/// <summary>
/// Growable int array with a separate count. The backing array can be longer than count, and
/// several members hand it out or adopt one without copying.
/// </summary>
internal sealed class IntList
{
    private int[] items;
    private int count;

    /// <summary>
    /// A capacity of zero or less falls back to 2 slots.
    /// </summary>
    public IntList(int capacity)
    {
        items = new int[capacity > 0 ? capacity : 2];
        count = 0;
    }

    public IntList()
    {
        items = new int[8];
        count = 0;
    }

    /// <summary>
    /// Adopts values as the backing array; length becomes count without being checked against
    /// values.Length.
    /// </summary>
    public IntList(int[] values, int length)
    {
        count = length;
        items = values;
    }

    public IntList(int[] values)
    {
        count = values.Length;
        items = values;
    }

    public int GetCount()
    {
        return count;
    }

    /// <summary>
    /// Doubles the array when full. A zero-length backing array, possible through the array
    /// constructors, grows to 4.
    /// </summary>
    public void Add(int value)
    {
        if (count >= items.Length)
        {
            int[] grown = new int[count == 0 ? 4 : items.Length << 1];
            Array.Copy(items, 0, grown, 0, items.Length);
            items = grown;
        }
        items[count++] = value;
    }

    /// <summary>
    /// Grows to count + max(1.5 × incoming, count). For example, count 10 with capacity 12 and 4
    /// new values gives 10 + max(6, 10) = 20.
    /// </summary>
    public void AddRange(int[] values)
    {
        if (count + values.Length > items.Length)
        {
            int[] grown = new int[count + Math.Max(values.Length + (values.Length >> 1), count)];
            Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }
        Array.Copy(values, 0, items, count, values.Length);
        count += values.Length;
    }

    public void AddRange(int[] values, int start, int length)
    {
        if (count + length > items.Length)
        {
            int[] grown = new int[count + Math.Max(length + (length >> 1), count)];
            Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }
        Array.Copy(values, start, items, count, length);
        count += length;
    }

    public void AddRange(IntList other)
    {
        AddRange(other.items, 0, other.GetCount());
    }

    public int GetCapacity()
    {
        return items.Length;
    }

    /// <summary>
    /// Reads the backing array directly, so an index between count and capacity returns a leftover
    /// value instead of throwing.
    /// </summary>
    public int this[int index]
    {
        get { return items[index]; }
    }

    /// <summary>
    /// Throws FormulaException when empty. After a removal, the array shrinks to count + count/4
    /// once fewer than a quarter of its slots are used. For example, capacity 64 and count 15: 60
    /// &lt; 64, so the new capacity is 18.
    /// </summary>
    internal int Pop()
    {
        if (count == 0)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187699956));
        }
        int value = items[count - 1];
        count = count - 1;
        if (count > 0 && count << 2 < items.Length)
        {
            int[] shrunk = new int[count + (count >> 2)];
            Array.Copy(items, 0, shrunk, 0, count);
            items = shrunk;
        }
        return value;
    }

    internal void Push(int value)
    {
        EnsureCapacity(1);
        items[count++] = value;
    }

    /// <summary>
    /// Reset swaps in a fresh 8-slot array, while Clear keeps the old array and only sets count to
    /// zero.
    /// </summary>
    internal void Reset()
    {
        count = 0;
        items = new int[8];
    }

    internal void ResetWithCapacity(int capacity)
    {
        count = 0;
        items = new int[capacity];
    }

    internal void Clear()
    {
        count = 0;
    }

    /// <summary>
    /// Grows to twice the required size. For example, count 8, capacity 8 and extra 1 give 18
    /// slots.
    /// </summary>
    internal void EnsureCapacity(int extra)
    {
        int required = count + extra;
        if (required > items.Length)
        {
            int[] grown = new int[required << 1];
            Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }
    }

    /// <summary>
    /// Shifts the tail left over the removed span; index and length are assumed to lie within
    /// count.
    /// </summary>
    internal void RemoveRange(int index, int length)
    {
        int end = index + length;
        if (end < count)
        {
            Array.Copy(items, end, items, index, count - end);
        }
        count -= length;
    }

    internal void RemoveAt(int index)
    {
        RemoveRange(index, 1);
    }

    /// <summary>
    /// EnsureCapacity runs first so the shift toward index + 1 has room. An index equal to count
    /// appends.
    /// </summary>
    internal void Insert(int index, int value)
    {
        EnsureCapacity(1);
        if (index < count)
        {
            Array.Copy(items, index, items, index + 1, count - index);
        }
        items[index] = value;
        count++;
    }

    internal void InsertRange(int index, int[] values, int start, int length)
    {
        EnsureCapacity(length);
        if (index < count)
        {
            Array.Copy(items, index, items, index + length, count - index);
        }
        Array.Copy(values, start, items, index, length);
        count += length;
    }

    /// <summary>
    /// Without alwaysCopy, a full list returns its own backing array, so later writes through the
    /// list show up in the caller's array.
    /// </summary>
    internal int[] ToArray(bool alwaysCopy)
    {
        if (!alwaysCopy && items.Length == count)
        {
            return items;
        }
        int[] result = new int[count];
        Array.Copy(items, result, count);
        return result;
    }

    internal int[] GetItems()
    {
        return items;
    }

    internal void SetItems(int[] values, int length)
    {
        count = length;
        items = values;
    }

    /// <summary>
    /// A minFree below -1 is a percentage of capacity (-11 means 10%), and -1 means half; a
    /// negative extra also means half. minFree is raised to at least extra. Returns false when the
    /// free slots are fewer than minFree; otherwise resizes to exactly count + extra, which can
    /// shrink the array. For example, capacity 100, count 80, minFree -11 and extra 5 give 85
    /// slots.
    /// </summary>
    internal bool TryGrow(int minFree, int extra)
    {
        if (minFree < -1)
        {
            minFree = (int)(items.Length * (-minFree - 1) / 100f);
        }
        else if (minFree < 0)
        {
            minFree = items.Length / 2;
        }
        if (extra < 0)
        {
            extra = items.Length / 2;
        }
        if (extra > minFree)
        {
            minFree = extra;
        }
        if (items.Length - count < minFree)
        {
            return false;
        }
        int[] grown = new int[count + extra];
        Array.Copy(items, 0, grown, 0, count);
        items = grown;
        return true;
    }

    internal void Sort()
    {
        Array.Sort<int>(items, 0, count);
    }

    internal bool Contains(int value)
    {
        for (int i = 0; i < GetCount(); i++)
        {
            if (items[i] == value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true once any element of other is found here, and false when other is empty.
    /// </summary>
    internal bool ContainsAll(IntList other)
    {
        for (int i = 0; i < other.GetCount(); i++)
        {
            if (Contains(other[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps the source's capacity but copies only the first count values.
    /// </summary>
    internal IntList Clone()
    {
        IntList copy = new IntList();
        copy.count = count;
        copy.items = new int[items.Length];
        Array.Copy(items, 0, copy.items, 0, count);
        return copy;
    }
}

/// <summary>
/// The body is a 4-byte flags word, a 2-byte value, a 4-byte value and two single bytes, followed
/// by the string at offset 12. The size covers two bytes per character plus 4 bytes beyond the 12
/// fixed ones.
/// </summary>
internal sealed class PackedHeader : RecordBase3
{
    internal PackedHeader(ClassDefinition definition)
    {
        typeCode = 538;
        int size = 16 + definition.aqrc.Length * 2;
        bodyBytes = new byte[size];
        int offset = 0;
        // The mask -4093 clears bits 2 through 11 of aqre, and the value from ClassDefinition.aqrh
        // is shifted into those bits.
        Array.Copy(BitConverter.GetBytes(definition.aqre & -4093 | ClassDefinition.aqrh(definition.aqrb) << 2), 0, bodyBytes, offset, 4);
        offset += 4;
        // Only the first two bytes of the int are copied, which is the low half on little-endian
        // machines.
        Array.Copy(BitConverter.GetBytes((int)definition.aqrr()), 0, bodyBytes, offset, 2);
        offset += 2;
        Array.Copy(BitConverter.GetBytes(definition.aqrf), 0, bodyBytes, offset, 4);
        offset += 4;
        bodyBytes[offset] = (byte)definition.aqqy;
        offset++;
        bodyBytes[offset] = (byte)definition.aqqz;
        offset++;
        BinaryCodec.WriteString(bodyBytes, offset, definition.aqrc);
    }
}

/// <summary>
/// Every constructor derives the stored key point through the same call. Equality and hashing
/// combine that key with the base class's own state.
/// </summary>
internal sealed class KeyedAlgorithm : KeyedAlgorithmBase
{
    private readonly IPoint key;

    /// <summary>
    /// Uses a pooled default algorithm name instead of one from the caller.
    /// </summary>
    [Obsolete("Use version with explicit 'algorithm' parameter")]
    public KeyedAlgorithm(IPoint point, ObjectIdentifier parameters) : base(StringPool.Lookup(-188288968), false, parameters)
    {
        key = CurveParameters2.cagx(auec().cagx(), point);
    }

    public KeyedAlgorithm(string algorithm, IPoint point, CurveParameters2 parameters) : base(algorithm, false, parameters)
    {
        key = CurveParameters2.cagx(auec().cagx(), point);
    }

    public KeyedAlgorithm(string algorithm, IPoint point, ObjectIdentifier parameters) : base(algorithm, false, parameters)
    {
        key = CurveParameters2.cagx(auec().cagx(), point);
    }

    public IPoint GetKey()
    {
        return key;
    }

    /// <summary>
    /// Returns true for the same reference and false for any other type; otherwise both the key and
    /// the base state must match.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }
        KeyedAlgorithm other = obj as KeyedAlgorithm;
        if (other == null)
        {
            return false;
        }
        return KeyEquals(other);
    }

    protected bool KeyEquals(KeyedAlgorithm other)
    {
        if (!key.nvx(other.key))
        {
            return false;
        }
        return aueb(other);
    }

    public override int GetHashCode()
    {
        return key.GetHashCode() ^ base.GetHashCode();
    }
}

/// <summary>
/// Paints through an off-screen buffer to reduce flicker, and ResizeRedraw makes every resize
/// repaint the whole client area.
/// </summary>
internal sealed class DoubleBufferedPanel : Panel
{
    public DoubleBufferedPanel()
    {
        DoubleBuffered = true;
        ResizeRedraw = true;
    }
}
