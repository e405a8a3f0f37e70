/*
 * Serializes values to a wrapped Stream and reads them back: fixed-width integers, dates and
 * GUIDs, strings in several layouts, arrays, keyed collections, and blobs and records produced by
 * other types. Multi-byte integers go out little-endian through a shared byte scratch buffer, so
 * each call overwrites what the previous one left there. Collections are written as a count
 * followed by their elements, and each collection reader reads its fields in the same order its
 * writer emits them. Before allocating, readers pass each decoded count to EnsureAvailable.
 * ReadFully loops until a requested byte run is complete. Dispose closes the wrapped stream.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class BinaryStreamCodec : IDisposable
{
    /// <summary>
    /// Static, so every instance shares it. WriteFramedString copies these bytes right after the
    /// 4-byte length header.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static byte[] FramePrefix;
    /// <summary>
    /// Static and shared. WriteFramedString appends these bytes after the characters, and
    /// ReadFramedString reads this many bytes and discards them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static byte[] FrameSuffix;
    /// <summary>
    /// ReadFramedString reads this many bytes plus one, then takes the byte at this index as the
    /// character count.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int FramePrefixLength;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly char[] charBuffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream baseStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte[] byteBuffer;

    public BinaryStreamCodec(Stream stream)
    {
        baseStream = stream;
        charBuffer = new char[2000];
        byteBuffer = new byte[5000];
    }

    public Stream GetBaseStream()
    {
        return baseStream;
    }

    /// <summary>
    /// Rejects a negative count outright. On a seekable stream it also throws when count times the
    /// smallest encoded element size exceeds the remaining bytes: 100 Int32 values need at least
    /// 400 bytes, so with 300 left it throws. The product is computed as long, so a count of 2^30
    /// with size 16 cannot overflow. The check is only a lower bound, and non-seekable streams skip
    /// it.
    /// </summary>
    private void EnsureAvailable(int count, int minElementSize)
    {
        if (count < 0)
        {
            throw new InvalidDataException("Negative element count in stream.");
        }
        if (baseStream.CanSeek && (long)count * minElementSize > baseStream.Length - baseStream.Position)
        {
            throw new EndOfStreamException();
        }
    }

    /// <summary>
    /// Stream.Read may return fewer bytes than asked, so this loop keeps reading until count bytes
    /// are in the buffer. A return of 0 means the stream ended, and it throws rather than leave the
    /// buffer partly filled.
    /// </summary>
    private void ReadFully(byte[] buffer, int count)
    {
        int offset = 0;
        while (offset < count)
        {
            int read = baseStream.Read(buffer, offset, count - offset);
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            offset += read;
        }
    }

    public void Dispose()
    {
        baseStream.Dispose();
    }

    /// <summary>
    /// Writes a 4-byte big-endian total, then the prefix, a one-byte length, each char as one byte,
    /// and the suffix. The total excludes the 4 header bytes. For "abc" with a 2-byte prefix and a
    /// 1-byte suffix, the total is 2+1+3+1=7, the header is 00 00 00 07, and 11 bytes are written.
    /// The length byte and each char keep only their low 8 bits.
    /// </summary>
    public void WriteFramedString(string value)
    {
        int num = 0;
        int num2 = FramePrefix.Length + 1 + value.Length + FrameSuffix.Length;
        byteBuffer[num] = (byte)(num2 >> 24);
        byteBuffer[num + 1] = (byte)(num2 >> 16);
        byteBuffer[num + 2] = (byte)(num2 >> 8);
        byteBuffer[num + 3] = (byte)num2;
        num += 4;
        for (int i = 0; i < FramePrefix.Length; i++)
        {
            byteBuffer[num] = FramePrefix[i];
            num++;
        }
        byteBuffer[num] = (byte)value.Length;
        num++;
        for (int j = 0; j < value.Length; j++)
        {
            byteBuffer[num] = (byte)value[j];
            num++;
        }
        for (int k = 0; k < FrameSuffix.Length; k++)
        {
            byteBuffer[num] = FrameSuffix[k];
            num++;
        }
        baseStream.Write(byteBuffer, 0, num);
    }

    public string ReadFramedString()
    {
        // One read covers the prefix and the length byte that follows it.
        baseStream.Read(byteBuffer, 0, FramePrefixLength + 1);
        int num = (int)byteBuffer[FramePrefixLength];
        char[] array = new char[num];
        baseStream.Read(byteBuffer, 0, num);
        for (int i = 0; i < array.Length; i++)
        {
            // Each byte is widened to a char, the reverse of the narrowing in WriteFramedString.
            array[i] = (char)byteBuffer[i];
        }
        baseStream.Read(byteBuffer, 0, FrameSuffix.Length);
        return new string(array);
    }

    /// <summary>
    /// Writes a 2-byte little-endian length followed by each UTF-16 code unit, low byte first, so
    /// "Hi" becomes 02 00 48 00 69 00. Only the low 16 bits of the length are stored.
    /// </summary>
    public void WriteUtf16String(string value)
    {
        byteBuffer[0] = (byte)value.Length;
        byteBuffer[1] = (byte)(value.Length >> 8);
        int num = 0;
        while (num < value.Length)
        {
            int num2 = num * 2 + 2;
            char c = value[num];
            byteBuffer[num2] = (byte)c;
            byteBuffer[num2 + 1] = (byte)(c >> 8);
            num++;
        }
        baseStream.Write(byteBuffer, 0, value.Length * 2 + 2);
    }

    public string ReadUtf16String()
    {
        baseStream.Read(byteBuffer, 0, 2);
        int num = (int)byteBuffer[0];
        int num2 = (int)byteBuffer[1];
        int num3 = num | num2 << 8;
        // The shared buffers are used when the string fits. 3000 chars need 6000 bytes, more than
        // the 5000-byte buffer, so a new array is allocated.
        byte[] bytes = num3 * 2 <= byteBuffer.Length ? byteBuffer : new byte[num3 * 2];
        char[] chars = num3 <= charBuffer.Length ? charBuffer : new char[num3];
        ReadFully(bytes, num3 * 2);
        int i = 0;
        while (i < num3)
        {
            int num4 = i * 2;
            int num5 = (int)bytes[num4];
            int num6 = (int)bytes[num4 + 1];
            chars[i] = (char)(num5 | num6 << 8);
            i++;
        }
        // The string constructor copies the chars, so later reads that reuse charBuffer cannot
        // change the returned string.
        return new string(chars, 0, num3);
    }

    /// <summary>
    /// Emits 7 bits at a time, lowest first, setting the top bit when more bytes follow, so 300
    /// becomes AC 02. The unsigned shift lets negative values terminate: -1 takes five bytes.
    /// </summary>
    public void Write7BitEncodedInt(int value)
    {
        int num = value;
        while (true)
        {
            int num2 = num & 127;
            int num3 = (int)((uint)num >> 7);
            if (num3 > 0)
            {
                baseStream.WriteByte((byte)(num2 | 128));
            }
            else
            {
                baseStream.WriteByte((byte)num2);
                break;
            }
            num = num3;
        }
    }

    /// <summary>
    /// Rebuilds the value by OR-ing each 7-bit group in at shifts 0, 7, 14, 21 and 28, so AC 02
    /// gives 44 | 2&lt;&lt;7 = 300. A fifth byte that still has its continuation bit pushes the
    /// shift to 35 and throws.
    /// </summary>
    public int Read7BitEncodedInt()
    {
        int result = 0;
        int shift = 0;
        while (true)
        {
            int num3 = baseStream.ReadByte();
            if (num3 < 0)
            {
                throw new EndOfStreamException();
            }
            int num5 = num3 & 127;
            result |= num5 << shift;
            if ((num3 & 128) == 0)
            {
                break;
            }
            shift += 7;
            if (shift > 28)
            {
                throw new FormatException("Invalid 7-bit encoded integer.");
            }
        }
        return result;
    }

    public void WriteByte(byte value)
    {
        baseStream.WriteByte(value);
    }

    public byte ReadByte()
    {
        // At end of stream Stream.ReadByte returns -1, which this cast turns into 255.
        return (byte)baseStream.ReadByte();
    }

    public void WriteBoolean(bool value)
    {
        byte b = value ? (byte)1 : (byte)0;
        baseStream.WriteByte(b);
    }

    public bool ReadBoolean()
    {
        // Any nonzero byte reads as true, and end of stream (-1) reads as false.
        return baseStream.ReadByte() > 0;
    }

    /// <summary>
    /// Guid.ToByteArray yields 16 bytes, which the Guid(byte[]) constructor in ReadGuid turns back
    /// into the same value.
    /// </summary>
    public void WriteGuid(Guid value)
    {
        byte[] array = value.ToByteArray();
        baseStream.Write(array, 0, array.Length);
    }

    public Guid ReadGuid()
    {
        byte[] array = new byte[16];
        baseStream.Read(array, 0, 16);
        return new Guid(array);
    }

    public void WriteDateTime(DateTime value)
    {
        // ToBinary packs both the tick count and the DateTimeKind into one long, so the Kind
        // survives the round trip through FromBinary.
        long num = value.ToBinary();
        byteBuffer[0] = (byte)num;
        byteBuffer[1] = (byte)(num >> 8);
        byteBuffer[2] = (byte)(num >> 16);
        byteBuffer[3] = (byte)(num >> 24);
        byteBuffer[4] = (byte)(num >> 32);
        byteBuffer[5] = (byte)(num >> 40);
        byteBuffer[6] = (byte)(num >> 48);
        byteBuffer[7] = (byte)(num >> 56);
        baseStream.Write(byteBuffer, 0, 8);
    }

    public DateTime ReadDateTime()
    {
        baseStream.Read(byteBuffer, 0, 8);
        // Each byte is widened to ulong before shifting, because C# masks shift counts on int to 5
        // bits, which would turn a shift by 32 into a shift by 0.
        return DateTime.FromBinary((long)((ulong)byteBuffer[0] | (ulong)byteBuffer[1] << 8 | (ulong)byteBuffer[2] << 16 | (ulong)byteBuffer[3] << 24 | (ulong)byteBuffer[4] << 32 | (ulong)byteBuffer[5] << 40 | (ulong)byteBuffer[6] << 48 | (ulong)byteBuffer[7] << 56));
    }

    public void WriteInt32(int value)
    {
        // Little-endian: 0x01020304 is written as 04 03 02 01.
        byteBuffer[0] = (byte)value;
        byteBuffer[1] = (byte)(value >> 8);
        byteBuffer[2] = (byte)(value >> 16);
        byteBuffer[3] = (byte)(value >> 24);
        baseStream.Write(byteBuffer, 0, 4);
    }

    public int ReadInt32()
    {
        ReadFully(byteBuffer, 4);
        // Shifting byte 3 into the top bit restores negative values without extra sign handling.
        return byteBuffer[0] | byteBuffer[1] << 8 | byteBuffer[2] << 16 | byteBuffer[3] << 24;
    }

    public void WriteUInt32(uint value)
    {
        // The cast keeps the bit pattern, so the bytes match WriteInt32 and a value above
        // int.MaxValue round-trips unchanged.
        int num = (int)value;
        byteBuffer[0] = (byte)num;
        byteBuffer[1] = (byte)(num >> 8);
        byteBuffer[2] = (byte)(num >> 16);
        byteBuffer[3] = (byte)(num >> 24);
        baseStream.Write(byteBuffer, 0, 4);
    }

    public uint ReadUInt32()
    {
        baseStream.Read(byteBuffer, 0, 4);
        return (uint)(byteBuffer[0] | byteBuffer[1] << 8 | byteBuffer[2] << 16 | byteBuffer[3] << 24);
    }

    public void WriteInt64(long value)
    {
        byteBuffer[0] = (byte)value;
        byteBuffer[1] = (byte)(value >> 8);
        byteBuffer[2] = (byte)(value >> 16);
        byteBuffer[3] = (byte)(value >> 24);
        byteBuffer[4] = (byte)(value >> 32);
        byteBuffer[5] = (byte)(value >> 40);
        byteBuffer[6] = (byte)(value >> 48);
        byteBuffer[7] = (byte)(value >> 56);
        baseStream.Write(byteBuffer, 0, 8);
    }

    public long ReadInt64()
    {
        baseStream.Read(byteBuffer, 0, 8);
        return (long)((ulong)byteBuffer[0] | (ulong)byteBuffer[1] << 8 | (ulong)byteBuffer[2] << 16 | (ulong)byteBuffer[3] << 24 | (ulong)byteBuffer[4] << 32 | (ulong)byteBuffer[5] << 40 | (ulong)byteBuffer[6] << 48 | (ulong)byteBuffer[7] << 56);
    }

    public void WriteInt32Array(int[] values)
    {
        // Layout is a 4-byte count followed by 4 bytes per element, 4+4n bytes in all.
        WriteInt32(values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            WriteInt32(values[i]);
        }
    }

    public int[] ReadInt32Array()
    {
        int count = ReadInt32();
        // The count is validated before the array is allocated, so a corrupt count on a seekable
        // stream fails without first allocating a huge array.
        EnsureAvailable(count, 4);
        int[] array = new int[count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ReadInt32();
        }
        return array;
    }

    public void WriteUInt32Array(uint[] values)
    {
        WriteInt32(values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            WriteUInt32(values[i]);
        }
    }

    public uint[] ReadUInt32Array()
    {
        int count = ReadInt32();
        EnsureAvailable(count, 4);
        uint[] array = new uint[count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ReadUInt32();
        }
        return array;
    }

    public void WriteInt32Dictionary(Dictionary<int, int> values)
    {
        // Pairs are written in the dictionary's enumeration order. On read, Add throws
        // ArgumentException if a key repeats.
        this.WriteInt32(values.Count);
        using (Dictionary<int, int>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, int> current = enumerator.Current;
                this.WriteInt32(current.Key);
                this.WriteInt32(current.Value);
            }
        }
    }

    public Dictionary<int, int> ReadInt32Dictionary()
    {
        int num = this.ReadInt32();
        EnsureAvailable(num, 8);
        Dictionary<int, int> dictionary = new Dictionary<int, int>(num);
        for (int i = 0; i < num; i++)
        {
            int key = this.ReadInt32();
            int value = this.ReadInt32();
            dictionary.Add(key, value);
        }
        return dictionary;
    }

    public void WriteStringInt32Dictionary(Dictionary<string, int> values)
    {
        this.WriteInt32(values.Count);
        using (Dictionary<string, int>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, int> current = enumerator.Current;
                this.WriteUtf16String(current.Key);
                this.WriteInt32(current.Value);
            }
        }
    }

    public Dictionary<string, int> ReadStringInt32Dictionary()
    {
        int num = this.ReadInt32();
        // 6 bytes is the smallest entry: a 2-byte length for an empty key plus a 4-byte value.
        EnsureAvailable(num, 6);
        Dictionary<string, int> dictionary = new Dictionary<string, int>(num);
        for (int i = 0; i < num; i++)
        {
            string key = this.ReadUtf16String();
            int value = this.ReadInt32();
            dictionary.Add(key, value);
        }
        return dictionary;
    }

    public void WriteInt32StringDictionary(Dictionary<int, string> values)
    {
        this.WriteInt32(values.Count);
        using (Dictionary<int, string>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, string> current = enumerator.Current;
                this.WriteInt32(current.Key);
                this.WriteUtf16String(current.Value);
            }
        }
    }

    public Dictionary<int, string> ReadInt32StringDictionary()
    {
        int num = this.ReadInt32();
        EnsureAvailable(num, 6);
        Dictionary<int, string> dictionary = new Dictionary<int, string>(num);
        for (int i = 0; i < num; i++)
        {
            int key = this.ReadInt32();
            string value = this.ReadUtf16String();
            dictionary.Add(key, value);
        }
        return dictionary;
    }

    public void WriteInt32StringPairDictionary(Dictionary<int, KeyValuePair<int, string>> values)
    {
        this.WriteInt32(values.Count);
        using (Dictionary<int, KeyValuePair<int, string>>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, KeyValuePair<int, string>> current = enumerator.Current;
                this.WriteInt32(current.Key);
                this.WriteInt32(current.Value.Key);
                this.WriteUtf16String(current.Value.Value);
            }
        }
    }

    public Dictionary<int, KeyValuePair<int, string>> ReadInt32StringPairDictionary()
    {
        int num = this.ReadInt32();
        // 10 bytes is the smallest entry: key 4, inner key 4, and an empty string's 2-byte length.
        EnsureAvailable(num, 10);
        Dictionary<int, KeyValuePair<int, string>> dictionary = new Dictionary<int, KeyValuePair<int, string>>(num);
        for (int i = 0; i < num; i++)
        {
            int key = this.ReadInt32();
            int key2 = this.ReadInt32();
            string value = this.ReadUtf16String();
            dictionary.Add(key, new KeyValuePair<int, string>(key2, value));
        }
        return dictionary;
    }

    public void WriteInt32IntPairDictionary(Dictionary<int, KeyValuePair<int, int>> values)
    {
        this.WriteInt32(values.Count);
        using (Dictionary<int, KeyValuePair<int, int>>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, KeyValuePair<int, int>> current = enumerator.Current;
                this.WriteInt32(current.Key);
                this.WriteInt32(current.Value.Key);
                this.WriteInt32(current.Value.Value);
            }
        }
    }

    public Dictionary<int, KeyValuePair<int, int>> ReadInt32IntPairDictionary()
    {
        int num = this.ReadInt32();
        // Each entry is exactly three Int32 values, 12 bytes.
        EnsureAvailable(num, 12);
        Dictionary<int, KeyValuePair<int, int>> dictionary = new Dictionary<int, KeyValuePair<int, int>>(num);
        for (int i = 0; i < num; i++)
        {
            int key = this.ReadInt32();
            int key2 = this.ReadInt32();
            int value = this.ReadInt32();
            dictionary.Add(key, new KeyValuePair<int, int>(key2, value));
        }
        return dictionary;
    }

    public void WriteUInt32IntPairDictionary(Dictionary<uint, KeyValuePair<int, int>> values)
    {
        this.WriteInt32(values.Count);
        using (Dictionary<uint, KeyValuePair<int, int>>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<uint, KeyValuePair<int, int>> current = enumerator.Current;
                // The uint key goes out as its int bit pattern, and ReadUInt32IntPairDictionary
                // casts it back, so 4294967295 travels as -1 and returns intact.
                this.WriteInt32((int)current.Key);
                this.WriteInt32(current.Value.Key);
                this.WriteInt32(current.Value.Value);
            }
        }
    }

    public Dictionary<uint, KeyValuePair<int, int>> ReadUInt32IntPairDictionary()
    {
        int num = this.ReadInt32();
        EnsureAvailable(num, 12);
        Dictionary<uint, KeyValuePair<int, int>> dictionary = new Dictionary<uint, KeyValuePair<int, int>>(num);
        for (int i = 0; i < num; i++)
        {
            uint key = (uint)this.ReadInt32();
            int key2 = this.ReadInt32();
            int value = this.ReadInt32();
            dictionary.Add(key, new KeyValuePair<int, int>(key2, value));
        }
        return dictionary;
    }

    public void WriteStringList(List<string> values)
    {
        this.WriteInt32(values.Count);
        using (List<string>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                string current = enumerator.Current;
                this.WriteUtf16String(current);
            }
        }
    }

    public List<string> ReadStringList()
    {
        int num = this.ReadInt32();
        // Each string needs at least its 2-byte length.
        EnsureAvailable(num, 2);
        List<string> list = new List<string>(num);
        for (int i = 0; i < num; i++)
        {
            string item = this.ReadUtf16String();
            list.Add(item);
        }
        return list;
    }

    public void WriteInt64ArrayDictionary(Dictionary<int, long[]> values)
    {
        this.WriteInt32(values.Count);
        using (Dictionary<int, long[]>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, long[]> current = enumerator.Current;
                this.WriteInt32(current.Key);
                long[] value = current.Value;
                this.WriteInt32(value.Length);
                for (int i = 0; i < value.Length; i++)
                {
                    this.WriteInt64(value[i]);
                }
            }
        }
    }

    public Dictionary<int, long[]> ReadInt64ArrayDictionary()
    {
        long[] array;
        int num = this.ReadInt32();
        // 8 bytes covers each entry's key plus its inner count. The inner check that follows uses
        // 8 bytes per long.
        EnsureAvailable(num, 8);
        Dictionary<int, long[]> dictionary = new Dictionary<int, long[]>(num);
        for (int i = 0; i < num; i++)
        {
            int key = this.ReadInt32();
            int num2 = this.ReadInt32();
            EnsureAvailable(num2, 8);
            array = new long[(long)num2];
            for (int j = 0; j < num2; j++)
            {
                array[j] = this.ReadInt64();
            }
            dictionary.Add(key, array);
        }
        return dictionary;
    }

    public void WriteStringArray(string[] values)
    {
        // Every number here is a varint: the array length, each string's length and each char
        // code. Chars below 128 take one byte, while 'é' (233) takes two, E9 01.
        this.Write7BitEncodedInt(values.Length);
        int i = 0;
        while (i < values.Length)
        {
            string text = values[i];
            this.Write7BitEncodedInt(text.Length);
            int j = 0;
            while (j < text.Length)
            {
                char c = text[j];
                this.Write7BitEncodedInt((int)c);
                j++;
            }
            i++;
        }
    }

    public string[] ReadStringArray()
    {
        int count = this.Read7BitEncodedInt();
        // Each string needs at least one byte for its length varint.
        EnsureAvailable(count, 1);
        string[] array = new string[count];
        for (int i = 0; i < array.Length; i++)
        {
            int num = this.Read7BitEncodedInt();
            EnsureAvailable(num, 1);
            char[] chars = num <= this.charBuffer.Length ? this.charBuffer : new char[num];
            for (int j = 0; j < num; j++)
            {
                // The cast keeps only the low 16 bits of each decoded value.
                chars[j] = (char)this.Read7BitEncodedInt();
            }
            string value = new string(chars, 0, num);
            array[i] = value;
        }
        return array;
    }

    public void WriteInt32ArrayDictionary(Dictionary<int, int[]> values)
    {
        this.WriteInt32(values.Count);
        using (Dictionary<int, int[]>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, int[]> current = enumerator.Current;
                this.WriteInt32(current.Key);
                int[] value = current.Value;
                // Keys stay fixed 4-byte Int32 while lengths and elements are varints, so a
                // negative element takes five bytes.
                this.Write7BitEncodedInt(value.Length);
                for (int i = 0; i < value.Length; i++)
                {
                    this.Write7BitEncodedInt(value[i]);
                }
            }
        }
    }

    public Dictionary<int, int[]> ReadInt32ArrayDictionary()
    {
        int[] array;
        int num = this.ReadInt32();
        // 5 bytes is the smallest entry: a 4-byte key plus a one-byte length varint.
        EnsureAvailable(num, 5);
        Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>(num);
        for (int i = 0; i < num; i++)
        {
            int key = this.ReadInt32();
            int length = this.Read7BitEncodedInt();
            EnsureAvailable(length, 1);
            array = new int[length];
            for (int j = 0; j < array.Length; j++)
            {
                array[j] = this.Read7BitEncodedInt();
            }
            dictionary.Add(key, array);
        }
        return dictionary;
    }

    public void WriteBlob(CompactTrie trie)
    {
        HuffmanEncoder encoder = new HuffmanEncoder(trie);
        // The return value of WriteToBuffer is used as the number of bytes to take from GetBytes
        // and as the length prefix.
        int num = encoder.WriteToBuffer();
        this.WriteInt32(num);
        this.baseStream.Write(encoder.GetBytes(), 0, num);
    }

    public CompactTrie ReadBlob()
    {
        // The length prefix from WriteBlob tells how many bytes to read before they are handed to
        // BlobFactory.cdxw.
        int length = this.ReadInt32();
        EnsureAvailable(length, 1);
        byte[] array = new byte[length];
        ReadFully(array, array.Length);
        return BlobFactory.cdxw(array);
    }

    public void WriteRecord(ByteTrie record)
    {
        // The record writes itself straight to the wrapped stream, bypassing this class's buffers,
        // so its layout is set by ByteTrie.
        record.SaveToStream(this.baseStream);
    }

    public ByteTrie ReadRecord()
    {
        return ByteTrie.LoadFromStream(this.baseStream);
    }

    public void WriteRangeRecordDictionary(Dictionary<int, Margins3[]> values)
    {
        this.WriteInt32(values.Count);
        using (Dictionary<int, Margins3[]>.Enumerator enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, Margins3[]> current = enumerator.Current;
                this.WriteInt32(current.Key);
                Margins3[] value = current.Value;
                this.WriteInt32(value.Length);
                for (int i = 0; i < value.Length; i++)
                {
                    Margins3 margins = value[i];
                    // Each Margins3 is written as four Int32 values in the order booj, book, boom,
                    // boon, and ReadRangeRecordDictionary passes them to the constructor in that
                    // same order.
                    this.WriteInt32(margins.booj);
                    this.WriteInt32(margins.book);
                    this.WriteInt32(margins.boom);
                    this.WriteInt32(margins.boon);
                }
            }
        }
    }

    public Dictionary<int, Margins3[]> ReadRangeRecordDictionary()
    {
        Margins3[] array;
        int num = this.ReadInt32();
        // 8 bytes covers each entry's key and inner count. The inner check uses 16 bytes, four
        // Int32 values per element.
        EnsureAvailable(num, 8);
        Dictionary<int, Margins3[]> dictionary = new Dictionary<int, Margins3[]>(num);
        for (int i = 0; i < num; i++)
        {
            int key = this.ReadInt32();
            int num2 = this.ReadInt32();
            EnsureAvailable(num2, 16);
            array = new Margins3[num2];
            for (int j = 0; j < num2; j++)
            {
                int first = this.ReadInt32();
                int second = this.ReadInt32();
                int third = this.ReadInt32();
                int fourth = this.ReadInt32();
                Margins3 margins = new Margins3(first, second, third, fourth);
                array[j] = margins;
            }
            dictionary.Add(key, array);
        }
        return dictionary;
    }
}
