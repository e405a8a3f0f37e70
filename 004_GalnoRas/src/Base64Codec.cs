/*
 * Encodes bytes into Base64-style text and decodes that text back, using encodeTable, its inverse
 * decodeTable built by BuildDecodeTable, and padChar. ReadBytes turns each whole 3-byte group into
 * 4 output bytes and pads a 1- or 2-byte tail. ReadBlock and ReadText strip trailing whitespace
 * and decode every 4-character group except the last, skipping whitespace between characters. They
 * then pass the final four characters to DecodeLastQuantum, which reads the padding to decide
 * whether they yield 1, 2 or 3 bytes.
 */
using System.IO;

internal class Base64Codec : IByteReader
{
    // encoding table

    protected readonly byte[] encodeTable;

    /// <summary>
    /// Written in place of missing sextets when encoding, and compared against the last two
    /// characters when decoding.
    /// </summary>
    protected byte padChar;

    // decoding table
    protected readonly byte[] decodeTable;

    
    /// <summary>
    /// Must run after encodeTable is filled; entries for codes absent from encodeTable keep
    /// whatever value they already had.
    /// </summary>
    protected void BuildDecodeTable()
    {
        for (int i = 0; i < encodeTable.Length; i++)
        {
            decodeTable[encodeTable[i]] = (byte)i;
        }
    }

    public int ReadBytes(byte[] data, int off, int length, Stream outStream)
    {
        int modulus, dataLength;
        // Bytes left after whole groups, for example length 5 gives commaModulus 2 and dataLength
        // 3.
        int commaModulus = length % 3;
        dataLength = (length - commaModulus);
        modulus = off;
        while (modulus < off + dataLength)
        {
            int a1 = data[modulus] & 0xff;
            int a2 = data[modulus + 1] & 0xff;
            int a3 = data[modulus + 2] & 0xff;
            // Splits the 24 bits into four sextets, for example 0x4D 0x61 0x6E gives 19, 22, 5 and
            // 46.
            outStream.WriteByte(encodeTable[(uint) (a1 >> 2) & 0x3f]);
            outStream.WriteByte(encodeTable[(uint) (((a1 << 4) | ((int) ((uint) a2 >> 4))) & 0x3f)]);
            outStream.WriteByte(encodeTable[(((a2 << 2) | ((int) ((uint) a3 >> 6))) & 0x3f)]);
            outStream.WriteByte(encodeTable[a3 & 0x3f]);

            modulus += 3;
        }
        switch (commaModulus)
        {
            case 1:
              {
                  int val = data[off + dataLength] & 0xff;
                  int a1 = (val >> 2) & 0x3f;
                  // The low two bits of val become the top of the second sextet, and its lower
                  // four bits are zero.
                  int a2 = (val << 4) & 0x3f;
                  outStream.WriteByte(encodeTable[a1]);
                  outStream.WriteByte(encodeTable[a2]);
                  outStream.WriteByte(padChar);
                  outStream.WriteByte(padChar);
                  break;
              }
            case 2:
              {
                  int val = data[off + dataLength] & 0xff;
                  int val2 = data[off + dataLength + 1] & 0xff;
                  int a1 = (val >> 2) & 0x3f;
                  int a2 = ((val << 4) | (val2 >> 4)) & 0x3f;
                  int a3 = (val2 << 2) & 0x3f;
                  outStream.WriteByte(encodeTable[a1]);
                  outStream.WriteByte(encodeTable[a2]);
                  outStream.WriteByte(encodeTable[a3]);
                  outStream.WriteByte(padChar);
                  break;
              }
            case 0:
                break;
        }
        // return the number of encoded bytes produced.
        return (dataLength / 3) * 4 + ((commaModulus == 0) ? 0 : 4);
    }

