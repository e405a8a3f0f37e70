/*
 * Reads a stream one bit at a time and builds integers from runs of bits. The position inside the
 * current byte and the byte itself come from the base cursor. A new byte is fetched only when that
 * position is back at zero. ReadBits needs most-significant-first order and puts the first bit
 * read into the highest place. Dispose closes the reader, which also closes the stream it wraps.
 */
using System;
using System.IO;

internal sealed class BitReader2 : BitCursor, IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly BinaryReader reader;

    public BitReader2(Stream stream, bool mostSignificantFirst) : base(mostSignificantFirst)
    {
        reader = new BinaryReader(stream);
    }

    public bool ReadBit()
    {
        // A new byte is read only when the bit position has wrapped to zero; BinaryReader.ReadByte
        // throws EndOfStreamException at the end of the stream.
        if (bitIndex == 0)
        {
            currentByte = reader.ReadByte();
        }
        bool bit = IsCurrentBitSet();
        bitIndex++;
        if (bitIndex == 8)
        {
            bitIndex = 0;
        }
        return bit;
    }

    public long ReadBits(int count)
    {
        if (!msbFirst)
        {
            throw new NotSupportedException(StringTable2.Lookup(-2076913790));
        }
        // The limit of 63 keeps the starting mask, 1L << 62 at most, below the sign bit.
        if (count < 0 || count > 63)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076913705));
        }
        if (count == 0)
        {
            return 0L;
        }
        long value = 0L;
        // The mask starts at the top place and moves right once per bit. For count 3 it runs 4, 2,
        // 1, so bits 1,0,1 give 4+0+1 = 5.
        long mask = 1L << count - 1;
        for (int i = 0; i < count; i++)
        {
            value += ReadBit() ? mask : 0L;
            mask >>= 1;
        }
        return value;
    }

    public void Dispose()
    {
        reader.Close();
    }

    private bool IsCurrentBitSet()
    {
        return BitOperations2.AnyBitSet(currentByte, GetCurrentMask());
    }
}
