/// <summary>
/// Holds one ElementList2, created empty by the constructor, that callers can read or replace.
/// </summary>
internal sealed class ResourceHolder2
{
    private ElementList2 resource;

    public ResourceHolder2()
    {
        this.SetResource(new ElementList2());
    }

    public ElementList2 GetResource()
    {
        return this.resource;
    }

    public void SetResource(ElementList2 value)
    {
        this.resource = value;
    }
}
