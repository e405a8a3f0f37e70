/// <summary>
/// Supplies a fresh CloneableItemList from the overridable CreateDefault.
/// </summary>
internal class ObjectFactory9
{
    public ObjectFactory9()
    {
        /* Empty stub */
    }

    public virtual CloneableItemList CreateDefault()
    {
        return new CloneableItemList();
    }
}
