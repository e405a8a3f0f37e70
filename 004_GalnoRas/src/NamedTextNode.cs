/// <summary>
/// Text-kind node whose text is never null, because a null constructor argument is stored as an
/// empty string.
/// </summary>
internal sealed class NamedTextNode : OptionsBase
{
    private string text;

    public NamedTextNode(string text) : base(ElementKind2.Text)
    {
        SetText(text ?? string.Empty);
    }

    public string Text()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }
}
