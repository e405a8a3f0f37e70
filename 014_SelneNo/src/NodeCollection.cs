/*
 * Stores an ordered list of nodes built from parsed values and exposes it read-only through a
 * count, an emptiness check and an indexer. Every node keeps its source value and a NodeType owner
 * tag, and its ToString renders the source's display string. Literal, identifier, number, operator
 * and group nodes are built through static Create factories, and a literal node also caches its
 * text with enclosing quotes removed.
 */
using System;
using System.Collections.Generic;

internal sealed partial class NodeCollection : ValueNodeBase
{
	private List<NodeCollection.NodeBase> nodes = new System.Collections.Generic.List<NodeCollection.NodeBase>();

	private NodeCollection(ValueBase value) : base(value)
	{
	}


	internal static NodeCollection Create(ValueBase value)
	{
		return new NodeCollection(value);
	}


	public bool IsEmpty()
	{
		return nodes.Count == 0;
	}


	public int GetNodeCount()
	{
		return nodes.Count;
	}


	/// <summary>
	/// An index outside zero to count minus one throws as List indexing does; no extra bounds check
	/// is made here.
	/// </summary>
	public NodeCollection.NodeBase this[int index]
	{
		get
		{
			return nodes[index];
		}
	}


	public sealed partial class LiteralNode : NodeCollection.NodeBase
	{
		private string value;


		internal static LiteralNode Create(ValueBase source)
		{
			return new LiteralNode(source);
		}


		/// <summary>
		/// Computed on the first call and cached in value. Trim removes any run of single or double
		/// quotes from both ends, so 'Arial' becomes Arial while inner quotes stay.
		/// </summary>
		public string GetValue()
		{
			if (this.value == null)
			{
				this.value = GetSource().ToDisplayString().Trim(new [] { '\'', '"' });
			}
			return this.value;
		}
	}


	public class NodeBase
	{
		private ValueBase source;
		private NodeCollection.NodeType owner;


		internal NodeBase(NodeCollection.NodeType owner, ValueBase source)
		{
			this.source = source;
			this.owner = owner;
		}


		public NodeCollection.NodeType GetOwner()
		{
			return owner;
		}


		internal ValueBase GetSource()
		{
			return source;
		}


		public override string ToString()
		{
			return source.ToDisplayString();
		}
	}


	public sealed partial class IdentifierNode : NodeCollection.NodeBase
	{

		internal static IdentifierNode Create(ValueBase source)
		{
			return new IdentifierNode(source);
		}
	}


	public sealed partial class NumberNode : NodeCollection.NodeBase
	{

		internal static NumberNode Create(ValueBase source)
		{
			return new NumberNode(source);
		}
	}


	public sealed partial class OperatorNode : NodeCollection.NodeBase
	{

		internal static OperatorNode Create(ValueBase source)
		{
			return new OperatorNode(source);
		}
	}


	public sealed partial class GroupNode : NodeCollection.NodeBase
	{

		internal static GroupNode Create(ValueBase source)
		{
			return new GroupNode(source);
		}
	}
}
