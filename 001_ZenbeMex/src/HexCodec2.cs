/*
 * Converts between bytes and hexadecimal text. EncodeBytes turns each byte into two lowercase
 * ASCII digits, and Encode streams that output in 36-byte chunks. EncodeAlternate and EncodeText
 * do the reverse for byte or string input: they skip whitespace and write decoded bytes to a
 * stream through a 36-byte buffer. DecodeHex decodes a strict substring into a new array. Every
 * decode path shares decodeTable and DecodeDigit, which turn any non-hex character into 255, so a
 * single check rejects it.
 */
using System;
using System.IO;

internal sealed class HexCodec2 : IStreamEncoder
{
    #region Fields
    /// <summary>
    /// Index 0 to 15 gives the ASCII digit; encoding indexes it with a nibble, and the decode table
    /// is built from it.
    /// </summary>
    protected readonly byte[] lowerHexBytes = new byte[]{
        (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7',
        (byte)'8', (byte)'9', (byte)'a', (byte)'b', (byte)'c', (byte)'d', (byte)'e', (byte)'f' };
    protected readonly byte[] decodeTable = new byte[128];
    #endregion

    #region Constructor
    public HexCodec2()
    {
        InitDecodeTable();
    }

    private static readonly char[] lowerHexChars = {
            '0', '1', '2', '3', '4', '5', '6', '7',
            '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'
    };
    private static readonly char[] upperHexChars = {
            '0', '1', '2', '3', '4', '5', '6', '7',
            '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
    };
    #endregion

    #region Public methods
    /// <summary>
    /// Every code starts at 255 so that non-hex characters fail the &gt;= 128 check; uppercase
    /// letters then copy their lowercase values, so 'A' and 'a' both give 10.
    /// </summary>
    protected void InitDecodeTable()
    {
        ByteArrayHelper.Fill(decodeTable, 255);
        for (int i = 0; i < lowerHexBytes.Length; ++i)
            decodeTable[lowerHexBytes[i]] = (byte)i;
        decodeTable['A'] = decodeTable['a'];
        decodeTable['B'] = decodeTable['b'];
        decodeTable['C'] = decodeTable['c'];
        decodeTable['D'] = decodeTable['d'];
        decodeTable['E'] = decodeTable['e'];
        decodeTable['F'] = decodeTable['f'];
    }

    /// <summary>
    /// Writes 2 * len bytes, so output needs that much room from outOff. Example: 0x3C gives b
    /// &gt;&gt; 4 = 3 and b &amp; 0xf = 12, written as '3' then 'c'.
    /// </summary>
    public int EncodeBytes(byte[] buf, int off, int len, byte[] output, int outOff)
    {
        int inPos = off;
        int inEnd = off + len;
        int outPos = outOff;

        while (inPos < inEnd)
        {
            uint b = buf[inPos++];

            output[outPos++] = lowerHexBytes[b >> 4];
            output[outPos++] = lowerHexBytes[b & 0xf];
        }

        return outPos - outOff;
    }

    /// <summary>
    /// A negative len returns 0, and a zero len writes nothing. Otherwise input is taken 36 bytes
    /// at a time into the 72-byte temp: 80 bytes go out as 72, 72 and 16 digits, and 160 is
    /// returned.
    /// </summary>
    public int Encode(byte[] buf, int off, int len, Stream fosIn)
    {
        if (len < 0)
            return 0;

        byte[] temp = new byte[72];
        int lengthInBaseCode = len;

        while (lengthInBaseCode > 0)
        {
            int nStep = Math.Min(36, lengthInBaseCode);
            int count = EncodeBytes(buf, off, nStep, temp, 0);
            fosIn.Write(temp, 0, count);
            off += nStep;
            lengthInBaseCode -= nStep;
        }
        return len * 2;
    }

    private static bool IsWhitespace(char c)
    {
        return c == '\n' || c == '\r' || c == '\t' || c == ' ';
    }

    private byte DecodeDigit(int c)
    {
        return c < decodeTable.Length ? decodeTable[c] : (byte)255;
    }

    /// <summary>
    /// Trailing whitespace is cut first, so the last character left is not whitespace; this keeps
    /// buf[i++] below in range after the leading skip, and it lets whitespace split the two digits
    /// of a pair.
    /// </summary>
    public int EncodeAlternate(byte[] buf, int off, int len, Stream fosIn)
    {
        int iEnd;
        byte[] base64 = new byte[36];

        int outCount = 0;
        int out64 = 0;

        iEnd = off + len;

        // Skip whitespace from the end.
        while (iEnd > off)
        {
            if (!IsWhitespace((char)buf[iEnd - 1]))
                break;
            iEnd--;
        }

        int i = off;

        while (i < iEnd)
        {
            // Skip whitespace before character.
            while (i < iEnd && IsWhitespace((char)buf[i])) i++;

            byte sixBit1 = DecodeDigit(buf[i++]);

            // Skip whitespace after character.
            while (i < iEnd && IsWhitespace((char)buf[i])) i++;

            if (i >= iEnd)
                throw new IOException("Odd number of hex digits in the input string");

            byte sixBit2 = DecodeDigit(buf[i++]);

            // The OR reaches 128 exactly when either digit decoded to 255, so "4g" fails here.
            if ((sixBit1 | sixBit2) >= 128)
                throw new IOException("Invalid characters in the input string");

            // Two digits form one byte, high nibble first, so '4' and '1' give 0x41; the buffer is
            // flushed each time it fills.
            base64[out64++] = (byte)((sixBit1 << 4) | sixBit2);
            if (out64 == base64.Length)
            {
                fosIn.Write(base64, 0, out64);
                out64 = 0;
            }
            outCount++;
        }

        // Output any left.
        if (out64 > 0)
            fosIn.Write(base64, 0, out64);

        // Counts decoded bytes, not characters read.
        return outCount;
    }

    public int EncodeText(string buf, Stream fosIn)
    {
        int iEnd;
        byte[] base64 = new byte[36];

        int outCount = 0;
        int out64 = 0;

        iEnd = buf.Length;

        // Skip whitespace from the end.
        while (iEnd > 0)
        {
            if (!IsWhitespace(buf[iEnd - 1]))
                break;
            iEnd--;
        }

        int off = 0;

        while (off < iEnd)
        {
            // Skip whitespace before character.
            while (off < iEnd && IsWhitespace(buf[off])) off++;

            byte sixBit1 = DecodeDigit(buf[off++]);

            // Skip whitespace after character.
            while (off < iEnd && IsWhitespace(buf[off])) off++;

            if (off >= iEnd)
                throw new IOException("Odd number of hex digits in the input string");

            byte sixBit2 = DecodeDigit(buf[off++]);

            if ((sixBit1 | sixBit2) >= 128)
                throw new IOException("Invalid characters in the input string");

            base64[out64++] = (byte)((sixBit1 << 4) | sixBit2);
            if (out64 == base64.Length)
            {
                fosIn.Write(base64, 0, out64);
                out64 = 0;
            }
            outCount++;
        }

        // Output any left.
        if (out64 > 0)
            fosIn.Write(base64, 0, out64);

        return outCount;
    }
    #endregion

    internal byte[] DecodeHex(string data, int off, int len)
    {
        if (data == null)
            throw new ArgumentNullException("str");
        // Comparing off with data.Length - len avoids computing off + len, which could overflow.
        if (off < 0 || len < 0 || off > data.Length - len)
            throw new IndexOutOfRangeException(StringTable2.Lookup(-2077837188));
        if ((len & 1) != 0)
            throw new ArgumentException(StringTable2.Lookup(-2077837117), "str.Length");

        // No whitespace is skipped here. Example: "xx0aFF" with off 2 and len 4 gives two bytes,
        // 0x0A and 0xFF.
        int count = len >> 1;
        byte[] output = new byte[count];

        int inPos = off;
        for (int outPos = 0; outPos < count; ++outPos)
        {
            byte s0 = DecodeDigit(data[inPos++]);
            byte s1 = DecodeDigit(data[inPos++]);
            if ((s0 | s1) >= 128)
                throw new IOException("Invalid characters in the input string");

            output[outPos] = (byte)((s0 << 4) | s1);
        }

        return output;
    }
}