    private bool IsWhitespace(char input)
    {
        return input == '\n' || input == '\r' || input == '\t' || input == ' ';
    }
    /// <summary>
    /// The trimmed input must hold at least four characters, because the last four are read
    /// directly, without skipping whitespace, as the final quantum.
    /// </summary>
    public int ReadBlock(byte[] data, int off, int length, Stream outStream)
    {
        int           decodedLength = 0;
        int end = off + length;
        // remove trailing whitespace characters
        while (end > off)
        {
            if (!IsWhitespace((char)data[end - 1]))
                break;
            end--;
        }

        int idx = off;
        // Stopping four short keeps the loop and its whitespace skips out of the final quantum,
        // which may contain padding.
        int finish = (end - 4);
        idx = SkipWhitespace(data, idx, finish);
        while (idx < finish)
        {
            byte b1 = decodeTable[data[idx++]];
            idx = SkipWhitespace(data, idx, finish);
            byte b2 = decodeTable[data[idx++]];
            idx = SkipWhitespace(data, idx, finish);
            byte b3 = decodeTable[data[idx++]];
            idx = SkipWhitespace(data, idx, finish);
            byte b4 = decodeTable[data[idx++]];

            // The casts to byte drop the high bits that the shifts push out, so only 8 bits of
            // each recombined value remain.
            outStream.WriteByte((byte) ((b1 << 2) | (b2 >> 4)));
            outStream.WriteByte((byte)((b2 << 4) | (b3 >> 2)));
            outStream.WriteByte((byte)((b3 << 6) | b4));
            decodedLength += 3;
            idx = SkipWhitespace(data, idx, finish);
        }
        decodedLength += DecodeLastQuantum(outStream, (char)data[end - 4], (char)data[end - 3], (char)data[end - 2], (char)data[end - 1]);

        return decodedLength;
    }

    private int SkipWhitespace(byte[] data, int idx, int finish)
    {
        while (idx < finish && IsWhitespace((char)data[idx]))
            idx++;
        return idx;
    }

    /// <summary>
    /// Follows the same steps as ReadBlock, over a string's characters in place of bytes.
    /// </summary>
    public int ReadText(string data, Stream outStream)
    {
        int decodedLength = 0;
        int length = data.Length;
        while (length > 0)
        {
            if (!IsWhitespace(data[length - 1]))
                break;
            length--;
        }
        int index = 0;
        int finish = (length - 4);
        index = SkipWhitespace(data, index, finish);
        while (index < finish)
        {
            byte b1 = decodeTable[data[index++]];
            index = SkipWhitespace(data, index, finish);
            byte b2 = decodeTable[data[index++]];
            index = SkipWhitespace(data, index, finish);
            byte b3 = decodeTable[data[index++]];
            index = SkipWhitespace(data, index, finish);
            byte b4 = decodeTable[data[index++]];

            outStream.WriteByte((byte)((b1 << 2) | (b2 >> 4)));
            outStream.WriteByte((byte)((b2 << 4) | (b3 >> 2)));
            outStream.WriteByte((byte)((b3 << 6) | b4));

            decodedLength += 3;
            index = SkipWhitespace(data, index, finish);
        }
        decodedLength += DecodeLastQuantum(outStream, data[length - 4], data[length - 3], data[length - 2], data[length - 1]);

        return decodedLength;
    }

    private int DecodeLastQuantum(Stream outStream,
        char         hTmp,
        char         lTmp,
        char         pTmp,
        char         rTmp)
    {
        // This is checked before rTmp because a quantum with two pads also has a pad in the last
        // position, and it yields only one byte.
        if (pTmp == padChar)
        {
            // we have two characters...
            byte b1 = decodeTable[hTmp];
            byte b2 = decodeTable[lTmp];
            outStream.WriteByte((byte)((b1 << 2) | (b2 >> 4)));
            return 1;
        }

        // A single pad means three sextets, which hold 18 bits, giving two whole bytes.
        if (rTmp == padChar)
        {
            // we have three characters...
            byte b1 = decodeTable[hTmp];
            byte b2 = decodeTable[lTmp];
            byte b3 = decodeTable[pTmp];
            outStream.WriteByte((byte)((b1 << 2) | (b2 >> 4)));
            outStream.WriteByte((byte)((b2 << 4) | (b3 >> 2)));
            return 2;
        }

        // we have four characters...
        byte b11 = decodeTable[hTmp];
        byte b21 = decodeTable[lTmp];
        byte b31 = decodeTable[pTmp];
        byte b41 = decodeTable[rTmp];
        outStream.WriteByte((byte)((b11 << 2) | (b21 >> 4)));
        outStream.WriteByte((byte)((b21 << 4) | (b31 >> 2)));
        outStream.WriteByte((byte)((b31 << 6) | b41));
        return 3;
    }
    private int SkipWhitespace(string data, int idx, int finish)
    {
        while (idx < finish && IsWhitespace(data[idx]))
            idx++;
        return idx;
    }
}
