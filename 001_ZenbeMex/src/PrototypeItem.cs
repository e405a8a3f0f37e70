/// <summary>
/// Cloneable item whose CreateEmpty override returns a fresh PrototypeItem.
/// </summary>
internal sealed class PrototypeItem : CloneableBase
{
    public PrototypeItem()
    {
    }

    internal override CellClone CreateEmpty()
    {
        return new PrototypeItem();
    }
}
