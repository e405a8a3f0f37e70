/// <summary>
/// Pairs a BindingSource3 with a LookupBinding array fixed at construction; GetItems returns the
/// stored array itself, so callers can change its elements.
/// </summary>
internal sealed class SourceWithItems
{
    private readonly BindingSource3 source;
    private readonly LookupBinding[] items;

    internal SourceWithItems(BindingSource3 source, LookupBinding[] items)
    {
        this.source = source;
        this.items = items;
    }

    internal BindingSource3 GetSource()
    {
        return source;
    }

    internal LookupBinding[] GetItems()
    {
        return items;
    }

}
