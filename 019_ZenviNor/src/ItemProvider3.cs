/// <summary>
/// Sequence of identity-property items. GetItem returns the next item, while Serialize passes the
/// next item to Accessor.GetValue, and both advance the sequence. ConvertItem returns items
/// unchanged.
/// </summary>
internal sealed class ItemProvider3 : ValueSequence<IIdentityProperties>
{
    public object Serialize()
    {
        return Accessor.GetValue((IIdentityProperties)NextItem());
    }

    public IIdentityProperties GetItem()
    {
        return (IIdentityProperties)NextItem();
    }

    protected override object ConvertItem(IIdentityProperties item)
    {
        return item;
    }
}
