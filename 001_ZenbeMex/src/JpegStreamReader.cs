/*
 * Feeds a JPEG decoder in chunks of up to 4096 bytes through SetData. SetStream rewinds the stream
 * and clears any pending data.
 */
using System.IO;

internal sealed class JpegStreamReader : StreamBase
{
    private Buffer2 context;

    private Stream stream;

    private byte[] buffer;

    private bool startOfFile;

    public JpegStreamReader(Buffer2 context)
    {
        this.context = context;
        buffer = new byte[4096];
    }

    public void SetStream(Stream stream)
    {
        this.stream = stream;
        this.stream.Seek(0L, SeekOrigin.Begin);
        SetData(null, 0);
    }

    public override void MarkEnd()
    {
        startOfFile = true;
    }

    public override bool ReadChunk()
    {
        int num = stream.Read(buffer, 0, 4096);
        if (num <= 0)
        {
            // This flag is set only by MarkEnd and cleared after every read, so an empty read
            // right after MarkEnd is reported as an error before the usual warning.
            if (startOfFile)
            {
                context.RaiseError(ErrorCode.InputEmpty);
            }
            context.RaiseWarning(ErrorCode.JpegEof);
            // Instead of signalling end of input, a two-byte end marker is supplied, and ReadChunk
            // always returns true.
            buffer[0] = byte.MaxValue;
            buffer[1] = 217;
            num = 2;
        }
        SetData(buffer, num);
        startOfFile = false;
        return true;
    }
}
