// noinspection ALL
// ReSharper disable All
#pragma warning disable 1591
[TagAttribute]
internal sealed class TextHolder2
{
    /// <summary>
    /// Set only by the constructor, so the text never changes afterwards.
    /// </summary>
    private string text;

    public TextHolder2(string text) => this.text = text;

    public string GetText() => this.text;
}
