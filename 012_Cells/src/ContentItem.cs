/// <summary>
/// Cell entry that always reports ItemKind3.Content and returns its stored range and length
/// unchanged through plain getters.
/// </summary>
internal sealed class ContentItem : CellEntry
{
    internal int Length;
    internal CellRange6 Content;
    [System.Runtime.CompilerServices.SpecialName]
    public override ItemKind3 GetKind() {
        return ItemKind3.Content;
    }

    public CellRange6 GetContent() {
        return this.Content;
    }

    public int GetLength() {
        return this.Length;
    }
}
