/// <summary>
/// Holds a string fixed at construction, set through a private setter and returned unchanged,
/// including null.
/// </summary>
internal sealed class TextElement : TextBase
{
    private string text;

    public TextElement(string value)
    {
        SetText( value );
    }

    public string GetText()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }
}
