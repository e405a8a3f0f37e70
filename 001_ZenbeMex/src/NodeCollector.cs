/*
 * Splits a group shape's tree in two by node flags. One visitor pass records each node whose flags
 * share a bit with the requested ones, without descending into it. It also records every node of
 * the listed leaf kinds as an other node. ExtractNodes detaches the matches and clones the group,
 * so the clone holds everything except the matches. It then strips the recorded other nodes from
 * the original and puts the matches back. The original ends up holding the matches, in slot 1, and
 * the clone holds the rest, in slot 0.
 */
using System;
using System.Collections.Generic;

internal sealed class NodeCollector : NodeVisitor2 {
	private readonly NodeFlags flags;
	/// <summary>
	/// Created empty for each collector and handed to group.Clone.
	/// </summary>
	private readonly Dictionary<Object, Object> cloneMap;
	private readonly System.Collections.Generic.List<LayoutNode2> otherNodes = new System.Collections.Generic.List<LayoutNode2>();
	private readonly System.Collections.Generic.List<LayoutNode2> matchingNodes = new System.Collections.Generic.List<LayoutNode2>();
	private NodeCollector(NodeFlags nodeFlags) {
				this.flags = nodeFlags;
		this.cloneMap = new Dictionary<Object, Object>();
	}
	internal static GroupShape4[] ExtractNodes(GroupShape4 group, NodeFlags nodeFlags) {
				NodeCollector collector = new NodeCollector(nodeFlags);
		group.Accept(collector);
		int i;
		GroupShape4[] result = new GroupShape4[2];
		// With no match, the group comes back unchanged in slot 0 and slot 1 is null.
		if (collector.matchingNodes.Count == 0) {
			result[0] = group;
			result[1] = null;
		} else {
			// Parents are kept before detaching so each match can be put back under the same
			// parent afterwards.
			CompositeNode4[] parents = new CompositeNode4[collector.matchingNodes.Count];
			for (i = 0; i < collector.matchingNodes.Count; i++) {
				LayoutNode2 node = collector.matchingNodes[i];
				parents[i] = (CompositeNode4)node.GetParent();
				parents[i].RemoveChildAt(parents[i].IndexOfChild(node));
			}
			// The clone is taken while the matches are detached, which is what keeps them out of
			// it.
			result[0] = (GroupShape4)(object)group.Clone(collector.cloneMap);
			RemoveFromParents(collector.otherNodes);
			for (int j = 0; j < collector.matchingNodes.Count; j++) {
				// AppendChild puts each match at the end of its parent rather than at its old
				// index.
				parents[j].AppendChild(collector.matchingNodes[j]);
			}
			result[1] = group;
		}
		return result;
	}
	private static void RemoveFromParents(System.Collections.Generic.IList<LayoutNode2> nodes) {
				foreach (LayoutNode2 node in nodes) {
			// Nodes with no parent, or no longer found under it, are skipped.
			if (node != null && node.GetParent() != null) {
				int index = node.GetParent().IndexOfChild(node);
				if (index >= 0) {
					node.GetParent().RemoveChildAt(index);
				}
			}
		}
	}
	/// <summary>
	/// Returning false stops descent, so nodes inside a match are never recorded on their own; true
	/// continues into non-matching composites.
	/// </summary>
	public override bool Visit(CompositeNode6 node) {
				if ((this.flags & node.GetFlags()) != 0) {
			matchingNodes.Add((LayoutNode2)node);
			return false;
		}
		return true;
	}
	public override void Visit(ObjectRecord node) {
				otherNodes.Add((LayoutNode2)node);
	}
	public override void Visit(ChartOptions node) {
				otherNodes.Add((LayoutNode2)node);
	}
	public override void Visit(InlineObject node) {
				otherNodes.Add((LayoutNode2)node);
	}
	public override void Visit(BlockNodeSource node) {
				otherNodes.Add((LayoutNode2)node);
	}
	public override void Visit(PositionedText node) {
				otherNodes.Add((LayoutNode2)node);
	}
	public override void Visit(ClusterRun node) {
				otherNodes.Add((LayoutNode2)node);
	}
	public override void Visit(ImageNode2 node) {
				otherNodes.Add((LayoutNode2)node);
	}
	public override void Visit(ChangeTarget node) {
				otherNodes.Add((LayoutNode2)node);
	}
	public override void Visit(DrawingShape node) {
				otherNodes.Add((LayoutNode2)node);
	}
}
