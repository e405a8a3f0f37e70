/*
 * Reads fields of 0 to 32 bits, most significant bit first, from 32-bit words that LoadWords
 * builds from a byte array. LoadWords calls Flush, which resets the read state and fills the mask
 * tables, so it must run before any ReadBits call. ReadBits tracks pos, the current word, and
 * shift, the number of bits of that word already used, and moves on to the next word when a field
 * crosses a word boundary.
 */
using System;
using System.Collections.Generic;

internal sealed class BitBuffer3
{
    private uint[] buffer;

    private int wordCount;

    private int pos;

    private int shift;

    private int totalBits;

    private int bitCount;

    private int offset;

    private int v;

    private uint[] lowerMask;

    /// <summary>
    /// Entry i has the low i bits set: 0 for i=0, 0xFF for i=8 and all ones for i=32.
    /// </summary>
    private uint[] upperMask;

    private int BlobSize => 33;

    internal BitBuffer3()
    {
        UpperMask(new uint[BlobSize]);
        LowerMask(new uint[BlobSize]);
    }

    private uint[] Buffer()
    {
        return buffer;
    }

    private void Buffer(uint[] value)
    {
        buffer = value;
    }

    private int WordCount()
    {
        return wordCount;
    }

    private void WordCount(int value)
    {
        wordCount = value;
    }

    private int TotalBits()
    {
        return totalBits;
    }

    private void TotalBits(int value)
    {
        totalBits = value;
    }

    private int BitCount()
    {
        return bitCount;
    }

    private void BitCount(int value)
    {
        bitCount = value;
    }

    private int Pos()
    {
        return pos;
    }

    private void Pos(int value)
    {
        pos = value;
    }

    private int Shift()
    {
        return shift;
    }

    private void Shift(int value)
    {
        shift = value;
    }

    private int Offset()
    {
        return offset;
    }

    private void Offset(int value)
    {
        offset = value;
    }

    private int V()
    {
        return v;
    }

    private void V(int value)
    {
        v = value;
    }

    private uint[] UpperMask()
    {
        return upperMask;
    }

    private void UpperMask(uint[] value)
    {
        upperMask = value;
    }

    private uint[] LowerMask()
    {
        return lowerMask;
    }

    private void LowerMask(uint[] value)
    {
        lowerMask = value;
    }

    internal bool LoadWords(int length, byte[] data)
    {
        try
        {
            if (length > data.Length)
            {
                return false;
            }
            Flush();
            // Bytes past a multiple of four are dropped: 10 bytes give two words.
            WordCount(length / 4);
            List<uint> list = new List<uint>();
            for (int i = 0; i < WordCount(); i++)
            {
                list.Add(BitConverter.ToUInt32(data, i * 4));
            }
            Buffer(list.ToArray());
            Offset(0);
        }
        catch (Exception)
        {
            // Any failure, such as null data, returns false.
            return false;
        }
        return true;
    }

    internal int ReadBits(int numBits)
    {
        if (Shift() + numBits <= BlobSize - 1)
        {
            // Example: with shift 4 and numBits 8, the word is shifted right by 20 and masked with
            // 0xFF, which returns bits 27 to 20.
            int result = (int)(Buffer()[Pos()] >> 32 - Shift() - numBits & UpperMask()[numBits]);
            Shift(Shift() + numBits);
            return result;
        }
        // With shift 28 and numBits 8, num is 4: the old word's low 4 bits become result bits 7 to
        // 4, the next word's top 4 bits fill bits 3 to 0, and shift ends at 4. Reading past the
        // last word throws.
        int num = numBits + Shift() - (BlobSize - 1);
        int index = Pos();
        Pos(index + 1);
        int result2 = (int)((Buffer()[index] << num) & UpperMask()[numBits]);
        result2 |= (int)(Buffer()[Pos()] >> 32 - num);
        Shift(Shift() + (numBits - 32));
        return result2;
    }

    private void Flush()
    {
        Buffer(null);
        WordCount(0);
        Pos(0);
        TotalBits(0);
        BitCount(0);
        Shift(0);
        Offset(0);
        V(1);
        UpperMask()[0] = 0u;
        LowerMask()[0] = 0u;
        for (int i = 1; i <= BlobSize - 1; i++)
        {
            UpperMask()[i] = uint.MaxValue >> 32 - i;
            LowerMask()[i] = (1u << i - 1) - 1u;
        }
    }
}
