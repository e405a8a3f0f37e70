/// <summary>
/// Matches when the config's owner has parent kind NodeKind2.bollw and no node reached through the
/// GetPrevious chain has that parent. As a result, only the first such node in the chain matches.
/// </summary>
internal sealed class TopLevelRule : NamedDicomElementBase
{
    public TopLevelRule()
        : base(StringTable.GetString(1522945994))
    {
    }

    public override bool Matches(IScopedConfig config, string name)
    {
        if (config.GetOwner() == null || config.GetOwner().GetParent() != NodeKind2.bollw)
        {
            return false;
        }

        for (IConfigNode node = config.GetPrevious(); node != null; node = node.GetPrevious())
        {
            if (node.GetParent() == NodeKind2.bollw)
            {
                return false;
            }
        }

        return true;
    }
}
