/*
 * Walks a node range and sends each node to a visitor. Leaf nodes first pass through the merger
 * and scope filter, then Accept. Composite nodes get AcceptStart when entered and AcceptEnd when
 * the base enumerator reports an Exit move through OnPositionChanged.
 */
using System.Diagnostics;
using ZenbeMex;

internal sealed class DocumentNodeWalker : NodeEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DocumentVisitor visitor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly INodeMerger merger;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ScopeKind3 scope;

	internal DocumentNodeWalker(NodeRange range, DocumentVisitor visitor, INodeMerger merger, ScopeKind3 scope)
		: base(range)
	{
		this.visitor = visitor;
		this.merger = merger;
		this.scope = scope;
	}

	internal void WalkNodes()
	{
		while (MoveNextNode())
		{
			if (!GetCurrentNode().IsComposite)
			{
				// A null result means the filter dropped the node, so nothing is visited for it.
				Node node = GetNextNodeFiltered(merger, scope);
				if (node != null)
				{
					node.Accept(visitor);
				}
			}
			else
			{
				((CompositeNode)GetCurrentNode()).AcceptStart(visitor);
			}
		}
	}

	protected override void OnPositionChanged(MoveAction action)
	{
		// Only Exit moves are handled, and the cast requires the current node to be composite,
		// which pairs this call with AcceptStart.
		if (action == MoveAction.Exit)
		{
			((CompositeNode)GetCurrentNode()).AcceptEnd(visitor);
		}
	}
}
