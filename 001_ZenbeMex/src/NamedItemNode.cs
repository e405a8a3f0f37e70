/// <summary>
/// Named component that prefixes table strings to the context's identifier and summary, and always
/// reports itself as optional.
/// </summary>
internal sealed class NamedItemNode : NamedComponent
{
    internal NamedItemNode(ComponentSource source) : base(source)
    {
    }

    internal override string GetName()
    {
        return StringTable.GetString(1247032340) + GetContext().GetIdentifier();
    }

    internal override string GetDescription()
    {
        return StringTable.GetString(1247130987) + GetContext().GetSummary();
    }

    internal override bool IsOptional()
    {
        return true;
    }
}
