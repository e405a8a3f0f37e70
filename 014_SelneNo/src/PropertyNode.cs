/*
 * A tree node that holds a key, an optional parent, a backing store, an ordered list of named
 * values and an ordered list of child nodes. Values and children stay in insertion order and are
 * searched linearly. Names and keys may repeat, and single lookups return the first match. Dispose
 * empties both lists and drops them, along with the parent and store references.
 */
using System;
using System.Collections.Generic;

internal sealed class PropertyNode : IDisposable
{
	/// <summary>
	/// Pairs a name with a value, so one node can hold several values, including repeated names, in
	/// order.
	/// </summary>
	public sealed class NamedValue
	{
		private string name;

		private akf value;

		public NamedValue(string name, akf value)
		{
			this.name = name;
			this.value = value;
		}

		public string GetName()
		{
			return name;
		}

		public akf GetValue()
		{
			return value;
		}
	}

	private string key;

	private ezi parent;

	private km store;

	private List<NamedValue> values = new List<NamedValue>();

	private List<PropertyNode> children = new List<PropertyNode>();

	private string tag;

	public PropertyNode(string key, ezi parent, km store)
		: this(key, store)
	{
		this.parent = parent;
	}

	/// <summary>
	/// Leaves parent null, so HasParent returns false for nodes built this way.
	/// </summary>
	public PropertyNode(string id, km owner)
	{
		key = id;
		store = owner;
	}

	public string GetKey()
	{
		return key;
	}

	public ezi GetParent()
	{
		return parent;
	}

	public bool HasParent()
	{
		return parent != null;
	}

	public km GetStore()
	{
		return store;
	}

	public string ReadStoreValue(string propertyName)
	{
		return store.pju(propertyName);
	}

	public bool HasStoreEntries()
	{
		// Returns false both when no store was given and when the store's count method returns
		// zero.
		return store != null && store.pjr() != 0;
	}

	public void AddChild(PropertyNode child)
	{
		children.Add(child);
	}

	public bool HasChildren()
	{
		return children != null && children.Count != 0;
	}

	public PropertyNode GetChildAt(int num)
	{
		// An index at or past the end returns null instead of throwing; a negative index still
		// reaches the list indexer, which throws.
		if (num >= children.Count)
		{
			return null;
		}
		return children[num];
	}

	public PropertyNode FindChildByKey(string name)
	{
		foreach (PropertyNode item in children)
		{
			if (item.GetKey() == name)
			{
				return item;
			}
		}
		return null;
	}

	public IEnumerable<PropertyNode> GetChildren()
	{
		return children;
	}

	/// <summary>
	/// Runs lazily as the result is enumerated, and yields every child with a matching key in
	/// insertion order, not just the first as FindChildByKey does.
	/// </summary>
	public IEnumerable<PropertyNode> FindChildrenByKey(string name)
	{
		foreach (PropertyNode item in children)
		{
			if (item.GetKey() == name)
			{
				yield return item;
			}
		}
	}

	public string GetTag()
	{
		return tag;
	}

	public void SetTag(string tag)
	{
		this.tag = tag;
	}

	public void AddValue(string name, akf value)
	{
		values.Add(new NamedValue(name, value));
	}

	public akf GetValue(string propertyName)
	{
		foreach (NamedValue item in values)
		{
			// The first value added under a name wins; later values with the same name are never
			// returned here.
			if (propertyName == item.GetName())
			{
				return item.GetValue();
			}
		}
		return null;
	}

	public bool HasValues()
	{
		return values.Count != 0;
	}

	public IEnumerable<akf> GetValues()
	{
		foreach (NamedValue item in values)
		{
			yield return item.GetValue();
		}
	}

	public akf GetFirstValue()
	{
		if (values.Count <= 0)
		{
			return null;
		}
		return values[0].GetValue();
	}

	public void Dispose()
	{
		// Afterwards both lists are null, so the node can no longer store or read values and
		// children; only HasChildren checks for null.
		if (children != null)
		{
			children.Clear();
			children = null;
		}
		if (values != null)
		{
			values.Clear();
			values = null;
		}
		parent = null;
		store = null;
	}
}
