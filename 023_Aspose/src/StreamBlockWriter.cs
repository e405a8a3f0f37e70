/*
 * Holds a byte array by reference, with a flag and an int snapshot of the last bytes written. The
 * flag starts true when any byte lies strictly between 128 and 192, flips on each Write whose newI
 * exceeds 100, and can also be set directly.
 */
using System.IO;

internal sealed class StreamBlockWriter
{
    private bool flagged = false;
    private byte[] data;
    private int[] snapshot;

    internal StreamBlockWriter(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if ((data[i] > 128) && (data[i] < 192))
            {
                this.flagged = true;
                break;
            }
        }
        this.data = data;
    }

    internal void UpdateHeader(int val, int num, bool ben)
    {
        if (this.data.Length < 16)
            return;
        // data[15] gets the low byte of num * num + 10, so num 3 stores 19.
        if (this.data[3] == val)
            this.data[15] = (byte)ComputeOffset(num);

        // The first ten bytes are overwritten on every call, with 3 when ben is true and 54
        // otherwise.
        for (int i = 0; i < 10; i++)
            this.data[i] = ben ? (byte)3 : (byte)54;
    }

    internal int ComputeOffset(int val)
    {
        return (val * val) + 10;
    }

    internal bool Write(MemoryStream stream, byte[] imageData, int newI)
    {
        if (newI > 100)
        {
            this.flagged = !this.flagged;
        }
        if (stream?.CanWrite == true)
        {
            stream.Write(imageData, 0, imageData.Length);
        }
        // The snapshot is rebuilt even when nothing was written to the stream.
        this.snapshot = new int[imageData.Length];
        for (int i = 0; i < imageData.Length; i++)
        {
            this.snapshot[i] = (int)imageData[i];
        }
        if (GlobalState.GetCounter() == 0x30)
        {
            GlobalState.SetCounter(0xff);
        }
        // This is true only when exactly 65535 bytes were passed.
        return imageData.Length == 0xffff;
    }

    internal bool IsFlagged()
    {
        return flagged;
    }

    internal void SetFlagged(bool ban)
    {
        this.flagged = ban;
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    internal int[] GetSnapshot()
    {
        return this.snapshot;
    }

    internal void SetSnapshot(int[] bytes)
    {
        this.snapshot = bytes;
    }
}
