/// <summary>
/// Mutable record of a style section: a title, hidden and enabled flags, an array of StateRecord
/// entries, and a start and end index. Entries start as an empty array and both indices start at
/// -1. SetEntries stores the given array reference, so later changes to that array show through.
/// GetValue always returns 2 as this provider's byte value.
/// </summary>
internal sealed class StyleSection : ByteValueProvider
{
    private string _title;
    private bool _isHidden;
    private bool _isEnabled;
    private StateRecord[] _entries = new StateRecord[0];
    private int _startIndex = -1;
    private int _endIndex = -1;

    public StyleSection() 
    {
    }

    public string GetTitle()
    {
        return _title;
    }

    public void SetTitle(string value)
    {
        _title = value;
    }

    public bool GetIsHidden()
    {
        return _isHidden;
    }

    public void SetIsHidden(bool value)
    {
        _isHidden = value;
    }

    public bool GetIsEnabled()
    {
        return _isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        _isEnabled = value;
    }

    public StateRecord[] GetEntries()
    {
        return _entries;
    }

    public void SetEntries(StateRecord[] value)
    {
        _entries = value;
    }

    public int GetStartIndex()
    {
        return _startIndex;
    }

    public void SetStartIndex(int value)
    {
        _startIndex = value;
    }

    public int GetEndIndex()
    {
        return _endIndex;
    }

    public void SetEndIndex(int value)
    {
        _endIndex = value;
    }

    public override byte GetValue()
    {
        return 2;
    }
}
