/*
 * Holds selection and display settings for a view. The selection is stored as an index into the
 * owner's item list and resolved on each read.
 */
using System;
using System.Security;

internal sealed class ViewSelection
{
	internal string label;
	internal string tag;
	internal string template = StringPool.Lookup(-187748209);

	/// <summary>
	/// -1 means nothing is selected.
	/// </summary>
	internal int selectedIndex = -1;
	
	internal bool enabled;
	internal bool visible = false;
	
	internal double width = 400;
	internal int index = 0;
	
	[Tracked]
	private itm owner;

	internal ViewSelection(itm a)
	{
		owner = a;
	}

	public bmi GetSelected()
	{
		gj items = owner.btlo.bctm ;

		// Returns null when the list is missing, nothing is selected, or the stored index is past
		// the end, for instance after the list has shrunk.
		if ( items == null || selectedIndex == -1 || selectedIndex >= items.Count )
		{
			return null;
		}

		return items[selectedIndex];
	}
	
	public void SetSelected(bmi a)
	{
		// Only the item's aaqt() is stored, so GetSelected returns whatever item sits at that
		// index when it is read.
		selectedIndex = a.aaqt();
	}

	public string GetTemplate()
	{
		return template;
	}
	public void SetTemplate(string a)
	{
		template = a;
	}
	public bool GetEnabled()
	{
		return enabled;
	}
	public void SetEnabled(bool a)
	{
		enabled = a;
	}
	public bool GetVisible()
	{
		return visible;
	}
	public void SetVisible(bool a)
	{
		visible = a;
	}
	public double GetWidth()
	{
		return width;
	}
	public void SetWidth(double a)
	{
		width = a;
	}
	public int GetIndex()
	{
		return index;
	}
	public void SetIndex(int a)
	{
		index = a;
	}
}
