/// <summary>
/// Binds a collection to an optional label table and turns each item from ToItems into a
/// SignatureVerifier3 that shares that table. The one-argument constructor leaves labels null.
/// CreateItems builds a new array on every call.
/// </summary>
internal sealed class ItemBinder
{
    private readonly LabelTable2 labels;

    private readonly CollectionWrapper source;

    public ItemBinder(CollectionWrapper source)
    {
        this.source = source;
    }

    public ItemBinder(CollectionWrapper source, LabelTable2 labels)
    {
        this.source = source;
        this.labels = labels;
    }

    public CollectionWrapper GetSourceSheet()
    {
        return source;
    }

    public SignatureVerifier3[] CreateItems()
    {
        Item2[] items = source.ToItems();
        SignatureVerifier3[] result = new SignatureVerifier3[items.Length];
        for (int index = 0; index != result.Length; index++)
        {
            result[index] = new SignatureVerifier3(labels, items[index]);
        }
        return result;
    }
}
