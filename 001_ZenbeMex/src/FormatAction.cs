/// <summary>
/// Passes a text and an identifier to the visited target.
/// </summary>
internal sealed class FormatAction : NodeVisitor3
{
    private readonly string text;
    private readonly int identifier;
    internal FormatAction(string text, int identifier)
    {
        this.text = text;
        this.identifier = identifier;
    }
    /// <summary>
    /// Forwards the stored text and identifier unchanged on every visit.
    /// </summary>
    internal override void Accept(INodeVisitorTarget target)
    {
        target.Visit(text, identifier);
    }
}
