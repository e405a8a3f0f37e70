/// <summary>
/// A LayoutItem subtype with no members of its own.
/// </summary>
internal class DefaultItem : LayoutItem
{
    public DefaultItem()
    {
    }
}
