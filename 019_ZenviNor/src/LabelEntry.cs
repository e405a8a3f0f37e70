/// <summary>
/// Plain holder for two strings and a FormatCategory, each with a get/set pair. Being a struct, it
/// is copied on assignment, so setting a value on a copy leaves the original unchanged.
/// </summary>
internal struct LabelEntry
{
    private string _primaryText;
    private string _secondaryText;
    private FormatCategory _dataValue;

    public string GetPrimaryText()
    {
        return _primaryText;
    }

    public void SetPrimaryText(string value)
    {
        _primaryText = value;
    }

    public string GetSecondaryText()
    {
        return _secondaryText;
    }

    public void SetSecondaryText(string value)
    {
        _secondaryText = value;
    }

    public FormatCategory GetDataValue()
    {
        return _dataValue;
    }

    public void SetDataValue(FormatCategory value)
    {
        _dataValue = value;
    }
}
