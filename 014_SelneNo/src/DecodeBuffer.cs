/*
 * Pulls inflated bytes from an InflateEngine over a StreamContainer into one byte array. Allocate
 * must come before Fill, because Fill passes that array to bafs. Fill returns the data length and
 * sets offset to where the previously held data now ends.
 */
using System;
using SelneNo;

sealed class DecodeBuffer
{
    private readonly InflateEngine engine;

    private int length;

    private byte[] buffer;

    private bool finished;

    private int offset;

    public DecodeBuffer(StreamContainer container)
    {
        engine = new InflateEngine(container);
    }

    internal byte[] GetBuffer()
    {
        return buffer;
    }

    private void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    internal bool IsFinished()
    {
        return finished;
    }

    private void SetFinished(bool value)
    {
        finished = value;
    }

    internal int GetOffset()
    {
        return offset;
    }

    private void SetOffset(int value)
    {
        offset = value;
    }

    internal void Allocate(long size)
    {
        engine.bafq();
        SetBuffer(new byte[size]);
    }

    internal int Fill()
    {
        if (IsFinished())
        {
            return 0;
        }
        int previousLength = length;
        int status = engine.bafs(GetBuffer(), ref length);
        // Decoding ends when bit 0 of the status is set or bafp returns false; later calls return
        // 0.
        SetFinished((status & 1) == 1 || !engine.bafp());
        if (previousLength > 0 && length > 262144)
        {
            // For example, an old length of 300000 and a new one of 400000 give a shift of 150000:
            // 250000 bytes move to the front and offset becomes 150000. An old length under 262146
            // never shifts.
            int shift = previousLength / 2;
            shift = shift > 131072 ? shift : 0;
            if (shift > 0)
            {
                Array.Copy(GetBuffer(), shift, GetBuffer(), 0, length - shift);
                length -= shift;
            }
            SetOffset(previousLength - shift);
        }
        else
        {
            SetOffset(previousLength);
        }
        return length;
    }

    internal void Read(byte[] destination, int index, int count)
    {
        engine.bafr(destination, index, count);
    }
}
