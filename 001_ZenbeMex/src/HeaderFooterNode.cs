/*
 * Layout node holding a HeaderFooterType. A WriterVisitor gets bndm(type), then each child in
 * order, then bndx(). A NodeVisitor4 sees this node first and then each child.
 */
using ZenbeMex;

internal sealed class HeaderFooterNode : LayoutNode
{
	private readonly HeaderFooterType headerFooterType;

	public HeaderFooterNode(HeaderFooterType headerFooterType)
		: base(null)
	{
		this.headerFooterType = headerFooterType;
	}

	public override void Accept(WriterVisitor visitor)
	{
		visitor.bndm(headerFooterType);
		foreach (LayoutNode child in afal())
		{
			child.Accept(visitor);
		}
		visitor.bndx();
	}

	public override void Accept(NodeVisitor4 visitor)
	{
		visitor.Visit(this);
		foreach (LayoutNode child in afal())
		{
			child.Accept(visitor);
		}
	}
}
