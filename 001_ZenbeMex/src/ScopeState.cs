/// <summary>
/// Mutable holder for a flag, a depth and two IntersectionList references, with plain getters and
/// setters; the constructor assigns every field through those setters.
/// </summary>
internal sealed class ScopeState
{
    bool flag;
    int depth;
    IntersectionList firstItem;
    IntersectionList secondItem;

    internal ScopeState(bool flagValue, int depthValue, IntersectionList first, IntersectionList second)
    {
        SetFlag(flagValue);
        SetDepth(depthValue);
        SetFirstItem(first);
        SetSecondItem(second);
    }

    /// <summary>
    /// Starts with the flag false, depth 0 and both lists null.
    /// </summary>
    internal static ScopeState CreateEmpty()
    {
        return new ScopeState(false, 0, null, null);
    }

    internal bool GetFlag()
    {
        return flag;
    }
    internal void SetFlag(bool value)
    {
        flag = value;
    }

    internal int GetDepth()
    {
        return depth;
    }
    internal void SetDepth(int value)
    {
        depth = value;
    }

    internal IntersectionList GetFirstItem()
    {
        return firstItem;
    }
    internal void SetFirstItem(IntersectionList value)
    {
        firstItem = value;
    }

    internal IntersectionList GetSecondItem()
    {
        return secondItem;
    }
    internal void SetSecondItem(IntersectionList value)
    {
        secondItem = value;
    }
}
