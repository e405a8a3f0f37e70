/*
 * Holds a title, a dvj parent, and two ArrayLists named items and entries.
 */
using System.Collections;

sealed class ListState
{
	internal string title;

	private dvj parent;

	private ArrayList items = new ArrayList();

	private ArrayList entries = new ArrayList();

	public ListState()
	{
	}

	/// <summary>
	/// Copies the parent and shares the source's items list by reference; title and entries keep
	/// their own values.
	/// </summary>
	internal void CopyFrom(ListState source, CopyContext context)
	{
		this.parent = source.parent;
		this.items = source.items;
		this.parent = source.parent;
	}

	internal ArrayList GetItems()
	{
		return this.items;
	}

	internal ArrayList GetEntries()
	{
		return this.entries;
	}

	internal dvj GetParent()
	{
		return this.parent;
	}

	internal void SetParent(dvj parent)
	{
		this.parent = parent;
	}
}
