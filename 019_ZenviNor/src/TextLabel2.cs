/// <summary>
/// Holds a text string, initially null, through a getter and setter.
/// </summary>
internal sealed class TextLabel2 : SectionState
{
    private string text = null;

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }
}
