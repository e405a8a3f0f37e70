/// <summary>
/// Decides how a stream is viewed by decoding four bytes at a fixed header offset. TryResolve first
/// gives the sink a whole-document DocumentView, then checks the stream, the parser and the stream
/// length. If the decoded text, lowercased, equals a resource string, it keeps a DocumentView.
/// Otherwise it installs a ChunkCursor that starts after those four bytes. IsOpen always returns
/// false, and the offset, stream and parser are set only by the constructor.
/// </summary>
internal sealed class FormatDetector5 : IResolver
{
    private int headerOffset;

    private IBinaryTextParser decoder;

    private IDecoder stream;

    internal FormatDetector5(IDecoder source, IBinaryTextParser parser, int offset)
    {
        SetStream(source);
        SetDecoder(parser);
        SetHeaderOffset(offset);
    }

    internal int GetHeaderOffset()
    {
        return this.headerOffset;
    }

    private void SetHeaderOffset(int value)
    {
        this.headerOffset = value;
    }

    internal IBinaryTextParser GetDecoder()
    {
        return this.decoder;
    }

    private void SetDecoder(IBinaryTextParser value)
    {
        this.decoder = value;
    }

    internal IDecoder GetStream()
    {
        return this.stream;
    }

    private void SetStream(IDecoder value)
    {
        this.stream = value;
    }

    #region 公共方法
    public bool IsOpen()
    {
        return false;
    }

    public bool TryResolve(ChunkSink sink, out string text)
    {
        text = string.Empty;
        if (sink == null)
        {
            return false;
        }
        // The sink receives this view before any check, so every later false return leaves the
        // sink holding it, even when the stream or decoder is null.
        sink.SetReference(new DocumentView(GetStream(), GetDecoder()));
        if (GetStream() == null)
        {
            return false;
        }
        if (GetDecoder() == null)
        {
            return false;
        }
        long num;
        if (!GetStream().TryReadLength(out num))
        {
            return false;
        }
        // Streams of five bytes or fewer are rejected whatever the offset.
        if (num <= 5)
        {
            return false;
        }
        if (num < (long)GetHeaderOffset())
        {
            return false;
        }
        // If the stream reaches the offset but cannot hold four more bytes, the result is true
        // with empty text and the default view. For example, with offset 10, a length of 12
        // returns true here, while a length of 9 already returned false above.
        if (num < (long)(GetHeaderOffset() + 4))
        {
            return true;
        }
        int num2;
        num2 = GetHeaderOffset();
        byte[] buffer;
        // Only a result of -1 counts as a failed read; other return values are not checked.
        if (GetStream().ReadBytes(num2, 4, out buffer) == -1)
        {
            return false;
        }
        if (!GetDecoder().TryDecode(buffer, out text))
        {
            return false;
        }

        if (text.ToLower() == ResourceStrings2.GetString(-923434655))
        {
            sink.SetReference(new DocumentView(GetStream(), GetDecoder()));
        }
        else
        {
            // The cursor begins at offset + 4, directly past the four bytes just decoded.
            sink.SetReference(new ChunkCursor(GetStream(), GetDecoder(), (GetHeaderOffset() + 4)));
        }
        return true;
    }
#endregion
}
