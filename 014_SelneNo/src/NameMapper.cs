/// <summary>
/// Matches a name against the stack. A null name or an unlisted name returns false. Each of three
/// groups of string-table names returns the stack's IsOfTypeAt result for ByteText and KeyHolder at
/// its own index: 0 for the first group, 1 for the second and 2 for the third.
/// </summary>
internal sealed class NameMapper : StringMatcherBase
{
    public NameMapper()
    {
    }

    public override bool Matches(string name, MarkedStack stack)
    {
        if (name == null)
        {
            return false;
        }

        if (name == StringTable.GetString(1522895048)
            || name == StringTable.GetString(1522692656)
            || name == StringTable.GetString(1522692642)
            || name == StringTable.GetString(1522928160))
        {
            return stack.IsOfTypeAt<ByteText, KeyHolder>(0);
        }

        if (name == StringTable.GetString(1522799207)
            || name == StringTable.GetString(1523040359))
        {
            return stack.IsOfTypeAt<ByteText, KeyHolder>(1);
        }

        if (name == StringTable.GetString(1523040381)
            || name == StringTable.GetString(1522692678))
        {
            return stack.IsOfTypeAt<ByteText, KeyHolder>(2);
        }

        return false;
    }
}
