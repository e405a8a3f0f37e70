/// <summary>
/// Walks a chain starting at the paragraph's dobn() value. IsEmpty advances through egyi() and
/// returns true while an item remains. CanProvide holds at the end or when the current CellNode's
/// ditp() is false.
/// </summary>
internal sealed class ItemCursor : ResultProvider
{
    internal ItemCursor(ParagraphNode3 text)
        : base(text)
    {
        cachedResult = text.dobn();
    }

    protected override bool CanProvide()
    {
        return IsComplete() || !((CellNode)(object)cachedResult).ditp();
    }

    protected override bool IsComplete()
    {
        return cachedResult == null;
    }

    internal override bool IsEmpty()
    {
        if (!IsComplete())
        {
            cachedResult = cachedResult.egyi();
        }
        return !IsComplete();
    }
}
