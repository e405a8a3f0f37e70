/*
 * Builds a standalone copy of the nodes a field spans and a NodeRange over that copy. The
 * constructor takes the field's range and finds the nodes at its start and end points. It then
 * clones the subtree under their common ancestor, keeping only the children from the start branch
 * through the end branch. A RangeNodes instance is passed as the replacer to every shallow clone,
 * and the new range is built from what it reports afterwards. When the field range is at a
 * boundary, an empty range is used and nothing is cloned.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed partial class FieldRangeResolver
{
	private readonly NodeRange range;

	private readonly Node clonedRoot;

	private FieldRangeResolver(Field field)
	{
		NodeRange fieldRange = field.fevw();
		if (fieldRange.AtBoundary())
		{
			// clonedRoot stays null on this path.
			range = NodeRange.Empty;
			return;
		}
		Node start = fieldRange.StartPoint().dczu();
		Node end = fieldRange.EndPoint().dczu();
		RangeNodes rangeNodes = new RangeNodes(start, end);
		clonedRoot = CloneRange(start, end, rangeNodes);
		range = new NodeRange(rangeNodes.dxty(), false, rangeNodes.dxtz(), false);
	}

	internal static FieldRangeResolver Create(Field field)
	{
		return new FieldRangeResolver(field);
	}

	private static Node CloneRange(Node start, Node end, INodeReplacer replacer)
	{
		Node commonAncestor = Node.fgzf(start, end);
		UniqueSet<Node> startAncestors = CollectAncestors(start, commonAncestor);
		UniqueSet<Node> endAncestors = CollectAncestors(end, commonAncestor);
		return CloneBranch(commonAncestor, startAncestors, endAncestors, replacer);
	}

	private static UniqueSet<Node> CollectAncestors(Node node, Node stopAt)
	{
		UniqueSet<Node> ancestors = new UniqueSet<Node>();
		// Both the node itself and stopAt are included; if stopAt is never reached, the walk
		// continues to the root.
		for (Node current = node; current != null; current = current.ParentNode)
		{
			ancestors.Add(current);
			if (current == stopAt)
			{
				break;
			}
		}
		return ancestors;
	}

	private static Node CloneBranch(Node node, UniqueSet<Node> startAncestors, UniqueSet<Node> endAncestors, INodeReplacer replacer)
	{
		Node clone = node.ajiz(false, replacer);
		if (node.IsComposite)
		{
			CompositeNode compositeNode = (CompositeNode)node;
			CompositeNode compositeClone = (CompositeNode)clone;
			// A null startAncestors means the start has already been passed in this branch, so
			// copying begins at the first child. Example: for children A, B on the start path, C,
			// D on the end path, and E, the loop skips A, recurses into B with only the start set,
			// deep-clones C, recurses into D with only the end set, and then stops, so E is
			// dropped.
			bool copying = startAncestors == null;
			for (Node child = compositeNode.FirstChild; child != null; child = child.NextSibling)
			{
				if (copying)
				{
					if (endAncestors != null && endAncestors.ehts(child))
					{
						compositeClone.fcnz(CloneBranch(child, null, endAncestors, replacer));
						break;
					}
					compositeClone.fcnz(child.Clone(true));
				}
				else if (startAncestors.ehts(child))
				{
					compositeClone.fcnz(CloneBranch(child, startAncestors, null, replacer));
					copying = true;
				}
			}
		}
		return clone;
	}

	internal NodeRange GetResult()
	{
		return range;
	}

	private sealed partial class RangeNodes : INodeReplacer
	{
		private Node startClone;

		private Node endClone;

		private readonly Node start;

		private readonly Node end;

		public RangeNodes(Node start, Node end)
		{
			this.start = start;
			this.end = end;
		}
	}
}
