/// <summary>
/// Reads strings from a separate buffer rather than inline. Before the base read, a new
/// CompressedDataBuffer is stored through SetColor with its index at 0, and it is opened and filled
/// only if the stream's bit at one before the owner handle is set. NextString returns the entry at
/// the current index and then advances it. Writes go to a new buffer that is committed after the
/// base write.
/// </summary>
internal sealed class StringTableRecord : StateHandler2
{
    public override void ReadStringRecord()
    {
        PrepareStrings();
        base.ReadStringRecord();
    }

    public override void WriteStringRecord(BitWriter5 writer)
    {
        StartNewBuffer();
        base.WriteStringRecord(writer);
        CommitBuffer();
    }

    internal override string NextString()
    {
        int num = GetColorIndex();
        string result = GetColor()[num];
        int num2 = GetColorIndex();
        SetColorIndex(num2 + 1);
        return result;
    }

    internal override void SetStringValue(string value)
    {
        WriteString(value);
    }

    protected override void ResolveStrings()
    {
        SeekToOwnerHandle();
        base.ResolveStrings();
    }

    protected override void FinishWrite(BitWriter5 writer)
    {
        ResetHandleBase();
        base.FinishWrite(writer);
    }

    private void PrepareStrings()
    {
        SetColor(new CompressedDataBuffer());
        SetColorIndex(0);
        long num = GetOwnerHandle() - 1;
        if (GetStream()[num])
        {
            GetColor().Open(GetStream(), num, GetEncoding());
            GetColor().ReadStrings();
        }
    }
}
