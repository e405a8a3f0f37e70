/*
 * A ChangeInfo that also holds an integer nesting level, which starts at zero.
 */
using GalnoRas.Comparison.Result;

internal sealed class NestedChangeInfo : ChangeInfo
{
    private int _level;

    public NestedChangeInfo()
    {
        SetLevel(0);
    }

    public int GetLevel()
    {
        return _level;
    }

    public void SetLevel(int level)
    {
        _level = level;
    }
}
