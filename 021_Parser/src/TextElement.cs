/// <summary>
/// A Text-kind item whose text is never null, because a null argument is stored as an empty string.
/// </summary>
sealed class TextElement : ReaderBase
{
    private string text;

    public TextElement(string text)
        : base(ItemKind.Text)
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
