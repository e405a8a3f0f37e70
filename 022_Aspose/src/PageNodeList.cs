/*
 * A page that also acts as a node group, keeping child nodes in a list and named resources in a
 * dictionary. Reading a node through the indexer first calls abmv with this list. Setting a node,
 * Insert and Add call abmv with null before storing, while Remove and Clear change only the list.
 * ResolveNode looks up one fixed resource key and casts the result of its tmr call.
 */
using System;
using System.Collections.Generic;
using Aspose.Rendering;

internal sealed class PageNodeList : Aspose.Rendering.GarmenixPage, IGarmenixGroup
{
	public override GarmenixContent ResolveNode()
	{
		return (GarmenixContent)resources[cxk.szd(1625599358)].tmr();
	}

	public override int Count
	{
		get
		{
			return nodes.Count;
		}
	}

	private readonly System.Collections.Generic.Dictionary<string, StreamHandle> resources;

	private readonly System.Collections.Generic.IList<GarmenixNode> nodes;

	public override GarmenixNode this[int index]
	{
		get
		{
			var node = nodes[index];
			node.abmv(this);
			return node;
		}
		set
		{
			var nodeValue = value;
			// Null is rejected before abmv runs, so a failed set leaves the list unchanged.
			if (nodeValue == null)
			{
				throw new ArgumentNullException();
			}

			nodeValue.abmv((GarmenixNode)null);
			nodes[index] = nodeValue;
		}
	}

	public override void Insert(int a, GarmenixNode b)
	{
		b.abmv((GarmenixNode)null);
		nodes.Insert(a, b);
	}

	public override int Add(GarmenixNode nodeToAdd)
	{
		nodeToAdd.abmv((GarmenixNode)null);
		nodes.Add(nodeToAdd);
		// Count is read after the add, so the first node added returns index 0.
		return Count - 1;
	}

	public override void Remove(GarmenixNode a)
	{
		nodes.Remove(a);
	}

	public override void Clear()
	{
		nodes.Clear();
	}

	private sealed class ResourceScope
	{
		public SectionWriter.EntryWriteCallback Context;

		public ResourceScope()
		{
		}
	}

	private sealed class EntryScope
	{
		public System.Collections.Generic.KeyValuePair<string, StreamHandle> Entry;
		public ResourceScope Outer;

		public EntryScope()
		{
		}
	}
}
