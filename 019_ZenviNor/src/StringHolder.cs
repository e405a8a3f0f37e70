/// <summary>
/// Wraps one mutable string; GetValue returns the current text, so SetText changes later GetValue
/// results.
/// </summary>
internal sealed class StringHolder : PropertyBase
{
    private string text;

    public StringHolder(string value)
    {
        text = value;
    }

    public override object GetValue()
    {
        return text;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }
}
