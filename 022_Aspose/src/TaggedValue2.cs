/// <summary>
/// Holds a number, a text and a nested descriptor collection side by side. The collection starts
/// empty, the text starts null and the number starts at zero, and the setters store any value
/// without checks.
/// </summary>
internal sealed class TaggedValue2
{
    private long _numericValue;

    private string _textValue;

    private DescriptorCollection _nestedValue;

    public TaggedValue2()
    {
        _nestedValue = new DescriptorCollection();
    }

    public long GetNumericValue()
    {
        return _numericValue;
    }

    public void SetNumericValue(long value)
    {
        _numericValue = value;
    }

    public string GetTextValue()
    {
        return _textValue;
    }

    public void SetTextValue(string value)
    {
        _textValue = value;
    }

    public DescriptorCollection GetNestedValue()
    {
        return _nestedValue;
    }

    public void SetNestedValue(DescriptorCollection value)
    {
        _nestedValue = value;
    }
}
