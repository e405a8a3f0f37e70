/// <summary>
/// Its constructor accepts a string but stores nothing from it.
/// </summary>
internal sealed class TextLabel : UnusedStubType
{
    public TextLabel(string text)
    {
    }
}
