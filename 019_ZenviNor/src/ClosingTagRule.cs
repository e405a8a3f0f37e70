/// <summary>
/// Never reports ready. TryRead needs non-empty entry and name stacks and succeeds only when the
/// popped top name contains a resource-string marker; it then pops one entry and installs a fresh
/// ParseToken formatter. The name is consumed even when the check fails.
/// </summary>
internal sealed class ClosingTagRule
    : IReadinessChecker
{
    public bool IsReady()
    {
        return false;
    }

    public bool TryRead(ParseState3 state, ref HandlerChain chain)
    {
        if (state.GetEntries() is null)
        {
            return false;
        }
        else if (state.GetEntries().Count <= 0)
        {
            return false;
        }
        else if (state.GetNames() is null || state.GetNames().Count <= 0)
        {
            return false;
        }

        if (!state.GetNames().Pop().Contains(ResourceStrings2.GetString(-923316977)))
        {
            return false;
        }

        state.GetEntries().Pop();
        state.SetFormatter(new ParseToken());
        return true;
    }
}
