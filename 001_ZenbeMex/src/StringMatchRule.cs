/// <summary>
/// Matches a named attribute by substring. It fails when the formatter is restricted without
/// allowing matching, when the value to find is empty, or when the attribute is absent. Otherwise
/// it checks whether the attribute text contains the secondary name, with case sensitivity chosen
/// from the primary name.
/// </summary>
internal sealed class StringMatchRule : QualifiedNameBase
{
    internal StringMatchRule(FieldContext context, string name, string value) : base(context, name, StringTable.GetString(1247618032), value)
    {
    }

    internal override bool Matches(INameTree tree, MatchContext context)
    {
        if (GetFormatter().IsRestricted() && !GetFormatter().AllowsMatching())
            return false;
        if (GetSecondaryName().Length == 0)
            return false;
        string text = tree.GetAttribute(GetPrimaryName());
        if (text == null)
            return false;
        return StringHelper.ContainsWithCase(text, GetSecondaryName(), ClassSelectorFactory.IsCaseSensitive(GetPrimaryName()));
    }
}
