/// <summary>
/// Write-only stream that checks each write range and appends the bytes to the single ByteBuffer5
/// created in its constructor. GetByteBuffer returns that same live buffer, and WriteByte appends
/// through a one-element array.
/// </summary>
internal sealed class CapturingStream : BinaryStreamBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ByteBuffer5 captured;
    public CapturingStream()
    {
        captured = new ByteBuffer5();
    }
    public ByteBuffer5 GetByteBuffer()
    {
        return captured;
    }
    public override void Write(byte[] buffer, int offset, int count)
    {
        StreamUtilities.ValidateRange(buffer, offset, count);
        captured.Append(buffer, offset, count);
    }
    public override void WriteByte(byte value)
    {
        captured.Append(new byte[]
        {
            value
        }, 0, 1);
    }
}
