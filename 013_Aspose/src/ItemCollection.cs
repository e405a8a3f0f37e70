/// <summary>
/// A Collection of ResourceOwner items, adding nothing to the base behaviour.
/// </summary>
internal sealed class ItemCollection : System.Collections.ObjectModel.Collection<ResourceOwner>
{
    public ItemCollection()
    {
    }
}
