/*
 * Holds a decoder, a text parser and a start offset fixed at construction. TryResolve attaches a
 * view of the decoder and parser to the sink. It then reads from the offset up to byte 80, or to
 * the stream's end if shorter, and decodes those bytes as text. Any missing part, too-short
 * stream, read failure or decode failure returns false.
 */
using System;

internal sealed class ThumbnailReader : IResolver
{
    private int offset;

    private IBinaryTextParser format;

    private IDecoder stream;

    internal ThumbnailReader(IDecoder a, IBinaryTextParser b, int c)
    {
        SetStream(a);
        SetFormat(b);
        SetOffset(c);
    }

    public bool IsOpen()
    {
        return false;
    }

    internal int Offset()
    {
        return offset;
    }

    private void SetOffset(int a)
    {
        offset = a;
    }

    internal IBinaryTextParser Format()
    {
        return format;
    }

    private void SetFormat(IBinaryTextParser a)
    {
        format = a;
    }

    internal IDecoder Stream()
    {
        return stream;
    }

    private void SetStream(IDecoder a)
    {
        stream = a;
    }

    public bool TryResolve(ChunkSink a, out string b)
    {
        b = string.Empty;
        if (a == null)
        {
            return false;
        }

        // The view is attached before the null checks, so the sink receives it even when
        // resolution then fails.
        a.SetReference(new DocumentView(Stream(), Format()));
        if (Stream() == null)
        {
            return false;
        }

        if (Format() == null)
        {
            return false;
        }

        if (!Stream().TryReadLength(out var result))
        {
            return false;
        }

        // A stream no longer than the offset has nothing to read.
        if (result <= Offset())
        {
            return false;
        }

        int num = Offset();
        // With offset 16, a length of 200 reads 64 bytes and a length of 50 reads 34.
        int num2 = (int)(Math.Min(80L, result) - Offset());
        byte[] data;
        int num3 = Stream().ReadBytes(num, num2, out data);
        if (num3 == -1)
        {
            return false;
        }

        if (!Format().TryDecode(data, out b))
        {
            return false;
        }

        return true;
    }
}
