/// <summary>
/// Formats the text through a string-table pattern, passing its length and then the text; null or
/// empty text gives an empty string.
/// </summary>
[Label]
internal sealed class StringLengthDisplay
{
    private string text;

    public StringLengthDisplay(string text)
    {
        this.text = text;
    }

    public override string ToString()
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        return string.Format(StringTable.GetString(1522663558), text.Length, text);
    }
}
