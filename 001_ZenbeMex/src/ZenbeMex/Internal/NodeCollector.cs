/*
 * Walks a node range and gathers each node whose type is in the requested set, or every node when
 * NodeType.Any is in the set. Subclasses can narrow the result further by overriding Accept.
 * Collect creates, runs and disposes a collector in one call.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ZenbeMex.Internal
{
	internal class NodeCollector : NodeEnumerator
	{
		protected NodeCollector(NodeRange range, params NodeType[] nodeTypes) : base(range)
		{
			this.nodeTypes = new UniqueSet<NodeType>(nodeTypes.Length);
			foreach (NodeType item in nodeTypes)
			{
				this.nodeTypes.Add(item);
			}
			this.collectedNodes = new List<Node>();
		}

		internal static IList<Node> Collect(NodeRange range, NodeType[] nodeTypes)
		{
			IList<Node> result;
			using (NodeCollector collector = new NodeCollector(range, nodeTypes))
			{
				result = collector.CollectNodes();
			}
			return result;
		}

		internal IList<Node> CollectNodes()
		{
			// Clearing the list and resetting the enumerator make CollectNodes repeatable on one
			// instance. The returned list is a copy, so a later run doesn't change results already
			// handed out.
			this.GetCollected().Clear();
			base.Reset();
			while (base.MoveNextNode())
			{
				// Accept is consulted only for nodes whose type already matches.
				if ((this.nodeTypes.ehts(base.GetCurrentNode().NodeType) || this.nodeTypes.ehts(NodeType.Any)) && this.Accept())
				{
					this.GetCollected().Add(base.GetCurrentNode());
				}
			}
			return new List<Node>(this.GetCollected());
		}

		protected virtual bool Accept()
		{
			return true;
		}

		protected IList<Node> GetCollected()
		{
			return this.collectedNodes;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IList<Node> collectedNodes;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly UniqueSet<NodeType> nodeTypes;
	}
}
