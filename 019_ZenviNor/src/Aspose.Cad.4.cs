/// <summary>
/// Record holding an optional page-copies element. WriteValue keeps a holder only when its payload
/// is PageCopies. Accept passes that holder's integer value to the state as its indent, or 0 when
/// no holder is kept. WriteMarker writes the element followed by marker byte 68.
/// </summary>
internal sealed class PageCopiesObject : RecordBase4
{
    private ElementHolder2 pageCopies;

    public override void Accept(IDocumentState state)
    {
        int indent = 0;

        if (pageCopies != null)
        {
            indent = RecordBase4.GetInt(pageCopies);
        }

        ((IRecordBuffer)state).SetIndent(indent);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        // The name is the hex form of 68, the same byte that WriteMarker writes.
        return RecordBase4.ToHexString(68);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(pageCopies, writer);
        writer.WriteByte(68);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.PageCopies)
        {
            pageCopies = holder;
        }
    }

    public ElementHolder2 GetPageCopies()
    {
        return pageCopies;
    }

    public void SetPageCopies(ElementHolder2 holder)
    {
        pageCopies = holder;
    }
}
