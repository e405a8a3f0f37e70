/// <summary>
/// A copyable base that owns an SdtListItemCollection; Clone makes a memberwise copy and then gives
/// it its own cloned collection instead of sharing one.
/// </summary>
internal abstract class SdtListItemHost : CopyableBase
{
    private ZenbeMex.Markup.SdtListItemCollection listItems = new ZenbeMex.Markup.SdtListItemCollection();

    protected SdtListItemHost()
    {
    }

    internal ZenbeMex.Markup.SdtListItemCollection GetListItems()
    {
        return listItems;
    }

    internal override CopyableBase Clone()
    {
        SdtListItemHost copy = (SdtListItemHost)MemberwiseClone();
        copy.listItems = listItems.Clone();
        return copy;
    }
}
