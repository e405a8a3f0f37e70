/// <summary>
/// Owns one ResourceTable, created fresh in the constructor of each instance.
/// </summary>
internal sealed class ResourceHolder
{
    private ResourceTable table;

    public ResourceHolder()
    {
        table = new ResourceTable();
    }
}
