/*
 * Wraps a stream in BinaryRecordBase2; both constructors write tag 48 right after base setup.
 */
using System.IO;

internal sealed class FixedBufferStream : BinaryRecordBase2
{
    public FixedBufferStream(Stream stream)
        : base(stream)
    {
        WriteTag(48);
    }

    public FixedBufferStream(Stream stream, int bufferSize, bool leaveOpen)
        : base(stream, bufferSize, leaveOpen)
    {
        WriteTag(48);
    }
}
