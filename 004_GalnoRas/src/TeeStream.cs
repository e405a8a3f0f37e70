/*
 * A read-only stream that copies every byte read from an inner stream into a second report stream.
 * Closing it closes both streams, the inner one first.
 */
using System.Diagnostics;
using System.IO;

internal sealed class TeeStream : ReadOnlyStreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream inputOutput;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream reportStream;

    public TeeStream(Stream inputOutput, Stream reportStream)
    {
        this.inputOutput = inputOutput;
        this.reportStream = reportStream;
    }

    public override void Close()
    {
        this.inputOutput.Close();
        this.reportStream.Close();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        var result = this.inputOutput.Read(buffer, offset, count);

        // Only the bytes actually read are copied, so a 10-byte read into a 100-byte request
        // writes 10. End of stream (0) writes nothing.
        if (result > 0)
        {
            this.reportStream.Write(buffer, offset, result);
        }

        return result;
    }

    public override int ReadByte()
    {
        var result = this.inputOutput.ReadByte();

        // ReadByte returns -1 at end of stream, and that value is not copied.
        if (result >= 0)
        {
            this.reportStream.WriteByte((byte)result);
        }

        return result;
    }
}
