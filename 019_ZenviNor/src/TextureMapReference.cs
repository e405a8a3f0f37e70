/*
 * Decodes a short text header from a stream. TryGetText registers a TerminalStep with the
 * processor, reads bytes from the stored offset up to byte 80, and passes them to the target
 * parser, returning false at the first failed step. IsReady always reports false.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class TextureMapReference : IReadinessCheck
{
    private int offset;

    private IBinaryStringParser target;

    private IStreamDecoder source;

    internal TextureMapReference(IStreamDecoder source, IBinaryStringParser target, int offset)
    {
        SetSource(source);
        SetTarget(target);
        SetOffset(offset);
    }

    [SpecialName]
    public bool IsReady()
    {
        return false;
    }

    internal int GetOffset()
    {
        return offset;
    }

    private void SetOffset(int value)
    {
        offset = value;
    }

    internal IBinaryStringParser GetTarget()
    {
        return target;
    }

    private void SetTarget(IBinaryStringParser value)
    {
        target = value;
    }

    internal IStreamDecoder GetSource()
    {
        return source;
    }

    private void SetSource(IStreamDecoder value)
    {
        source = value;
    }

    public bool TryGetText(ContentProcessor processor, out string text)
    {
        text = string.Empty;
        if (processor == null)
        {
            return false;
        }

        // Registration happens before the null checks, so the processor gets the step even when
        // the source or target is null and the method returns false.
        processor.Register(new TerminalStep(GetSource(), GetTarget()));
        if (GetSource() == null)
        {
            return false;
        }

        if (GetTarget() == null)
        {
            return false;
        }

        if (!GetSource().TryReadLength(out var length))
        {
            return false;
        }

        if (length <= GetOffset())
        {
            return false;
        }

        int num = GetOffset();
        // The window ends at byte 80 or the stream end, whichever comes first: length 200 with
        // offset 10 reads 70 bytes, length 50 with offset 10 reads 40, and offset 90 with length
        // 200 gives -10 and returns false.
        int num2 = (int)(Math.Min(80L, length) - GetOffset());
        if (num2 < 0)
        {
            return false;
        }

        if (GetSource().ReadBytes(num, num2, out var bytes) == -1)
        {
            return false;
        }

        if (!GetTarget().TryDecode(bytes, out text))
        {
            return false;
        }

        return true;
    }
}
