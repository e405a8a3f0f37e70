/*
 * Wraps an output stream through BinaryRecordBase2; both constructors call WriteTag(49) right
 * after the base constructor has run.
 */
using System.IO;

/// <summary>
/// See BinaryRecordBase2.
/// </summary>
internal sealed class ReadBufferStream : BinaryRecordBase2
{
    public ReadBufferStream(Stream baseOutputStream) : base(baseOutputStream)
    {
        WriteTag(49);
    }

    public ReadBufferStream(Stream baseOutputStream, int bufferSize, bool active) : base(baseOutputStream, bufferSize, active)
    {
        WriteTag(49);
    }
}
