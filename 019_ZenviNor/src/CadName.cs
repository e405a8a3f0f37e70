/*
 * Holds a tag name as raw bytes, built from a byte array, a big-endian int or uint, or a string
 * encoded as windows-1252. WriteTo writes a 4-byte prefix and then the bytes. The isFourCharCode
 * flag chooses the prefix: four zero bytes for a four-character code, otherwise the big-endian
 * byte length. GetSize counts that prefix in both cases. GetString2 decodes only up to the first
 * zero byte.
 */
using System;
using System.Text;
using ZenviNor;

[StringValue]
internal sealed class CadName
{
    private readonly byte[] data;
    /// <summary>
    /// Starts true, and the int and uint constructors leave it that way.
    /// </summary>
    private bool isFourCharCode = true;

    public CadName(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        this.data = data;
        // A 4-byte array counts as a four-character code; a 5-byte array gets a length prefix
        // instead.
        this.isFourCharCode = this.data.Length == 4;
    }

    public CadName(byte[] data, bool isFourCharCode)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        this.data = data;
        this.isFourCharCode = isFourCharCode;
    }

    public CadName(int value)
    {
        this.data = BigEndianConverter.Int32ToBigEndianBytes(value);
    }

    public CadName(uint value)
    {
        this.data = BigEndianConverter.UInt32ToBigEndianBytes(value);
    }

    /// <summary>
    /// The chained constructor first derives the flag from the encoded length, and this line then
    /// overrides it.
    /// </summary>
    public CadName(string tag, bool isFourCharCode) : this(tag)
    {
        this.isFourCharCode = isFourCharCode;
    }

    public CadName(string tag)
    {
        if (tag == null)
        {
            throw new ArgumentNullException("tag");
        }

        if (tag.Length == 0)
        {
            // An empty tag is rejected, so the data is never empty when it comes from a string.
            throw new ArgumentOutOfRangeException("tag", "Tag value invalid.");
        }

        this.data = EncodingHelper2.GetEncoding("windows-1252").GetBytes(tag);
        this.isFourCharCode = this.data.Length == 4;
    }

    public byte[] GetBytes2()
    {
        return this.data;
    }

    public string GetString2()
    {
        int length = this.data.Length;
        // Trailing zero padding is cut off here; for example, the bytes 'a','b',0,0 decode as
        // "ab".
        for (int i = 0; i < this.data.Length; i++)
        {
            if (this.data[i] == 0)
            {
                length = i;
                break;
            }
        }

        return EncodingHelper2.GetEncoding("windows-1252").GetString(this.data, 0, length);
    }

    public int GetSize()
    {
        // The 4 accounts for the prefix that WriteTo always writes, so a 4-byte code has a size of
        // 8.
        int headerSize = 4;
        return headerSize + this.data.Length;
    }

    public void WriteTo(StreamContainer stream)
    {
        if (this.isFourCharCode)
        {
            stream.Write(new byte[4]);
        }
        else
        {
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.data.Length));
        }

        stream.Write(this.data);
    }

    internal static CadName CreateDefault()
    {
        // "nnnn" encodes to four bytes, so the default name is a four-character code.
        return new CadName("nnnn");
    }
}
