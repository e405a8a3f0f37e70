/// <summary>
/// Stores a level and a label beside inherited properties. Duplicate copies both fields member by
/// member, then gives the copy the result of CloneProperties through TabStops instead of sharing
/// the original's references.
/// </summary>
internal sealed class StyleState : PropertyHolderBase
{
    private int mLevel;
    private string mLabel;

    public StyleState()
    {
    }

    internal StyleState Duplicate()
    {
        var inkInfo = (StyleState)MemberwiseClone();
        inkInfo.TabStops(CloneProperties());
        return inkInfo;
    }

    internal int GetLevel()
    {
        return mLevel;
    }

    internal void SetLevel(int value)
    {
        mLevel = value;
    }

    internal string GetLabel()
    {
        return mLabel;
    }

    internal void SetLabel(string value)
    {
        mLabel = value;
    }
}
