/// <summary>
/// Holds a start and an offset, with absolute values as their sum. A zero start counts as unset, so
/// the effective forms use qma.d instead.
/// </summary>
internal sealed class StoryPosition
{
    private int start;
    private int offset;

    /// <summary>
    /// mainTextStory becomes start and footnoteStory becomes offset.
    /// </summary>
    internal StoryPosition(int mainTextStory, int footnoteStory) 
    { 
        SetStart(mainTextStory);
        SetOffset(footnoteStory);
    }

    internal StoryPosition(StoryPosition rhs)
    {
        SetStart(rhs.GetStart());
        SetOffset(rhs.GetOffset());
    }

    internal int GetStart()
    {
        return start;
    }

    internal void SetStart(int value)
    {
        start = value;
    }

    internal int GetEffectiveStart()
    {
        if (GetStart() != 0)
            return GetStart();
        else
            return qma.d;
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal void SetOffset(int value)
    {
        offset = value;
    }

    internal int GetAbsoluteStart()
    {
        return GetOffset() + GetStart();
    }

    /// <summary>
    /// Offset 10 with start 0 gives 10 + qma.d, while start 5 gives 15.
    /// </summary>
    internal int GetAbsoluteEffectiveStart()
    {
        return GetOffset() + GetEffectiveStart();
    }
}
