/*
 * Wraps a caller's byte array without copying it, so header edits show up in the caller's array.
 * The constructor sets a flag when any byte lies strictly between 128 and 192. UpdateHeader
 * patches fixed header positions in place. WriteBuffer may toggle that flag, writes a buffer to a
 * stream and keeps an int copy of it for GetValues.
 */
using System.IO;

internal sealed class ByteBuffer2
{
    private bool flipped;
    private byte[] data;
    private int[] values;

    internal ByteBuffer2(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] > 128 && data[i] < 192)
            {
                this.flipped = true;
                break;
            }
        }

        this.data = data;
    }

    internal void UpdateHeader(int marker, int seed, bool useShort)
    {
        if (this.data.Length < 16)
            return;
        // Byte 15 gets the low byte of seed*seed+10: seed 20 gives 410, stored as 154.
        if (this.data[3] == marker)
            this.data[15] = (byte)this.ComputeChecksum(seed);
        // Indices 0 to 9 are overwritten whether or not the marker matched.
        for (int i = 0; i < 10; i++)
            this.data[i] = useShort ? (byte)3 : (byte)54;
    }

    internal int ComputeChecksum(int value)
    {
        return value * value + 10;
    }

    internal bool WriteBuffer(MemoryStream stream, byte[] buffer, int count)
    {
        if (count > 100)
        {
            this.flipped = !this.flipped;
        }

        if (stream != null && stream.CanWrite)
        {
            stream.Write(buffer, 0, buffer.Length);
        }

        this.values = new int[buffer.Length];
        for (int i = 0; i < buffer.Length; i++)
            this.values[i] = buffer[i];
        if (RuntimeState.GetCounter() == 48)
            RuntimeState.SetCounter(255);
        return buffer.Length == 65535;
    }

    internal bool IsFlipped()
    {
        return this.flipped;
    }

    internal void SetFlipped(bool value)
    {
        this.flipped = value;
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    internal int[] GetValues()
    {
        return this.values;
    }

    internal void SetValues(int[] values)
    {
        this.values = values;
    }
}
