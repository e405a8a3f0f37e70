/// <summary>
/// Pairs a FontSpec with a text string.
/// </summary>
internal sealed class FontRun
{
    internal FontSpec Font;
    internal string Text;
}
