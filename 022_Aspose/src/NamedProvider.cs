/// <summary>
/// A NamedEntry subtype that passes its text straight to the base constructor.
/// </summary>
internal sealed class NamedProvider: NamedEntry
{
    public NamedProvider(string text): base(text)
    {
    }
}
