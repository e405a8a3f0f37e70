/// <summary>
/// Holds a text string paired with a FontRun, and lets callers read, replace or extend the text
/// through getter and setter methods.
/// </summary>
internal sealed class TextBinding
{
    private string text;
    private FontRun source;

    internal TextBinding(string text, FontRun source)
    {
        SetText(text);
        SetSource(source);
    }

    internal void AppendText(string value)
    {
        // C# string concatenation treats null as empty, so a null current text or value yields a
        // string rather than throwing.
        SetText(GetText() + value);
    }

    internal string GetText()
    {
        return text;
    }

    internal void SetText(string value)
    {
        text = value;
    }

    internal FontRun GetSource()
    {
        return source;
    }

    internal void SetSource(FontRun value)
    {
        source = value;
    }
}
