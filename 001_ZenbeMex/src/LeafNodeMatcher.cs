/// <summary>
/// Matches a node whose agtp() is non-null and whose parent's First() exists and has a null Root();
/// the key and alternate names are table strings.
/// </summary>
internal sealed class LeafNodeMatcher : MatcherBase
{
    public LeafNodeMatcher()
    {
    }

    internal override bool Matches(INameTree value, MatchContext context)
    {
        INameTree parent = value.agtp();
        if (parent == null)
        {
            return false;
        }

        INameTree first = parent.First();
        return first != null && first.Root() == null;
    }

    internal override string GetKeyName()
    {
        return StringTable.cgza(1247612392);
    }

    protected override string GetAltName()
    {
        return StringTable.cgza(1247612382);
    }
}
