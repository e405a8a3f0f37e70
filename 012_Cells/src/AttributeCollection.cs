/*
 * Keeps an ordered list of name/value holders, matched by exact, case-sensitive name comparison in
 * a linear scan; SetValue updates the first match or appends a new entry.
 */
using System.Collections; 

internal sealed class AttributeCollection : System.Collections.CollectionBase
{
	public int SetValue(string name, string value)
	{
		for (int i = 0; i < this.Count; i++)
		{
			if (this[i].GetText() == name)
			{
				this[i].SetValue(value);
				return i;
			}
		}
		ValueHolder2 prop = new ValueHolder2();
		prop.SetText(name);
		prop.SetValue(value);
		InnerList.Add(prop);

		// A new entry is last, so its index is Count - 1.
		return InnerList.Count - 1;
	}

	[System.Runtime.CompilerServices.IndexerName("Item")]
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ValueHolder2 this[int index]
	{
		get
		{
			object obj = InnerList[index];
			return (ValueHolder2)obj;
		}
	}

	public ValueHolder2 FindByName(string name)
	{
		for (int i = 0; i < this.Count; i++)
		{
			if (this[i].GetText() == name)
			{
				return this[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Appends copies without clearing existing entries, so a name can appear twice; FindByName
	/// then returns the earlier one.
	/// </summary>
	internal void CopyFrom(AttributeCollection value)
	{
		for (int i = 0; i < value.Count; i++)
		{
			ValueHolder2 prop = value[i];
			ValueHolder2 newProp = new ValueHolder2();
			newProp.CopyFrom(prop);
			InnerList.Add(newProp);
		}
	}
}
