/*
 * Keeps a private copy of the last buffer given to ProcessBuffer, sized by
 * EvenRounder.RoundUpToEven(length). GetBuffer returns that copy, or null before the first call.
 */
using SelneNo;

internal sealed class BufferSink : SelneNo.IBufferProcessor
{
    private byte[] buffer;
    public BufferSink()
    {
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    private void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    public void ProcessBuffer(byte[] buffer, int length)
    {
        int newLen = EvenRounder.RoundUpToEven(length);
        this.SetBuffer(new byte[newLen]);
        // Only length bytes are copied, and any extra byte in the rounded array stays zero.
        System.Array.Copy(buffer, this.GetBuffer(), length);
    }
}
