/*
 * Keeps a list of ArgumentState items for an owning HeaderSource2 and finds the column definitions
 * that belong to that owner. FindCachedEntry goes from the owner to an entry's children, picks the
 * pivot field whose name matches the owner, fills its points on demand and can fall back to
 * grouping data. Contains is a linear, value-based membership test, and Add appends and returns
 * the new index.
 */
using System;
using System.Collections;

internal sealed class FontCollection : CollectionBase
{
	[Tracked]
	internal HeaderSource2 Owner;

	internal FontCollection(HeaderSource2 owner)
	{
		this.Owner = owner;
	}

	internal HeaderSource2 GetOwner()
	{
		return this.Owner;
	}

	internal ColumnDefs FindCachedEntry()
	{
		PivotField pivotField;
		EntryBase entry = this.Owner.bxyh().bcyj().apze(this.Owner.bxxs);
		if (entry != null)
		{
			ArrayList list1 = entry.Children;
			int num1 = list1.Count;
			pivotField = null;
			for (int i = 0; i < num1; i++)
			{
				pivotField = (PivotField)list1[i];
				// The first child whose Name equals Owner.bxyo() decides the result; null comes
				// back when there is no entry or no child matches.
				if (pivotField.Name.Equals(this.Owner.bxyo()))
				{
					if (pivotField != null)
					{
						if (pivotField.Points == null && !pivotField.IsLinked())
						{
							// Points is read again after this call, so anything bsxd sets on an
							// unlinked field is picked up below.
							pivotField.GetTable().GetElements().bsxd(pivotField, new int[2]);
						}
					}
					if (pivotField.Points == null)
					{
						if (pivotField.HasGroupingOption())
						{
							// Grouping data is used only while Points is still null and the field
							// reports a grouping option; otherwise Points is returned, even when
							// it is null.
							return pivotField.Grouping.oze;
						}
					}
					return pivotField.Points;
				}
			}
		}
		return null;
	}
	public ArgumentState this[int index]
	{
		get
		{
			return (ArgumentState)this.InnerList[index];
		}
	}

	public int Count()
	{
		return this.InnerList.Count;
	}

	internal bool Contains(ArgumentState state)
	{
		ArgumentState p;
		String text1 = state.GetDisplayText();
		int num1 = this.Count();
		for (int i = 0; i < num1; i++)
		{
			p = this[i];
			String text2 = p.GetDisplayText();
			// A match needs equal bafx and marked values plus equal display text, and the scan
			// runs over each item in turn.
			if ((p.bafx == state.bafx) && (p.marked == state.marked))
			{
				if ((text2.Equals(text1) == true) || (text2 == text1))
				{
					return true;
				}
			}
		}
		return false;
	}
	internal int Add(ArgumentState state)
	{
		this.InnerList.Add(state);
		return this.InnerList.Count - 1;
	}
}
