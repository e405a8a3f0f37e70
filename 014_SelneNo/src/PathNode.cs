/*
 * A tree node that wraps a JsonSchemaNode, with named and alias child maps, an ordered child list,
 * and parent and sibling links set from outside through the setters. The key is computed once by
 * uap from the item collection. KeySelectors supplies a shared instance whose methods either take
 * a key from a node through bqmu or return a string key unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

internal sealed partial class PathNode
{
	[Serializable]
	private sealed class KeySelectors
	{
		public static EntryConverterFunc<JsonSchemaNode, string> ItemKeySelector;

		public static EntryConverterFunc<string, string> StringKeySelector;

		public static readonly KeySelectors Instance = new KeySelectors();

		public KeySelectors()
		{
		}

		internal string SelectItemKey(JsonSchemaNode node)
		{
			return node.bqmu();
		}

		internal string SelectStringKey(string key)
		{
			return key;
		}
	}

	private readonly string key;

	private readonly ReadOnlyCollection<JsonSchemaNode> items;

	private readonly Dictionary<string, PathNode> namedChildren;

	private readonly Dictionary<string, PathNode> aliasChildren;

	private readonly List<PathNode> childList;

	private PathNode parent;

	private PathNode sibling;

	public PathNode(JsonSchemaNode node)
	{
		// This constructor wraps the node in a one-element read-only collection.
		items = new ReadOnlyCollection<JsonSchemaNode>(new JsonSchemaNode[1] { node });
		namedChildren = new Dictionary<string, PathNode>();
		aliasChildren = new Dictionary<string, PathNode>();
		childList = new List<PathNode>();
		// items must already be assigned at this point, because GetItems returns that field.
		key = uap(GetItems());
	}

	public string GetKey()
	{
		return key;
	}

	public ReadOnlyCollection<JsonSchemaNode> GetItems()
	{
		return items;
	}

	public Dictionary<string, PathNode> GetNamedChildren()
	{
		return namedChildren;
	}

	public Dictionary<string, PathNode> GetAliasChildren()
	{
		return aliasChildren;
	}

	public List<PathNode> GetChildList()
	{
		return childList;
	}

	public PathNode GetParent()
	{
		return parent;
	}

	public void SetParent(PathNode value)
	{
		parent = value;
	}

	public PathNode GetSibling()
	{
		return sibling;
	}

	public void SetSibling(PathNode value)
	{
		sibling = value;
	}

	public PathNode CreateChild(JsonSchemaNode node)
	{
		return new PathNode(this, node);
	}
}
