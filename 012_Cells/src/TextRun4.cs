/// <summary>
/// Pairs a name with a FontSpec target.
/// </summary>
internal sealed class TextRun4
{
    internal TextRun4()
    {
    }

    internal string Name;
    internal FontSpec Target;
}
