/// <summary>
/// Decides whether a Drawable is a leaf by passing a fresh visitor, initially set to true, to
/// drawable.aaec. Visiting any of the nine overridden node types (shape, drawing shape, border,
/// text anchor, anchored point, positioned text, caption, hyperlink or placed line) sets the answer
/// to false.
/// </summary>
internal sealed class TerminalChecker : INodeVisitor2
{
	private bool isLeaf;

	private TerminalChecker()
	{
		this.isLeaf = true;
	}

	public static bool IsLeaf(Drawable drawable)
	{
		TerminalChecker checker = new TerminalChecker();
		drawable.aaec(checker);
		return checker.isLeaf;
	}

	public override void Visit(ShapeNode2 node)
	{
		this.MarkNotLeaf();
	}

	public override void Visit(DrawingShape node)
	{
		this.MarkNotLeaf();
	}

	public override void Visit(Border3 node)
	{
		this.MarkNotLeaf();
	}

	public override void Visit(TextAnchor2 node)
	{
		this.MarkNotLeaf();
	}

	public override void Visit(AnchoredPoint node)
	{
		this.MarkNotLeaf();
	}

	public override void Visit(PositionedTextNode node)
	{
		this.MarkNotLeaf();
	}

	public override void Visit(Caption2 node)
	{
		this.MarkNotLeaf();
	}

	public override void Visit(Hyperlink2 node)
	{
		this.MarkNotLeaf();
	}

	public override void Visit(PlacedTextLine node)
	{
		this.MarkNotLeaf();
	}

	private void MarkNotLeaf()
	{
		this.isLeaf = false;
	}
}
