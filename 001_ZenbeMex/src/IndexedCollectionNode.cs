/// <summary>
/// Layout node tagged with an index fixed at construction. AcceptWriter first passes that index to
/// the visitor's bndm, then lets each indexed child accept the visitor in order. AcceptVisitor
/// visits this node before its afal() children.
/// </summary>
internal sealed class IndexedCollectionNode : LayoutNode
{
	#region member variables
	private readonly int nodeIndex;
	#endregion

	public IndexedCollectionNode(int nodeType, PropertyBag3 document)
		: base(document)
	{
		nodeIndex = nodeType;
	}

	#region Methods
	public int GetNodeIndex()
	{
		return nodeIndex;
	}
	/// <summary>
	/// Accepts a visitor.
	/// </summary>
	/// <param name="visitor">The visitor that will visit the node.</param>
	public override void AcceptWriter(WriterVisitor visitor)
	{
		visitor.bndm(GetNodeIndex());

		for (int length = 0; length < afal().Count; length++)
		{
			this[length].AcceptWriter(visitor);
		}
	}

	public override void AcceptVisitor(NodeVisitor4 iDocVisitor)
	{
		iDocVisitor.Visit(this);

		foreach (LayoutNode node in afal())
			node.AcceptVisitor(iDocVisitor);
	}
	#endregion
}
