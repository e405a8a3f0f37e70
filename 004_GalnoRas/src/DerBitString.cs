/*
 * Represents an ASN.1 BIT STRING as its content bytes plus a count of unused pad bits in the final
 * byte. It can be parsed from encoded content, whose first byte is the pad count, and written back
 * in the same layout under tag 3. Static helpers turn an int of flag bits into the shortest
 * little-endian byte array and compute its pad count, while ToInt32 reads up to four bytes back
 * into an int. Equality and hashing both use the pad count and the byte contents.
 */
using System;
using System.Text;

internal class DerBitString : NamedValue
{
    private static readonly char[] table;
    private readonly byte[] data;
    private readonly int padBits;

    /// <summary>
    /// Wraps the single byte as a one-byte data array.
    /// </summary>
    internal DerBitString(byte data, int padBits) : base()
    {
        byte[] data1 = null;
        byte[] arr = new byte[1];
        arr[0] = data;
        data1 = arr;
        this.data = data1;
        this.padBits = padBits;
    }

    public DerBitString(byte[] data, int padBits) : base()
    {
        this.data = data;
        this.padBits = padBits;
    }

    public DerBitString(byte[] data) : base()
    {
        this.data = data;
    }

    /// <summary>
    /// Uses the object's DER encoding as the data; the pad count stays 0.
    /// </summary>
    public DerBitString(AsnEncodable obj) : base()
    {
        this.data = obj.GetDerOrNull();
    }

    /// <summary>
    /// Takes the most significant nonzero byte and counts its trailing zero bits, which become the
    /// pad count. For 0x0180 that byte is 0x01, which survives seven left shifts before the masked
    /// value hits zero, so num2 reaches 8 and the result is 0; for 0x80 the first shift already
    /// gives zero, so the result is 7. A value of 0 also gives 7.
    /// </summary>
    internal static int GetBitLength(int bitString)
    {
        int num = 0;
        for (int i = 3; i >= 0; i--)
        {
            if (i != 0)
            {
                if (bitString >> i * 8 == 0)
                {
                    continue;
                }
                num = bitString >> i * 8 & 255;
                break;
            }
            else
            {
                if (bitString != 0)
                {
                    num = (bitString & 255);
                    break;
                }
                break;
            }
        }
        if (num == 0)
        {
            return 7;
        }
        int num2 = 1;
        while (((num <<= 1) & 255) != 0)
        {
            num2++;
        }
        return 8 - num2;
    }

    /// <summary>
    /// Drops zero high bytes from the top down but always keeps at least one, then writes bytes
    /// least significant first. For 0x0180, bytes 3 and 2 are zero, so two bytes {0x80, 0x01}
    /// result; 0 gives {0x00}.
    /// </summary>
    internal static byte[] ToMinimalBytes(int bitString)
    {
        int num = 4;
        for (int i = 3; i >= 1; i--)
        {
            if ((bitString & 255 << i * 8) != 0)
            {
                break;
            }
            num--;
        }
        byte[] array = new byte[num];
        for (int j = 0; j < num; j++)
        {
            array[j] = (byte)(bitString >> j * 8);
        }
        return array;
    }

    public static DerBitString GetInstance(object obj)
    {
        // A null input returns null rather than throwing.
        if (obj == null || obj is DerBitString)
        {
            return (DerBitString)obj;
        }
        throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
    }

    public static DerBitString GetInstance(Asn1TaggedObject obj, bool isExplicit)
    {
        PdfObject asn1Object = obj.GetBaseObject();
        // With explicit tagging the base object must itself be a bit string or the call throws;
        // with implicit tagging it is read as an octet string and its encoded bytes are parsed as
        // bit string content.
        if (isExplicit || asn1Object is DerBitString)
        {
            return DerBitString.GetInstance((object)asn1Object);
        }
        return DerBitString.GetInstance(((DerOctets2)asn1Object).GetEncoded());
    }

    public byte[] GetBytes3()
    {
        return this.data;
    }

    public int GetPadBits()
    {
        return this.padBits;
    }

    /// <summary>
    /// Reads the data least significant byte first and ignores anything past the fourth byte, so
    /// {0x80, 0x01} gives 0x0180, the inverse of ToMinimalBytes.
    /// </summary>
    public int ToInt32()
    {
        int num = 0;
        for (int i = 0; i != this.data.Length; i++)
        {
            if (i == 4)
            {
                break;
            }
            num |= (int)this.data[i] << 8 * i;
        }
        return num;
    }

    internal override void WriteTo(Asn1OutputStream derOut)
    {
        // The content is the pad count byte followed by the data bytes, so empty data still writes
        // one byte.
        byte[] array = new byte[this.GetBytes3().Length + 1];
        array[0] = (byte)this.GetPadBits();
        Array.Copy(this.GetBytes3(), 0, array, 1, array.Length - 1);
        derOut.WriteEncoded(3, array);
    }

    protected override int ComputeHashCode()
    {
        return (padBits.GetHashCode() ^ ArrayUtilities.ComputeHash(data));
    }

    protected override bool IsEqualTo(PdfObject asn1Object)
    {
        var other = asn1Object as DerBitString;
        if (other == null)
            return false;
        return padBits == other.padBits && ArrayUtilities.ByteArraysEqual(data, other.data);
    }

    public override string Text()
    {
        // Each byte of the DER encoding becomes two characters looked up in the table by its high
        // and then its low four bits.
        StringBuilder stringBuilder = new StringBuilder("#");
        byte[] bytes = this.GetDerOrNull();
        for (int i = 0; i != bytes.Length; i++)
        {
            uint num = (uint)bytes[i];
            stringBuilder.Append(DerBitString.table[num >> 4 & 15u]);
            stringBuilder.Append(DerBitString.table[bytes[i] & 15]);
        }
        return stringBuilder.ToString();
    }

    internal static DerBitString GetInstance(byte[] data)
    {
        if (data.Length < 1)
        {
            throw new ArgumentException("truncated BIT STRING detected");
        }
        // The first byte is the pad count and the rest is data: {0x07, 0x80} gives pad 7 and data
        // {0x80}, and a lone byte gives empty data.
        int num = (int)data[0];
        byte[] array = new byte[data.Length - 1];
        Array.Copy(data, 1, array, 0, array.Length);
        return new DerBitString(array, num);
    }
}
