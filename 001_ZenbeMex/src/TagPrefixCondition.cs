/// <summary>
/// Matches a node whose attribute equals the argument or starts with it followed by a separator.
/// </summary>
internal sealed class TagPrefixCondition : FieldDescriptorBase2
{
    internal TagPrefixCondition(FieldContext6 context, string name, string argument) : base(context, name, StringTable2.Lookup(-2076439873), argument)
    {
    }

    /// <summary>
    /// Checks in order: the source restriction, whether the attribute is present, exact equality
    /// with the argument, then whether the attribute starts with the argument plus a separator
    /// string. ChildNode.IsCaseInsensitive on the attribute name decides case handling for both
    /// comparisons.
    /// </summary>
    internal override bool Matches(INode2 node, MatchContext context)
    {
        if (GetSource().HasRestriction() && !GetSource().AllowsMatch())
            return false;

        string title1 = node.GetAttribute(GetName());
        if (title1 == null)
            return false;

        if (ChildNode.IsCaseInsensitive(GetName()))
        {
            if (StringHelper.EqualsIgnoreCase(title1, GetArgument()))
                return true;
        }
        else if (title1 == GetArgument())
        {
            return true;
        }

        string href = GetArgument() + StringTable2.Lookup(-2076875419);
        // A shorter attribute cannot hold the prefix, and this check keeps Substring from throwing
        // ArgumentOutOfRangeException.
        if (title1.Length < href.Length)
            return false;

        string prefix = title1.Substring(0, href.Length);
        if (ChildNode.IsCaseInsensitive(GetName()))
            return StringHelper.EqualsIgnoreCase(prefix, href);
        else
            return prefix == href;
    }
}
