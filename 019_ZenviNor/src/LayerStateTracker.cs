/// <summary>
/// Keeps an object's strings in a separate buffer. Before the base body is read, a new
/// CompressedDataBuffer is installed with its index reset to 0. It is filled from owner handle
/// minus one only when the stream yields true at that position. Each ReadText then returns the next
/// stored string and advances the index. Writing wraps the base output between StartNewBuffer and
/// CommitBuffer, and ReadTail seeks to the owner handle before the base tail.
/// </summary>
internal sealed class LayerStateTracker : AnnotationWriterBase
{
    public override void ReadBody()
    {
        LoadStringTable();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        string text = GetColor()[GetColorIndex()];
        SetColorIndex(GetColorIndex() + 1);
        return text;
    }

    internal override void WriteText(string text)
    {
        WriteString(text);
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

    private void LoadStringTable()
    {
        SetColor(new CompressedDataBuffer());
        SetColorIndex(0);
        long position = GetOwnerHandle() - 1L;
        if (GetStream()[position])
        {
            GetColor().Open(GetStream(), position, GetEncoding());
            GetColor().ReadStrings();
        }
    }
}
