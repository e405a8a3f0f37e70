/// <summary>
/// Represents an owned object entry whose texts come from a string buffer.
/// </summary>
internal sealed class CadOwnedObjectStringEntry : DialogPageState
{
    public override void ReadBody()
    {
        // The string buffer is loaded before the base read, because every ReadText call takes its
        // text from that buffer.
        LoadStringBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        // The whole base write runs between starting and committing the buffer.
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        // Texts are handed out in stored order: the first call returns entry 0 and moves the index
        // to 1, the next returns entry 1.
        int index = GetColorIndex();
        string text = GetColor()[index];
        SetColorIndex(index + 1);
        return text;
    }

    internal override void WriteText(string value)
    {
        WriteString(value);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }

    private void LoadStringBuffer()
    {
        SetColor(new CompressedDataBuffer());
        SetColorIndex(0);
        long position = GetOwnerHandle() - 1L;
        // The buffer is opened and filled only when the stream flag just before the owner handle
        // is set.
        if (GetStream()[position])
        {
            GetColor().Open(GetStream(), position, GetEncoding());
            GetColor().ReadStrings();
        }
    }
}
