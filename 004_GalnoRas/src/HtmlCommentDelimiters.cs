/// <summary>
/// Supplies the HTML comment opening and closing markers.
/// </summary>
internal sealed class HtmlCommentDelimiters : NamedElement
{
    internal override string GetPrefix()
    {
        return "<!--";
    }

    internal override string GetSuffix()
    {
        return "-->";
    }
}
