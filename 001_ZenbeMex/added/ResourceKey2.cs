/// <summary>
/// A dotted key (an object identifier): each branch extends its parent's text by one component.
/// </summary>
internal class ResourceKey2
{
    private readonly string id;

    internal ResourceKey2(string id)
    {
        this.id = id;
    }

    internal string GetId()
    {
        return id;
    }

    internal ResourceKey2 Branch(string branch)
    {
        return new ResourceKey2(id + "." + branch);
    }

    internal ResourceKey2 CreateChild(string branch)
    {
        return Branch(branch);
    }

    public override string ToString()
    {
        return id;
    }
}
