/*
 * Holds a header byte array, a flag and an int copy of the last block written. The constructor
 * sets the flag when any header byte lies strictly between 128 and 192. PatchBuffer rewrites
 * header bytes in the caller's own array. WriteBlock forwards a block to an optional stream and
 * flips the flag for reads longer than 100 bytes.
 */
using System.IO;

internal sealed class DataBuffer
{
    private bool flag;
    private byte[] data;
    private int[] values;

    internal DataBuffer(byte[] headerBytes)
    {
        for (int index = 0; index < headerBytes.Length; ++index)
        {
            if (headerBytes[index] > 128 && headerBytes[index] < 192)
            {
                this.flag = true;
                break;
            }
        }
        this.data = headerBytes;
    }

    internal void PatchBuffer(int pageHeight, int barcodeBoundaryBottom, bool header)
    {
        // Headers shorter than 16 bytes are left untouched, since index 15 is written below.
        if (this.data.Length < 16)
            return;
        // The stored value is the square plus 10, cut to a byte: 6 gives 46, and 20 gives 410,
        // which is stored as 154.
        if (this.data[3] == pageHeight)
            this.data[15] = (byte)this.ComputeOffset(barcodeBoundaryBottom);
        // The first ten bytes are overwritten with one of two values, chosen by header.
        for (int index = 0; index < 10; ++index)
            this.data[index] = header ? (byte)3 : (byte)54;
    }

    internal int ComputeOffset(int pos) => pos * pos + 10;

    internal bool WriteBlock(MemoryStream memStreamCollector, byte[] buffer, int read)
    {
        if (read > 100)
            this.flag = !this.flag;
        if (memStreamCollector != null && memStreamCollector.CanWrite)
            memStreamCollector.Write(buffer, 0, read);
        this.values = new int[buffer.Length];
        for (int index = 0; index < buffer.Length; ++index)
            this.values[index] = buffer[index];
        if (RuntimeState.GetLevel() == 48)
            RuntimeState.SetLevel(255);
        // Returns true only when the buffer is exactly 65535 bytes long, whatever read was.
        return buffer.Length == ushort.MaxValue;
    }

    internal bool GetFlag() => this.flag;

    internal void SetFlag(bool value) => this.flag = value;

    internal byte[] GetData() => this.data;

    internal int[] GetValues() => this.values;

    internal void SetValues(int[] value) => this.values = value;
}
