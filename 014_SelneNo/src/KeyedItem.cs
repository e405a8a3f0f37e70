internal sealed partial class KeyedItem : ValueNodeBase
{
    // Fields
    private readonly ValueProvider provider;
    private string label;

    // Methods
    internal static KeyedItem Create(ValueBase ownerPage)
    {
        // Factory over the constructor, which receives ownerPage. Each call returns a new
        // instance.
        return new KeyedItem(ownerPage);
    }

    public string GetLabel()
    {
        return this.label;
    }

    public ValueProvider GetProvider()
    {
        return this.provider;
    }
}
