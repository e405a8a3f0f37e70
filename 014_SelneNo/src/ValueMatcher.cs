/// <summary>
/// Returns 1 when any attribute of the node passes axqe and its pzb value equals the stored
/// identifier, and 2 otherwise.
/// </summary>
internal sealed class ValueMatcher : IItemLookup
{
    private readonly string identifier;

    public ValueMatcher(string identifier)
    {
        this.identifier = identifier;
    }

    public short GetItemIndex(IConfigNode node)
    {
        foreach (ecs attribute in node.GetAttributes())
        {
            if (attribute.axqe() && attribute.pzb().Equals(this.identifier)) return 1;
        }
        return 2;
    }
}
