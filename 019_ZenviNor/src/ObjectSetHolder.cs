/// <summary>
/// Exposes a collection of paper entity definitions held in a private field.
/// </summary>
internal sealed class ObjectSetHolder : RenderStateBase
{
    public ItemCollection5<PaperEntityDefinition> GetItems()
    {
        return this.items;
    }

    private ItemCollection5<PaperEntityDefinition> items;
}
