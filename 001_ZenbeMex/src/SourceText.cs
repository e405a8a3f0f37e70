/// <summary>
/// Read-only wrapper around a single string given to the constructor.
/// </summary>
internal sealed class SourceText : AbstractBase2
{
    private readonly string value;

    public SourceText(string text)
    {
        value = text;
    }

    public string GetValue()
    {
        return value;
    }
}
