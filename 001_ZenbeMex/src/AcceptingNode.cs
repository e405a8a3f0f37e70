/// <summary>
/// Node type whose Accept hands itself to the visitor's abcb method.
/// </summary>
internal sealed class AcceptingNode : ICommentNode
{
	internal AcceptingNode(DocumentNode2 font)
		: base(font)
	{
	}

	internal override void Accept(NodeVisitor visitor)
	{
		visitor.abcb(this);
	}
}
