/// <summary>
/// Returns 1 when the node's GetName6 value equals elementName ignoring case, and 2 otherwise. A
/// node that does not implement IScopedConfig causes a NullReferenceException.
/// </summary>
internal sealed class NameMatchScorer : IItemLookup
{
    private readonly string elementName;

    public NameMatchScorer(string elementName)
        : base()
    {
        this.elementName = elementName;
    }

    public short GetItemIndex(IConfigNode a)
    {
        if ((a as IScopedConfig).GetName6().Equals(this.elementName, global::System.StringComparison.OrdinalIgnoreCase))
        {
            return 1;
        }

        return 2;
    }
}
