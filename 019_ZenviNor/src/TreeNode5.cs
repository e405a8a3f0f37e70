/*
 * An ordered, unsynchronized list of nested lists with an optional name and summary. Its list
 * members pass straight through to the inner List, so index errors come from List itself. Visiting
 * through Attach(IVisitor3) first empties the children, and Attach(IElementContainer) adds this
 * node to a container.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class TreeNode5 : INestedList, IList<INestedList>, ICollection<INestedList>, IEnumerable<INestedList>, IEnumerable, INamed2, ISummary
{
	/// <summary>
	/// True when the name is null or empty, so a node with no name counts as recursive.
	/// </summary>
	public bool IsRecursive()
	{
		return string.IsNullOrEmpty(this.GetName());
	}

	public string GetName()
	{
		return this.name;
	}

	public void SetName(string value)
	{
		this.name = value;
	}

	public string GetSummary()
	{
		return this.summary;
	}

	public void SetSummary(string value)
	{
		this.summary = value;
	}

	public int Count
	{
		get
		{
			return this.items.Count;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	public INestedList this[int index]
	{
		get
		{
			return this.items[index];
		}
		set
		{
			this.items[index] = value;
		}
	}

	public void Attach(IVisitor3 visitor)
	{
		// Existing children are discarded before the visit, so anything the visitor adds replaces
		// rather than extends them.
		this.items.Clear();
		visitor.Visit(this);
	}

	/// <summary>
	/// Despite its name, this removes nothing and returns a new empty node each call.
	/// </summary>
	public INestedList Pop()
	{
		return new TreeNode5();
	}

	public void Attach(IElementContainer container)
	{
		container.Add(this);
	}

	public IEnumerator<INestedList> GetEnumerator()
	{
		return this.items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public void Add(INestedList item)
	{
		this.items.Add(item);
	}

	public void Clear()
	{
		this.items.Clear();
	}

	public bool Contains(INestedList item)
	{
		return this.items.Contains(item);
	}

	public void CopyTo(INestedList[] array, int arrayIndex)
	{
		this.items.CopyTo(array, arrayIndex);
	}

	public bool Remove(INestedList item)
	{
		return this.items.Remove(item);
	}

	public int IndexOf(INestedList item)
	{
		return this.items.IndexOf(item);
	}

	public void Insert(int index, INestedList item)
	{
		this.items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		this.items.RemoveAt(index);
	}

	internal TreeNode5()
	{
		this.items = new List<INestedList>();
	}

	private readonly List<INestedList> items;

	private string name;

	private string summary;
}
