/*
 * Holds a bit string as one array: the first byte counts the unused low bits (0–7) of the last
 * byte, and the rest is content. The class turns it into bytes, an int, streams, hex text and
 * encoding writers. Constructors and the From/Read helpers check or build that layout, while the
 * check-false constructor and DecodeBytes, after its own checks, keep the array as given.
 * Equality, hashing and the writer factories mask the unused bits of the last byte, so values
 * differing only there match. GetBytes and GetDataStream fail unless the pad count is zero.
 */
using System;
using System.IO;
using System.Text;

internal class ContextRef2 : ByteTokenBase, IArchive, IArchiveHolder
{
    /// <summary>
    /// Pad count at index 0, content from index 1. Members read index 0 without a length check, so
    /// every constructor must leave at least one byte.
    /// </summary>
    internal readonly byte[] paddedBytes;

    /// <summary>
    /// Builds {padBits, data}; a pad count outside 0–7 throws.
    /// </summary>
    internal ContextRef2(byte data, int padBits)
    {
        if (padBits > 7 || padBits < 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077917249), StringTable2.Lookup(-2077917505));
        }
        paddedBytes = new byte[] { (byte)padBits, data };
    }

    public ContextRef2(byte[] data) : this(data, 0)
    {
    }

    /// <summary>
    /// Empty data is accepted only with pad count 0, since there is no last byte to hold unused
    /// bits; the result is padBits followed by data.
    /// </summary>
    public ContextRef2(byte[] data, int padBits)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077917516));
        }
        if (padBits < 0 || padBits > 7)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077917535), StringTable2.Lookup(-2077917497));
        }
        if (data.Length == 0 && padBits != 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077917444));
        }
        paddedBytes = ByteArrayHelper.Prepend(data, (byte)padBits);
    }

    /// <summary>
    /// Stores namedBits least significant byte first, up to its highest nonzero byte, with the pad
    /// count set to that byte's trailing zero bits. 0x80 gives {7, 0x80}, and zero gives the shared
    /// emptyBytes.
    /// </summary>
    public ContextRef2(int namedBits)
    {
        if (namedBits == 0)
        {
            paddedBytes = emptyBytes;
            return;
        }
        // 0x0180 has 9 significant bits, so (9 + 7) / 8 = 2 bytes, giving {0, 0x80, 0x01}.
        int bytes = (32 - BitOperations.LeadingZeroCount(namedBits) + 7) / 8;
        byte[] result = new byte[1 + bytes];
        for (int i = 1; i < bytes; i++)
        {
            result[i] = (byte)namedBits;
            namedBits >>= 8;
        }
        result[bytes] = (byte)namedBits;
        int padBits = 0;
        // namedBits now holds the top byte, which is nonzero, so this count stops.
        while ((namedBits & (1 << padBits)) == 0)
        {
            padBits++;
        }
        result[0] = (byte)padBits;
        paddedBytes = result;
    }

    public ContextRef2(IArchiveHolder obj) : this((NodeBase2)obj.Archive())
    {
    }

    public ContextRef2(NodeBase2 obj) : this(EncodeContent(obj), false)
    {
    }

    /// <summary>
    /// With check false the array is kept as given and the caller must supply a valid layout. With
    /// check true, null, an empty array, a pad count without a content byte, or a pad count above 7
    /// is rejected.
    /// </summary>
    internal ContextRef2(byte[] contents, bool check)
    {
        if (check)
        {
            if (contents == null)
            {
                throw new ArgumentNullException(StringTable2.Lookup(-2077921010));
            }
            if (contents.Length < 1)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077920965), StringTable2.Lookup(-2077920979));
            }
            int padBits = contents[0];
            if (padBits > 0)
            {
                if (contents.Length < 2)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077917331), StringTable2.Lookup(-2077920934));
                }
                if (padBits > 7)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077917249), StringTable2.Lookup(-2077920937));
                }
            }
        }
        paddedBytes = contents;
    }

    internal static readonly byte[] emptyBytes = new byte[1];

    private static readonly char[] hexChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

    /// <summary>
    /// Null maps to null; other arrays go through the pad-0 constructor, so every byte is content.
    /// </summary>
    public static ContextRef2 FromBytes(byte[] data)
    {
        if (data == null)
        {
            return null;
        }
        return new ContextRef2(data);
    }

    /// <summary>
    /// Tries an existing instance first, then the archive of an IArchiveHolder that is not an
    /// AsnObject, then a byte array parsed by BitStringFactory. Anything else, including a holder
    /// whose archive is another type, ends in ArgumentException, and an IOException from parsing is
    /// rethrown as ArgumentException.
    /// </summary>
    public static ContextRef2 FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        ContextRef2 bitString = obj as ContextRef2;
        if (bitString != null)
        {
            return bitString;
        }
        IArchiveHolder holder = obj as IArchiveHolder;
        if (holder != null)
        {
            if (!(obj is AsnObject))
            {
                ContextRef2 inner = holder.Archive() as ContextRef2;
                if (inner != null)
                {
                    return inner;
                }
            }
        }
        else
        {
            byte[] bytes = obj as byte[];
            if (bytes != null)
            {
                try
                {
                    return (ContextRef2)BitStringFactory.Instance.EnsureFromBytes(bytes);
                }
                catch (IOException e)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077920948) + e.Message);
                }
            }
        }
        throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.GetTypeName(obj));
    }

    public static ContextRef2 FromStream(SourceStream source, bool isExplicit)
    {
        return (ContextRef2)BitStringFactory.Instance.EnsureFromSource(source, isExplicit);
    }

    /// <summary>
    /// A null node throws, but a node of another type yields null.
    /// </summary>
    public static ContextRef2 AsBitString(NodeBase2 obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077920879));
        }
        ContextRef2 bitString = obj as ContextRef2;
        if (bitString != null)
        {
            return bitString;
        }
        return null;
    }

    public static ContextRef2 ReadFrom(SourceStream source, bool isExplicit)
    {
        return (ContextRef2)BitStringFactory.Instance.ConvertFromSource(source, isExplicit);
    }

    /// <summary>
    /// Content without the pad byte. Throws IOException through CheckOctetAligned when any bits are
    /// unused, and returns ByteSource2.EmptyBytes when there is no content.
    /// </summary>
    public virtual byte[] GetBytes()
    {
        CheckOctetAligned();
        if (paddedBytes.Length == 1)
        {
            return ByteSource2.EmptyBytes;
        }
        return ByteArrayHelper.CopyRange(paddedBytes, 1, paddedBytes.Length);
    }

    /// <summary>
    /// Works for any pad count by clearing the unused bits in the copy: with pad 3, a last byte
    /// 0xFF becomes 0xF8.
    /// </summary>
    public virtual byte[] GetBytesTrimmed()
    {
        if (paddedBytes.Length == 1)
        {
            return ByteSource2.EmptyBytes;
        }
        int padBits = paddedBytes[0];
        byte[] data = ByteArrayHelper.CopyRange(paddedBytes, 1, paddedBytes.Length);
        data[data.Length - 1] &= (byte)(0xFF << padBits);
        return data;
    }

    public virtual int GetByteCount()
    {
        return paddedBytes.Length - 1;
    }

    public virtual bool HasNoPadding()
    {
        return Version == 0;
    }

    /// <summary>
    /// The pad count; HasNoPadding tests it for zero.
    /// </summary>
    public virtual int Version { get { return paddedBytes[0]; } }

    /// <summary>
    /// Reads up to four content bytes as a little-endian int and masks the unused bits of the last
    /// byte when it is among them. {7, 0x80} gives 0x80, matching the int constructor, and no
    /// content gives 0. With five or more content bytes, only the first four are read and none is
    /// masked.
    /// </summary>
    public virtual int GetIntValue()
    {
        int value = 0;
        int end = Math.Min(5, paddedBytes.Length - 1);
        for (int i = 1; i < end; i++)
        {
            value |= paddedBytes[i] << (8 * (i - 1));
        }
        if (1 <= end && end < 5)
        {
            int padBits = paddedBytes[0];
            byte lastByte = (byte)(paddedBytes[end] & (0xFF << padBits));
            value |= lastByte << (8 * (end - 1));
        }
        return value;
    }

    /// <summary>
    /// Tag class 0, tag number 3, over the whole array. When the last byte's unused bits are not
    /// all zero, ChunkWriter2 gets the masked byte alongside the unmodified array.
    /// </summary>
    internal override IFrameSink CreatePrimitive(int tagNo)
    {
        int padBits = paddedBytes[0];
        if (padBits != 0)
        {
            int last = paddedBytes.Length - 1;
            byte lastByte = paddedBytes[last];
            byte lastByteDer = (byte)(lastByte & (0xFF << padBits));
            if (lastByte != lastByteDer)
            {
                return new ChunkWriter2(0, 3, paddedBytes, lastByteDer);
            }
        }
        return new BinaryPayload2(0, 3, paddedBytes);
    }

    internal override IFrameSink CreatePrimitiveRange(int encoding, int tagClass, int tagNo)
    {
        int padBits = paddedBytes[0];
        if (padBits != 0)
        {
            int last = paddedBytes.Length - 1;
            byte lastByte = paddedBytes[last];
            byte lastByteDer = (byte)(lastByte & (0xFF << padBits));
            if (lastByte != lastByteDer)
            {
                return new ChunkWriter2(tagClass, tagNo, paddedBytes, lastByteDer);
            }
        }
        return new BinaryPayload2(tagClass, tagNo, paddedBytes);
    }

    /// <summary>
    /// Same choice as CreatePrimitive: ByteSortKey with the masked last byte, or ByteReader2.
    /// </summary>
    internal sealed override OrderedItem CreateDerPrimitive()
    {
        int padBits = paddedBytes[0];
        if (padBits != 0)
        {
            int last = paddedBytes.Length - 1;
            byte lastByte = paddedBytes[last];
            byte lastByteDer = (byte)(lastByte & (0xFF << padBits));
            if (lastByte != lastByteDer)
            {
                return new ByteSortKey(0, 3, paddedBytes, lastByteDer);
            }
        }
        return new ByteReader2(0, 3, paddedBytes);
    }

    internal sealed override OrderedItem CreateDerPrimitiveRange(int tagClass, int tagNo)
    {
        int padBits = paddedBytes[0];
        if (padBits != 0)
        {
            int last = paddedBytes.Length - 1;
            byte lastByte = paddedBytes[last];
            byte lastByteDer = (byte)(lastByte & (0xFF << padBits));
            if (lastByte != lastByteDer)
            {
                return new ByteSortKey(tagClass, tagNo, paddedBytes, lastByteDer);
            }
        }
        return new ByteReader2(tagClass, tagNo, paddedBytes);
    }

    /// <summary>
    /// Hashes all bytes but the last, then mixes in the masked last byte, so values equal under
    /// IsEquivalent hash alike; no content gives 1.
    /// </summary>
    protected override int ComputeHashCode()
    {
        if (paddedBytes.Length < 2)
        {
            return 1;
        }
        int padBits = paddedBytes[0];
        int last = paddedBytes.Length - 1;
        byte lastByte = (byte)(paddedBytes[last] & (0xFF << padBits));
        return ByteArrayHelper.HashCode(paddedBytes, 0, last) * 257 ^ lastByte;
    }

    /// <summary>
    /// Needs equal lengths, equal bytes before the last (the pad count included), and equal last
    /// bytes once unused bits are masked. Because the pad counts already match, one mask serves
    /// both, and two one-byte arrays match at once.
    /// </summary>
    protected override bool IsEquivalent(AsnObject asnObject)
    {
        ContextRef2 other = asnObject as ContextRef2;
        if (other == null)
        {
            return false;
        }
        byte[] thisData = paddedBytes;
        byte[] thatData = other.paddedBytes;
        int length = thisData.Length;
        if (thatData.Length != length)
        {
            return false;
        }
        if (length == 1)
        {
            return true;
        }
        int last = length - 1;
        for (int i = 0; i < last; i++)
        {
            if (thisData[i] != thatData[i])
            {
                return false;
            }
        }
        int padBits = thisData[0];
        byte thisLastByte = (byte)(thisData[last] & (0xFF << padBits));
        byte thatLastByte = (byte)(thatData[last] & (0xFF << padBits));
        return thisLastByte == thatLastByte;
    }

    public Stream OpenRead()
    {
        return CreateStream();
    }

    /// <summary>
    /// Same view as OpenRead, but only after CheckOctetAligned passes.
    /// </summary>
    public Stream OpenWrite()
    {
        return GetDataStream();
    }

    internal MemoryStream GetDataStream()
    {
        CheckOctetAligned();
        return CreateStream();
    }

    /// <summary>
    /// Wraps the content from index 1 as a non-writable MemoryStream over the same array.
    /// </summary>
    private MemoryStream CreateStream()
    {
        return new MemoryStream(paddedBytes, 1, paddedBytes.Length - 1, false);
    }

    public IArchive AsEncodable()
    {
        return this;
    }

    /// <summary>
    /// '#' followed by two uppercase hex digits per byte of GetEncoded(), high nibble first, so
    /// byte 0x3A gives "3A".
    /// </summary>
    public override string ToHexString()
    {
        byte[] encoded = GetEncoded();
        StringBuilder builder = new StringBuilder(1 + encoded.Length * 2);
        builder.Append('#');
        for (int i = 0; i != encoded.Length; i++)
        {
            int value = encoded[i];
            builder.Append(hexChars[value >> 4]);
            builder.Append(hexChars[value & 0xF]);
        }
        return builder.ToString();
    }

    private void CheckOctetAligned()
    {
        if (paddedBytes[0] != 0)
        {
            throw new IOException(StringTable2.Lookup(-2077928183) + paddedBytes[0].ToString());
        }
    }

    /// <summary>
    /// A pad count needs at least one content byte and must not exceed 7. A last byte with set
    /// unused bits yields ByteSequence2: pad 3 with last byte 0x07 masks to 0, so it differs.
    /// Otherwise the array is wrapped unchecked.
    /// </summary>
    internal static ContextRef2 DecodeBytes(byte[] contents)
    {
        int length = contents.Length;
        if (length < 1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077920882), StringTable2.Lookup(-2077920862));
        }
        int padBits = contents[0];
        if (padBits > 0)
        {
            if (padBits > 7 || length < 2)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077920801), StringTable2.Lookup(-2077920769));
            }
            byte finalOctet = contents[length - 1];
            if (finalOctet != (byte)(finalOctet & (0xFF << padBits)))
            {
                return new ByteSequence2(contents, false);
            }
        }
        return new ContextRef2(contents, false);
    }

    /// <summary>
    /// Overwrites the first byte of obj's encoding with 0 so it reads as pad count 0, with the
    /// remaining bytes as content.
    /// </summary>
    private static byte[] EncodeContent(NodeBase2 obj)
    {
        byte[] contents = obj.GetEncoded(StringTable2.Lookup(-2077904491), 1, 0);
        contents[0] = 0;
        return contents;
    }

    /// <summary>
    /// Single converter used by FromObject, FromStream and ReadFrom, built for this type with the
    /// tag number 3 that CreatePrimitive writes.
    /// </summary>
    internal sealed class BitStringFactory : ValueConverter5
    {
        private BitStringFactory() : base(typeof(ContextRef2), 3)
        {
        }

        internal static readonly ValueConverter5 Instance = new BitStringFactory();
    }
}
