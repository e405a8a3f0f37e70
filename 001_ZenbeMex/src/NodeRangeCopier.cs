/*
 * Copies a range of document nodes in place. Each node is cloned through cloner.eitp, and the
 * clones are inserted before a reference node. CopyRange starts the base-class walk with bdio,
 * which calls the overrides here. CopyBetween picks one of three strategies from where start and
 * end sit in the tree: under the same parent, under parents sharing a grandparent, or in different
 * sections. The cloner receives this copier, so RecordMapping can keep nodeMap pointing at copies.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class NodeRangeCopier : faa
{
	private readonly System.Collections.IDictionary nodeMap;

	private readonly tyf cloner;

	private readonly bwu recordedNodes = new bwu();

	private NodeRangeCopier(System.Collections.IDictionary map, tyf nodeCloner)
	{
		nodeMap = map;
		cloner = nodeCloner;
	}

	internal static void CopyRange(Node start, Node end, System.Collections.IDictionary map, tyf nodeCloner, joo options)
	{
		new NodeRangeCopier(map, nodeCloner).bdio(start, end, options);
	}

	protected override void CopyBetween(Node start, Node end)
	{
		CompositeNode startParent = start.ParentNode;
		CompositeNode endParent = end.ParentNode;
		if (startParent == endParent)
		{
			CopyWithinParent(start, end);
		}
		else if (startParent.ParentNode == endParent.ParentNode)
		{
			// Parents with the same grandparent, such as paragraphs in one body, also need the
			// siblings between them copied.
			CopyAcrossParents(start, end, true);
		}
		else
		{
			CopyAcrossSections(start, end);
		}
	}

	private void CopyWithinParent(Node start, Node end)
	{
		InsertCopies(start, end, start);
	}

	private void CopyAcrossParents(Node start, Node end, bool copyMiddle)
	{
		CompositeNode startParent = start.ParentNode;
		CompositeNode endParent = end.ParentNode;
		// The wrapper takes the copies of start through the end of its parent; the copies of the
		// end parent's first children go before start.
		CompositeNode wrapper = NodeHelper2.WrapChildrenUntil(startParent, start, cloner, this);
		InsertCopies(start, startParent.LastChild, null, wrapper);
		InsertCopies(endParent.FirstChild, end, start);
		if (copyMiddle && (startParent.NextSibling != endParent))
		{
			// The middle step is skipped when the two parents are adjacent, because there is
			// nothing between them.
			InsertCopies(startParent.NextSibling, endParent.PreviousSibling, startParent);
		}
	}

	/// <summary>
	/// Needs three levels above both nodes (parent, body, section), and startSection must be a
	/// Section for the cast to succeed.
	/// </summary>
	private void CopyAcrossSections(Node start, Node end)
	{
		CompositeNode startParent = start.ParentNode;
		CompositeNode endParent = end.ParentNode;
		CompositeNode startBody = startParent.ParentNode;
		CompositeNode endBody = endParent.ParentNode;
		CompositeNode startSection = startBody.ParentNode;
		CompositeNode endSection = endBody.ParentNode;
		CopyAcrossParents(start, end, false);
		// A shallow section copy gets deep copies of every header and footer, then a wrapped body,
		// before it is placed with fhfw.
		CompositeNode sectionCopy = (CompositeNode)cloner.eitp(startSection, false, this);
		foreach (HeaderFooter headerFooter in ((Section)startSection).HeadersFooters)
		{
			Node child = cloner.eitp(headerFooter, true, this);
			sectionCopy.AppendChild(child);
		}
		CompositeNode bodyCopy = NodeHelper2.WrapChildrenUntil(startBody, startParent, cloner, this);
		sectionCopy.AppendChild(bodyCopy);
		startSection.fhfw(sectionCopy);
		if (startParent.NextSibling != null)
		{
			// Paragraph-level siblings after the start parent go into the copied body; those
			// before the end parent go before the start parent.
			InsertCopies(startParent.NextSibling, startBody.LastChild, null, bodyCopy);
		}
		if (endParent.PreviousSibling != null)
		{
			InsertCopies(endBody.FirstChild, endParent.PreviousSibling, startParent);
		}
		if (startSection.NextSibling != endSection)
		{
			// Whole sections lying between the two sections are copied before startSection.
			InsertCopies(startSection.NextSibling, endSection.PreviousSibling, startSection);
		}
	}

	protected override void CopyNodeRange(Node start, Node end)
	{
		InsertCopies(start, end, start);
	}

	protected override void CopyNode(Node node)
	{
		Node copy = cloner.eitp(node, true, this);
		node.fhfw(copy);
	}

	protected override void CopyCellRange(Cell start, Cell end)
	{
		InsertCopies(start, end, start);
	}

	private void InsertCopies(Node start, Node end, Node reference)
	{
		InsertCopies(start, end, reference, null);
	}

	/// <summary>
	/// Copies start, then each following sibling, up to and including end. End must be reached
	/// through NextSibling from start. With no explicit parent, the clones go into the reference's
	/// parent. Next is read before each insert, so clones placed before the range never enter the
	/// walk.
	/// </summary>
	private void InsertCopies(Node start, Node end, Node reference, CompositeNode parent)
	{
		if (parent == null)
		{
			parent = reference.ParentNode;
		}
		Node current = null;
		Node next = start;
		do
		{
			current = next;
			next = current.NextSibling;
			Node child = cloner.eitp(current, true, this);
			parent.InsertBefore(child, reference);
		}
		while (!object.ReferenceEquals(current, end));
	}

	/// <summary>
	/// An existing nodeMap entry is replaced only if the source is already a key, so no new keys
	/// are added; every source is still added to recordedNodes.
	/// </summary>
	internal void RecordMapping(Node source, Node copy)
	{
		if (nodeMap.Contains(source))
		{
			nodeMap[source] = copy;
		}
		recordedNodes.amxq(source);
	}
}
