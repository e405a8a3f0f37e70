/// <summary>
/// Holds one string fixed at construction and returns it unchanged.
/// </summary>
[StringValue]
internal sealed class NamedValue2
{
    private string text;

    public NamedValue2(string text)
    {
        this.text = text;
    }

    public string GetText()
    {
        return this.text;
    }
}
