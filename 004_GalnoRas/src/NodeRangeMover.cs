/*
 * Reacts to node moves by cloning nodes with editor.CloneNode and inserting the clones relative to
 * reference nodes, passing this instance to every clone and wrap call. MoveBetween builds one
 * mover per call and hands the two nodes to Dispatch. OnSameParentMoved picks one of three
 * strategies by how far up the tree the two run nodes' parents meet, and all range copying goes
 * through CopySiblings. RecordNodeMapping updates only keys already present in the supplied map.
 */
using System;
using System.Collections;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Math;
using ZenbeMex.Tables;

internal sealed class NodeRangeMover : NodeRelocatorBase
{
	private readonly IDictionary nodeMap;
	private readonly DocumentTreeEditor editor;
	private readonly ChangedNodeList changedNodes = new ChangedNodeList();

	private NodeRangeMover(IDictionary dictionary, DocumentTreeEditor reconciler)
	{
		this.nodeMap = dictionary;
		editor = reconciler;
	}

	internal static void MoveBetween(Node original, Node window, IDictionary equivalenceMap, DocumentTreeEditor reconciler, bool useDocstructure)
	{
		new NodeRangeMover(equivalenceMap, reconciler).Dispatch(original, window, useDocstructure);
	}

	protected override void OnSameParentMoved(Node originalRunNode, Node windowRunNode)
	{
		CompositeNode commonParent = originalRunNode.ParentNode;
		CompositeNode windowParent = windowRunNode.ParentNode;
		if (commonParent == windowParent)
		{
			// When both run nodes share a parent, the range from the original node through the
			// window node is cloned and inserted ahead of the original node.
			CopyRange(originalRunNode, windowRunNode);
		}
		else if (commonParent.ParentNode == windowParent.ParentNode)
		{
			// Parents that differ but share a grandparent are handled by SplitParents; any other
			// case is treated as a section-level split.
			SplitParents(originalRunNode, windowRunNode, true);
		}
		else
		{
			SplitSections(originalRunNode, windowRunNode);
		}
	}

	private void CopyRange(Node originalRunNode, Node windowRunNode)
	{
		CopySiblings(originalRunNode, windowRunNode, originalRunNode);
	}

	private void SplitParents(Node originalRunNode, Node windowRunNode, bool old)
	{
		CompositeNode commonParent = originalRunNode.ParentNode;
		CompositeNode windowParent = windowRunNode.ParentNode;
		// WrapChildrenUntil returns a new container, newChild, which receives the clones of the
		// original node's parent from the original node to its last child.
		CompositeNode newChild = WordNodeHelpers.WrapChildrenUntil(commonParent, originalRunNode, editor, this);
		this.CopySiblings(originalRunNode, commonParent.LastChild, null, newChild);
		// Clones of the window parent's children up to the window node are inserted before the
		// original node.
		this.CopySiblings(windowParent.FirstChild, windowRunNode, originalRunNode);
		if (old)
		{
			if (commonParent.NextSibling != windowParent)
			{
				// Only the top-level call copies the parents lying between the two; SplitSections
				// passes false and copies those ranges at section level itself.
				this.CopySiblings(commonParent.NextSibling, windowParent.PreviousSibling, commonParent);
			}
		}
	}

	private void SplitSections(Node originalRunNode, Node windowRunNode)
	{
		CompositeNode parent = originalRunNode.ParentNode;
		CompositeNode windowParent = windowRunNode.ParentNode;
		CompositeNode body = parent.ParentNode;
		CompositeNode windowBody = windowParent.ParentNode;
		CompositeNode section = body.ParentNode;
		CompositeNode windowSection = windowBody.ParentNode;
		this.SplitParents(originalRunNode, windowRunNode, false);
		// The section is cloned without its children, and its headers and footers are then
		// deep-cloned into the clone one by one.
		CompositeNode newSection = (CompositeNode)editor.CloneNode(section, false, this);
		foreach (HeaderFooter oldHf in ((Section)section).HeadersFooters)
		{
			Node newHf = editor.CloneNode(oldHf, true, this);
			newSection.AppendChild(newHf);
		}
		CompositeNode newBody = WordNodeHelpers.WrapChildrenUntil(body, parent, editor, this);
		newSection.AppendChild(newBody);
		// Insert the new section before the old one
		section.ParentNode.InsertBefore(newSection, section);
		if (parent.NextSibling != null)
		{
			this.CopySiblings(parent.NextSibling, body.LastChild, null, newBody);
		}
		if (windowParent.PreviousSibling != null)
		{
			this.CopySiblings(windowBody.FirstChild, windowParent.PreviousSibling, parent);
		}
		// Sections lying strictly between the two sections are cloned and inserted before the
		// original section.
		if (section.NextSibling != windowSection)
		{
			this.CopySiblings(section.NextSibling, windowSection.PreviousSibling, section);
		}
	}

	protected override void OnCrossParentMoved(Node leftNode, Node rightNode)
	{
		CopySiblings(leftNode, rightNode, leftNode);
	}

	protected override void OnNodeRemoved(Node node)
	{
		Node newNode = editor.CloneNode(node, true, this);
		node.ParentNode.InsertBefore(newNode, node);
	}

	private void CopySiblings(Node firstSiblingToCopy, Node lastSiblingToCopy, Node referenceNode)
	{
		this.CopySiblings(firstSiblingToCopy, lastSiblingToCopy, referenceNode, null);
	}

	/// <summary>
	/// Allows copying a sibling range relatively to the specified reference node.
	/// </summary>
	private void CopySiblings(Node firstSiblingToCopy, Node lastSiblingToCopy, Node referenceNode, CompositeNode targetParent)
	{
		if (targetParent == null)
		{
			targetParent = referenceNode.ParentNode;
		}
		Node currentNode = null;
		Node targetNode = firstSiblingToCopy;
		// The last node must be reachable from the first through NextSibling; otherwise
		// currentNode becomes null and the loop fails. The first node is always copied, even when
		// it is also the last.
		do
		{
			currentNode = targetNode;
			// NextSibling is read before the clone is inserted, so an insertion before a reference
			// node inside the range cannot redirect the walk onto the new clone.
			targetNode = currentNode.NextSibling;
			Node newNode = editor.CloneNode(currentNode, true, this);
			targetParent.InsertBefore(newNode, referenceNode);
		} while (currentNode != lastSiblingToCopy);
	}

	internal void RecordNodeMapping(Node node1, Node node2)
	{
		// Only mappings whose key is already in the map are overwritten, while node1 is passed to
		// changedNodes.acya on every call.
		if (nodeMap.Contains(node1))
		{
			nodeMap[node1] = node2;
		}
		changedNodes.acya(node1);
	}
}
