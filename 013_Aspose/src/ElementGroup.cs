/// <summary>
/// Holds a ColorRecord3 array and an ElementOwner through plain get and set pairs. The array is
/// stored by reference, not copied.
/// </summary>
internal sealed class ElementGroup
{
    private ColorRecord3[] items;
    private ElementOwner owner;

    public ElementGroup()
    { }

    public ColorRecord3[] GetItems()
    {
        return this.items;
    }

    public void SetItems(ColorRecord3[] value)
    {
        this.items = value;
    }

    public ElementOwner GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(ElementOwner value)
    {
        this.owner = value;
    }
}
