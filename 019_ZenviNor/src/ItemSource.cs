/// <summary>
/// Holds a collection of pending entity definitions and returns it unchanged from GetPendingItems.
/// </summary>
internal sealed class ItemSource : RenderStateBase
{
    private ItemCollection5<EntityDefinition> pendingItems;

    public ItemCollection5<EntityDefinition> GetPendingItems()
    {
        return this.pendingItems;
    }
}
