internal sealed partial class TypedItem
    : Transformer
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetLevel()
    {
        return -8;
    }

    /// <summary>
    /// Copies only when source is a TypedItem, passing its weight and count to a new instance; any
    /// other Transformer gives false with newObject null.
    /// </summary>
    protected override bool TryCreate(Transformer source, out Transformer newObject)
    {
        newObject = null;
        TypedItem p = source as TypedItem;

        if (p == null)
        {
            return false;
        }

        newObject = new TypedItem(p.GetWeight(), p.GetCount());

        return true;
    }

    protected override bool TryCreate(int arrayCode, double value, int index, out Transformer newObject)
    {
        newObject = null;

        // Creates an item from value and index only when arrayCode equals this type's level, -8.
        if (arrayCode != this.GetLevel())
        {
            return false;
        }

        newObject = new TypedItem(value, index);

        return true;
    }
}
