/// <summary>
/// Returns an element count by asking the object returned by Source() for it.
/// </summary>
internal sealed class ElementCounter : SourceNamedItem
{
    public int GetCount()
    {
        return Source().GetElementCount();
    }
}
