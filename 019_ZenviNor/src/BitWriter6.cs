/*
 * Packs variable-length codes most significant bit first into a byte buffer and flushes whole
 * bytes to a panel output. bitsLeft counts the free bits in the current byte, from 8 down to 1.
 * Callers write codes with WriteBits, may pad with ByteAlign, and end with Finish, which flushes
 * and then refreshes the output.
 */
using System;

internal sealed class BitWriter6 : BitReaderBase
{
    readonly IPanelView output;
    readonly byte[] buffer;
    readonly int bufferLimit;
    int bitsLeft;

    public void ByteAlign()
    {
        // A partly filled byte is left as it is, with its unused low bits zero, and writing moves
        // on to the next byte.
        if (bitsLeft != 8)
        {
            bytePosition++;
            bitsLeft = 8;
        }
    }

    public void Finish()
    {
        FlushBuffer();
        output.Refresh2();
    }

    public void WriteBits(TripleLookup entry)
    {
        var code = entry.GetFirst();
        var val = entry.GetSecond();

        // For a 10-bit code with 8 bits free, the top 8 bits (val >> 2) fill the current byte. The
        // 2 left over go into the next byte, shifted up by 6 after being masked with the table
        // entry for 2.
        while (code > bitsLeft)
        {
            buffer[bytePosition] = (byte)(buffer[bytePosition] | val >> code - bitsLeft);
            code -= bitsLeft;
            bytePosition++;
            bitsLeft = 8;
        }
        buffer[GetSafeIndex()] |= (byte)((val & TiffJpegMapper.GetIntTable()[code]) << bitsLeft - code);
        bitsLeft -= code;

        if (bitsLeft == 0)
        {
            bytePosition++;
            bitsLeft = 8;
        }
        // Flushing early keeps at least three bytes of room, so a later code never runs past
        // bufferLimit.
        if (bytePosition + 3 > bufferLimit)
        {
            FlushBuffer();
        }
    }

    /// <summary>
    /// Only completed bytes are written. A partial byte is carried over to index 0 so that later
    /// bits keep filling it.
    /// </summary>
    void FlushBuffer()
    {
        if (bytePosition > 0)
        {
            output.Write(buffer, bytePosition);
            if (bitsLeft == 8)
            {
                Array.Clear(buffer, 0, buffer.Length);
            }
            else
            {
                buffer[0] = buffer[GetSafeIndex()];
                Array.Clear(buffer, 1, buffer.Length - 1);
            }
            bytePosition = 0;
        }
    }

    /// <summary>
    /// This clamps the write index to the last buffer slot when bytePosition has moved past the
    /// end.
    /// </summary>
    int GetSafeIndex() => bytePosition > buffer.Length - 1 ? buffer.Length - 1 : bytePosition;
}
