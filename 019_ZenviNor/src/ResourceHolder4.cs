/// <summary>
/// Creates its collection once and returns that same instance to every caller.
/// </summary>
internal sealed class ResourceHolder4
{
    private ItemCollection6 items;

    public ResourceHolder4()
    {
        items = new ItemCollection6();
    }

    internal ItemCollection6 GetResource()
    {
        return items;
    }
}
