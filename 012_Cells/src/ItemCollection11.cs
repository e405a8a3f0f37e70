/*
 * Keeps an ordered list of SectionLocator items and leaves shape creation and removal to a
 * ShapeCollection2. The internal methods change only the list, while AddEntry, DeleteAt and
 * ReleaseAll go through the shapes.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ItemCollection11 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never), TrackedAttribute]
	private ShapeCollection2 shapes;
	internal ItemCollection11(ShapeCollection2 shapes)
	{
		this.shapes = shapes;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never), IndexerName("cdkn")]
	public SectionLocator this[int index]
	{
		get
		{
			return (SectionLocator)base.InnerList[index];
		}
	}
	public SectionLocator FindByName(string name)
	{
		foreach (SectionLocator item in base.InnerList)
		{
			if (item.GetName() == name)
			{
				return item;
			}
		}
		return null;
	}
	public int AddEntry(int row, int column, int height, int width)
	{
		this.shapes.AddTextBox(row, 0, column, 0, height, width);
		// This is the new item's index only if AddTextBox appended it to this list.
		return base.Count - 1;
	}
	public void DeleteAt(int index)
	{
		this.shapes.RemoveRecursive(this[index]);
	}
	internal void DropAt(int index)
	{
		base.InnerList.RemoveAt(index);
	}
	public void ReleaseAll()
	{
		// Goes from the last index down, so removals from this list inside RemoveItem leave the
		// lower indices valid. Clear then empties whatever is left.
		int index = base.Count - 1;
		while (index >= 0)
		{
			this.shapes.RemoveItem(this[index]);
			index--;
		}
		base.InnerList.Clear();
	}
	internal int AppendItem(SectionLocator item)
	{
		base.InnerList.Add(item);
		return base.Count - 1;
	}
	internal void Detach(SectionLocator item)
	{
		base.InnerList.Remove(item);
	}
}
