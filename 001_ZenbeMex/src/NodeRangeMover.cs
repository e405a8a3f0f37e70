/*
 * Copies a range of document nodes by cloning each node and inserting the clones into the tree. It
 * keeps a caller-supplied map from source nodes to their copies up to date as it goes.
 * VisitNodePair picks a strategy by how far apart the start and end nodes sit: the same parent,
 * the same grandparent, or further apart. The last case also clones the enclosing Section with its
 * headers and footers. Every clone goes through m_idGenerator.CloneTree with this instance passed
 * along. Clones inserted at a nextNode land before it, so copied runs appear ahead of their
 * originals.
 */
using System.Collections;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class NodeRangeMover : RangeVisitorBase
{
	private readonly IDictionary m_sourceToTargetNodeMap;

	private readonly ControlTracker m_idGenerator;

	private readonly MoveTracker m_cloningNodes = new MoveTracker();

	private NodeRangeMover(IDictionary sourceToTargetNodeMap, ControlTracker idGenerator)
	{
		this.m_sourceToTargetNodeMap = sourceToTargetNodeMap;
		this.m_idGenerator = idGenerator;
	}

	/// <summary>
	/// Each call uses a new instance, so m_cloningNodes starts empty for every range.
	/// </summary>
	internal static void MoveRange(Node srcStart, Node srcEnd, IDictionary sourceToTargetNodeMap, ControlTracker idGenerator, MergeMode mergeMode)
	{
		new NodeRangeMover(sourceToTargetNodeMap, idGenerator).ApplyRelation(srcStart, srcEnd, mergeMode);
	}

	protected override void VisitNodePair(Node srcStart, Node srcEnd)
	{
		CompositeNode parent = srcStart.ParentNode;
		CompositeNode parent2 = srcEnd.ParentNode;
		// When start and end share a parent, the siblings from srcStart to srcEnd are cloned in
		// front of srcStart.
		if (parent == parent2)
		{
			this.CloneRange(srcStart, srcEnd);
		}
		else if (parent.ParentNode == parent2.ParentNode)
		{
			// When the two parents share a parent, the split range is cloned including any whole
			// parents between them.
			this.CloneSplitRange(srcStart, srcEnd, includeMiddle: true);
		}
		else
		{
			CloneSectionRange(srcStart, srcEnd);
		}
	}

	private void CloneRange(Node srcStart, Node srcEnd)
	{
		this.CloneRange(srcStart, srcEnd, srcStart);
	}

	private void CloneSplitRange(Node srcStart, Node srcEnd, bool includeMiddle)
	{
		CompositeNode parentNode = srcStart.ParentNode;
		CompositeNode parentNode2 = srcEnd.ParentNode;
		// The tail from srcStart to its parent's last child goes into a new container made by
		// CellAccess.cgsf. The head of the end's parent, up to srcEnd, is inserted before
		// srcStart.
		CompositeNode container = CellAccess.cgsf(parentNode, srcStart, m_idGenerator, this);
		this.CloneRange(srcStart, parentNode.LastChild, null, container);
		this.CloneRange(parentNode2.FirstChild, srcEnd, srcStart);
		// Whole siblings between the two parents are cloned before parentNode only when
		// includeMiddle is set and at least one such sibling exists.
		if (includeMiddle && parentNode.NextSibling != parentNode2)
		{
			this.CloneRange(parentNode.NextSibling, parentNode2.PreviousSibling, parentNode);
		}
	}

	private void CloneSectionRange(Node srcStart, Node srcEnd)
	{
		CompositeNode parentNode = srcStart.ParentNode;
		CompositeNode parentNode2 = srcEnd.ParentNode;
		CompositeNode parentNode3 = parentNode.ParentNode;
		CompositeNode parentNode4 = parentNode2.ParentNode;
		CompositeNode parentNode5 = parentNode3.ParentNode;
		CompositeNode parentNode6 = parentNode4.ParentNode;
		// The lower-level split is done first, without its middle. The enclosing section is then
		// cloned shallowly and filled with deep clones of its HeadersFooters and a new container.
		// The cast throws InvalidCastException if that ancestor isn't a Section.
		this.CloneSplitRange(srcStart, srcEnd, includeMiddle: false);
		CompositeNode node = (CompositeNode)m_idGenerator.CloneTree(parentNode5, false, this);
		foreach (HeaderFooter item in ((Section)parentNode5).HeadersFooters)
		{
			Node node2 = m_idGenerator.CloneTree(item, true, this);
			node.AppendChild(node2);
		}
		CompositeNode container = CellAccess.cgsf(parentNode3, parentNode, m_idGenerator, this);
		node.AppendChild(container);
		parentNode5.fgzc(node);
		// Siblings after the start's parent go into the new container, siblings before the end's
		// parent go before parentNode, and whole sections between the two go before parentNode5.
		// Each step is skipped when there is nothing in between.
		if (parentNode.NextSibling != null)
		{
			this.CloneRange(parentNode.NextSibling, parentNode3.LastChild, null, container);
		}
		if (parentNode2.PreviousSibling != null)
		{
			this.CloneRange(parentNode4.FirstChild, parentNode2.PreviousSibling, parentNode);
		}
		if (parentNode5.NextSibling != parentNode6)
		{
			this.CloneRange(parentNode5.NextSibling, parentNode6.PreviousSibling, parentNode5);
		}
	}

	protected override void VisitNodeRange(Node node, Node newNode)
	{
		this.CloneRange(node, newNode, node);
	}

	protected override void VisitSingleNode(Node clone)
	{
		Node node = m_idGenerator.CloneTree(clone, true, this);
		clone.fgzc(node);
	}

	protected override void VisitCellPair(Cell node, Cell newCell)
	{
		this.CloneRange(node, newCell, node);
	}

	private void CloneRange(Node formerNode, Node newNode, Node nextNode)
	{
		this.CloneRange(formerNode, newNode, nextNode, null);
	}

	private void CloneRange(Node formerNode, Node newNode, Node nextNode, CompositeNode parentForClones)
	{
		// A null parent means the clones go into nextNode's own parent, so nextNode must be
		// non-null in that case.
		if (parentForClones == null)
		{
			parentForClones = nextNode.ParentNode;
		}
		Node previousSibling;
		Node node = formerNode;
		// Walks the siblings from formerNode through newNode inclusive, reading NextSibling before
		// each deep clone is inserted. The loop always clones at least formerNode. newNode must be
		// reachable this way, or the walk reaches a null node and throws.
		do
		{
			previousSibling = node;
			node = previousSibling.NextSibling;
			Node newChild = m_idGenerator.CloneTree(previousSibling, true, this);
			parentForClones.InsertBefore(newChild, nextNode);
		}
		while (previousSibling != newNode);
	}

	internal void ReplaceNode(Node node, Node clone)
	{
		// Only keys already in the map are updated, and no new keys are added. Every node is
		// passed to m_cloningNodes either way.
		if (m_sourceToTargetNodeMap.Contains(node))
		{
			m_sourceToTargetNodeMap[node] = clone;
		}
		m_cloningNodes.ayvc(node);
	}
}
