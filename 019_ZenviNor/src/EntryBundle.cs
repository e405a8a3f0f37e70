/// <summary>
/// Holds an ItemGroup array and a ReferencePair set at construction, plus a label set later; the
/// array is kept by reference, so callers share it.
/// </summary>
internal sealed class EntryBundle
{
    private ItemGroup[] parts;

    private ReferencePair owner;

    private string label;

    public EntryBundle(ItemGroup[] parts, ReferencePair owner)
    {
        this.parts = parts;
        this.owner = owner;
    }

    public ItemGroup[] GetParts()
    {
        return parts;
    }

    public ReferencePair GetOwner()
    {
        return owner;
    }

    public string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }
}
