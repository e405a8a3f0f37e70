/// <summary>
/// Matches only when the name equals one string-table entry and the stack's top item is a
/// StreamWrapper.
/// </summary>
internal sealed class PrefixedNameMatcher : StringMatcherBase
{
    public PrefixedNameMatcher()
    {
    }

    public override bool Matches(string name, MarkedStack stack)
    {
        return name == StringTable.GetString(1522928160) && stack.IsTopOfType<StreamWrapper>();
    }
}
