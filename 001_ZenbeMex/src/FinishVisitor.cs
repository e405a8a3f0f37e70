/// <summary>
/// Writes an empty line to the HTML writer when visited.
/// </summary>
internal sealed class FinishVisitor : TreeNode3
{
    public FinishVisitor() { }

    internal override void Accept(HtmlStreamWriter writer)
    {
        writer.WriteEmptyLine();
    }
}
