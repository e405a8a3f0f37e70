/// <summary>
/// Holds a list of payloads.
/// </summary>
internal sealed class ItemHolder3
{
    public PayloadHolder[] items;

    public ItemHolder3()
    {
        // Starts as an empty array, never null.
        this.items = new PayloadHolder[0];
    }
}
