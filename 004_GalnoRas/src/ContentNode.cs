/// <summary>
/// Text-kind node holding a string; null input is stored as empty, so Content never returns null.
/// </summary>
internal sealed class ContentNode : OptionsBase
{
    private string content;

    public ContentNode(string text) : base(ElementKind2.Text)
    {
        SetContent(text ?? string.Empty);
    }

    public string Content()
    {
        return content;
    }

    private void SetContent(string text)
    {
        content = text;
    }
}
