/// <summary>
/// Mutable node holding a flag byte, a name, an owner and a fallback of type d, and two d arrays,
/// children and items. Both arrays start empty rather than null. IsReadOnly reports flag bit 0x01
/// and IsSystem reports bit 0x02. Setters store values without checks, so null can replace either
/// array. Kind always returns 0.
/// </summary>
internal sealed class ResourceNode : e
{
    private byte flags;
    private d owner;
    private string name;
    private d fallback;

    private d[] children = new d[0];

    private d[] items = new d[0];

    public ResourceNode()
    {
    }

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }

    public bool IsReadOnly()
    {
        return (this.GetFlags() & 0x01) != 0;
    }

    public bool IsSystem()
    {
        return (this.GetFlags() & 0x02) != 0;
    }

    public d GetOwner()
    {
        return owner;
    }

    public void SetOwner(d value)
    {
        owner = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public d[] GetChildren()
    {
        return this.children;
    }

    public void SetChildren(d[] value)
    {
        this.children = value;
    }

    public d[] GetItems()
    {
        return this.items;
    }

    public void SetItems(d[] value)
    {
        this.items = value;
    }

    public d GetFallback()
    {
        return this.fallback;
    }

    public void SetFallback(d value)
    {
        this.fallback = value;
    }

    public override byte Kind()
    {
        return 0;
    }
}
