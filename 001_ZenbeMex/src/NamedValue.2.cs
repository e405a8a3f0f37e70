/// <summary>
/// Pairs a label fixed at construction with text that starts null and can be replaced through the
/// Text setter overload.
/// </summary>
internal sealed class NamedValue
{
    private readonly string mLabel;

    private string mText;

    public NamedValue(string label)
    {
        mLabel = label;
    }

    public string Text()
    {
        return mText;
    }

    public void Text(string value)
    {
        mText = value;
    }


    public string Label()
    {
        return mLabel;
    }
}
