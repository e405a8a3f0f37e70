/*
 * Represents an ASN.1 BIT STRING as content bytes plus a count of 0 to 7 unused pad bits at the
 * low end of the last byte. Values come from the checked constructor, from an int stored low-order
 * byte first, or from parsing, where FromDerBytes returns a LenientBitString when the pad bits
 * hold ones. GetBytes clears pad bits and GetBytesStrict rejects any padding. EncodeTo writes tag
 * 3 with the pad count and clears nonzero pad bits in the output. Equality and hashing use the pad
 * count and the stored bytes together.
 */
using System;
using System.Text;

internal class DerBitString : NamedItem2
{
    private static readonly char[] HexDigits = new char[16]
    {
        '0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
        'A', 'B', 'C', 'D', 'E', 'F'
    };

    protected readonly byte[] dataBytes;

    protected readonly int padBits;

    public DerBitString(byte[] data, int pad)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188338785));
        }

        // Rejects pad counts outside 0..7, and a nonzero pad with no bytes, since there is then no
        // last byte to hold unused bits.
        if (pad < 0 || pad > 7)
        {
            throw new ArgumentException(StringPool.Lookup(-188339104), StringPool.Lookup(-188339134));
        }

        if (data.Length == 0 && pad != 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188339113));
        }

        dataBytes = ByteUtil.Clone(data);
        padBits = pad;
    }

    /// <summary>
    /// Stores the value low-order byte first in as many bytes as its bit length needs, and sets pad
    /// to the number of trailing zero bits in the most significant byte. For example, 0x80 becomes
    /// the single byte 0x80 with pad 7, and zero becomes an empty string with no pad.
    /// </summary>
    public DerBitString(int value)
    {
        if (value == 0)
        {
            dataBytes = new byte[0];
            padBits = 0;
            return;
        }

        int last = (BigNumber2.BitLength(value) + 7) / 8;
        byte[] array = new byte[last];
        last--;
        for (int i = 0; i < last; i++)
        {
            array[i] = (byte)value;
            value >>= 8;
        }

        array[last] = (byte)value;
        int pad = 0;
        // The loop ends because the remaining value is nonzero once the lower bytes have been
        // shifted out.
        while ((value & (1 << pad)) == 0)
        {
            pad++;
        }

        dataBytes = array;
        padBits = pad;
    }

    /// <summary>
    /// Null returns null. A byte array is parsed as an encoded object, and any failure is rethrown
    /// as ArgumentException carrying the original exception text. Every other type is rejected.
    /// </summary>
    public static DerBitString FromObject(object value)
    {
        if (value == null || value is DerBitString)
        {
            return (DerBitString)value;
        }

        if (value is byte[])
        {
            try
            {
                return (DerBitString)Asn1Object.FromByteArray((byte[])value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(StringPool.Lookup(-188339195) + ex.ToString());
            }
        }

        throw new ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(value));
    }

    /// <summary>
    /// An explicit tag, or an inner object that is already a bit string, goes through FromObject;
    /// otherwise the inner object's octets are parsed as raw content by FromDerBytes.
    /// </summary>
    public static DerBitString FromEncodable(Source source, bool isExplicit)
    {
        Asn1Object inner = source.GetInner();
        if (isExplicit || inner is DerBitString)
        {
            return FromObject(inner);
        }

        return FromDerBytes(((BlobValue)(object)inner).GetOctets());
    }

    public virtual byte[] GetBytesStrict()
    {
        if (padBits != 0)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188338973));
        }

        return ByteUtil.Clone(dataBytes);
    }

    public virtual byte[] GetBytes()
    {
        byte[] array = ByteUtil.Clone(dataBytes);
        if (padBits > 0)
        {
            // 255 << padBits, cast to a byte, keeps only the used high bits; for pad 3 the mask is
            // 0xF8.
            array[array.Length - 1] &= (byte)(255 << padBits);
        }

        return array;
    }

    public virtual int GetPadBits()
    {
        return padBits;
    }

    /// <summary>
    /// Packs up to the first four bytes, with byte i placed in bits 8i to 8i+7. When that covers
    /// every byte, the pad bits of the last one are cleared. Bytes past the fourth are ignored.
    /// </summary>
    public virtual int GetIntValue()
    {
        int value = 0;
        int count = Math.Min(4, dataBytes.Length);
        for (int i = 0; i < count; i++)
        {
            value |= dataBytes[i] << 8 * i;
        }

        if (padBits > 0 && count == dataBytes.Length)
        {
            int mask = (1 << padBits) - 1;
            value &= ~(mask << 8 * (count - 1));
        }

        return value;
    }

    internal override void EncodeTo(TaggedWriter writer)
    {
        if (padBits > 0)
        {
            int last = dataBytes[dataBytes.Length - 1];
            int mask = (1 << padBits) - 1;
            int unused = last & mask;
            // Nonzero pad bits are cleared in the encoded output. Here a copy of the data has its
            // last byte replaced with the cleaned value.
            if (unused != 0)
            {
                byte[] array = ByteUtil.Clone(dataBytes);
                array[array.Length - 1] = (byte)(last ^ unused);
                writer.WriteTaggedByteAndBytes(3, (byte)padBits, array);
                return;
            }
        }

        writer.WriteTaggedByteAndBytes(3, (byte)padBits, dataBytes);
    }

    protected override int ComputeHashCode()
    {
        return padBits.GetHashCode() ^ ByteUtil.HashBytes(dataBytes);
    }

    protected override bool EqualsCore(Asn1Object other)
    {
        DerBitString otherBits = other as DerBitString;
        if (otherBits == null)
        {
            return false;
        }

        if (padBits == otherBits.padBits)
        {
            return ByteUtil.AreEqual(dataBytes, otherBits.dataBytes);
        }

        return false;
    }

    /// <summary>
    /// Hex of the complete encoding, after a pooled prefix, with two uppercase digits per byte.
    /// </summary>
    public override string GetValue()
    {
        StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187750772));
        byte[] array = GetEncoded();
        for (int i = 0; i != array.Length; i++)
        {
            uint num = array[i];
            stringBuilder.Append(HexDigits[(num >> 4) & 0xF]);
            stringBuilder.Append(HexDigits[array[i] & 0xF]);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// The first byte is the pad count and the rest is content. A pad of 1 to 7 with ones in the
    /// pad bits gives a LenientBitString. Every other case goes to the checking constructor, which
    /// throws for a pad above 7 or for a pad with empty content.
    /// </summary>
    internal static DerBitString FromDerBytes(byte[] bytes)
    {
        if (bytes.Length < 1)
        {
            throw new ArgumentException(StringPool.Lookup(-188339033), StringPool.Lookup(-188339069));
        }

        int pad = bytes[0];
        byte[] array = ByteUtil.CopyRange(bytes, 1, bytes.Length);
        if (pad > 0 && pad < 8 && array.Length != 0)
        {
            byte last = array[array.Length - 1];
            int mask = (1 << pad) - 1;
            if ((last & mask) != 0)
            {
                return new LenientBitString(array, pad);
            }
        }

        return new DerBitString(array, pad);
    }
}
