/*
 * Wraps a stream for one direction only, chosen by mode. Reads pass bytes from the base stream
 * through transformer.etpr, and writes pass them through transformer.etps before forwarding.
 * Length, position and seeking are unsupported.
 */
using System;
using System.IO;

internal sealed class TransformStream : Stream
{
    private readonly Transformer3 transformer;
    private readonly Stream baseStream;
    private readonly StreamMode mode;

    public TransformStream(Stream stream, Transformer3 transformer, StreamMode mode)
    {
        this.transformer = transformer;
        baseStream = stream;
        this.mode = mode;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (mode == StreamMode.Write)
            throw new NotSupportedException();

        // Only the bytes the base stream actually returned are copied back, so transformed must
        // hold at least read bytes.
        byte[] data = new byte[count];
        int read = baseStream.Read(data, 0, count);
        byte[] transformed = transformer.etpr(data, read);

        for (int i = 0; i < read; i++)
            buffer[offset + i] = transformed[i];

        return read;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (mode == StreamMode.Read)
            throw new NotSupportedException();

        if (count == 0)
            return;

        byte[] data;

        // etps takes an array and a count but no offset, so a segment not starting at zero is
        // first copied to a fresh array; with offset 10 and count 5, buffer[10] through buffer[14]
        // are copied.
        if (offset != 0)
        {
            data = new byte[count];

            for (int i = 0; i < count; i++)
                data[i] = buffer[offset + i];
        }
        else
        {
            data = buffer;
        }

        byte[] transformed = transformer.etps(data, count);
        // The whole transformed array is written, and its length may differ from count.
        baseStream.Write(transformed, 0, transformed.Length);
    }

    public override bool CanRead { get { return mode == StreamMode.Read; } }
    public override bool CanSeek { get { return false; } }
    public override bool CanWrite { get { return mode == StreamMode.Write; } }
    public override void Flush() { }
    public override long Length { get { throw new NotSupportedException(); } }

    public override long Position
    {
        get { throw new NotSupportedException(); }
        set { throw new NotSupportedException(); }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }
}
