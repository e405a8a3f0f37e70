/// <summary>
/// Matches only when the command's owner exists with GetParent equal to NodeKind2.Attribute, and no
/// node in the chain starting at command.GetLast() and followed through GetLast has GetParent equal
/// to NodeKind2.Attribute.
/// </summary>
internal sealed class SingleLevelMatcher : NamedDicomElementBase
{
    public SingleLevelMatcher() : base(StringTable.GetString(1522945667))
    {
    }

    public override bool Matches(IScopedConfig command, string paramName)
    {
        if ((command.GetOwner() == null) || (command.GetOwner().GetParent() != NodeKind2.Attribute))
        {
            return false;
        }

        for (IConfigNode element = command.GetLast(); element != null; element = element.GetLast())
        {
            if (element.GetParent() == NodeKind2.Attribute)
            {
                return false;
            }
        }

        return true;
    }
}
