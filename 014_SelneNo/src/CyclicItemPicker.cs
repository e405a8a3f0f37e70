/// <summary>
/// Maps a one-based code to a name in the source's name list and wraps around the list length that
/// was counted at construction.
/// </summary>
internal sealed class CyclicItemPicker : FontSourceReader
{
    private int _count;

    public CyclicItemPicker(CachedObject scale) : base(scale)
    {
        _count = GetSource().GetNames().Count;
    }

    public override string GetNameForCode(int fieldValue)
    {
        if (_count == 0)
        {
            return string.Empty;
        }
        // With 3 names, codes 1, 2 and 3 give indices 0, 1 and 2, and code 4 wraps to 0.
        fieldValue = fieldValue % _count;
        if (fieldValue == 0)
        {
            fieldValue = _count - 1;
        }
        else
        {
            fieldValue--;
        }
        return GetSource().GetNames()[fieldValue];
    }
}
