/// <summary>
/// Loads a list of strings before the base preparation, and NextName hands them out in order,
/// moving the index forward after each call. The strings are read from the stream only if the flag
/// one position before the owner handle is set; otherwise the buffer stays empty. Each entity is
/// written into a new buffer that is committed afterwards.
/// </summary>
internal sealed class NameIndexWriter : HeaderFlagsObject
{
    public override void Prepare()
    {
        LoadNames();
        base.Prepare();
    }

    public override void ProcessEntity(BitWriter5 writer)
    {
        StartNewBuffer();
        base.ProcessEntity(writer);
        CommitBuffer();
    }

    internal override string NextName()
    {
        string result = GetColor()[GetColorIndex()];
        int index = GetColorIndex();
        SetColorIndex(index + 1);
        return result;
    }

    internal override void WriteString(string s)
    {
        base.WriteString(s);
    }

    protected override void Finish()
    {
        SeekToOwnerHandle();
        base.Finish();
    }

    protected override void CompleteEntity(BitWriter5 writer)
    {
        ResetHandleBase();
        base.CompleteEntity(writer);
    }

    private void LoadNames()
    {
        SetColor(new CompressedDataBuffer());
        SetColorIndex(0);
        // The flag checked is the one just before the owner handle, not at the handle itself.
        long position = GetOwnerHandle() - 1L;
        if (GetStream()[position])
        {
            GetColor().Open(GetStream(), position, GetEncoding());
            GetColor().ReadStrings();
        }
    }
}
