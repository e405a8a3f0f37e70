/*
 * Keeps a list of ArgumentSource items tested against a value, with the flagged field switching
 * between any-match and all-match. Unflagged, MatchesAny returns true at the first hit and false
 * when nothing hits. Flagged, it returns false at the first miss and true when every item hits. An
 * empty list therefore returns the flag itself.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

[CollectionType]
internal sealed class FilterCriteria : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CodeEmitter2 owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool flagged;

	internal FilterCriteria(CodeEmitter2 owner)
	{
		this.owner = owner;
	}

	/// <summary>
	/// Copies the flag and rebuilds each item under newOwner through amem. The copies are appended
	/// after any items already in the list.
	/// </summary>
	internal void CopyFrom(CodeEmitter2 newOwner, FilterCriteria source)
	{
		this.flagged = source.flagged;
		for (int i = 0; i < source.Count; i++)
		{
			ArgumentSource original = source[i];
			ArgumentSource item = new ArgumentSource(newOwner);
			item.amem(original);
			base.InnerList.Add(item);
		}
	}

	public bool IsFlagged()
	{
		return this.flagged;
	}

	public void SetFlagged(bool value)
	{
		// With an owner set, opc(1) is called through the owner's chain before the flag is stored;
		// without one, only the field changes.
		if (this.owner != null)
		{
			this.owner.arki().bkam().bnjm().opc(1);
		}
		this.flagged = value;
	}

	internal void Add(ArgumentSource item)
	{
		base.InnerList.Add(item);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[IndexerName("cdad")]
	public ArgumentSource this[int index] => (ArgumentSource)base.InnerList[index];

	internal bool MatchesAny(object value, bool flag)
	{
		// For example, with item results true then false, an unflagged list returns true and a
		// flagged list returns false.
		foreach (object item in (IEnumerable)this)
		{
			if (((ArgumentSource)item).amem(value, flag))
			{
				if (!this.flagged)
				{
					return true;
				}
				continue;
			}
			if (this.flagged)
			{
				return false;
			}
		}
		return this.flagged;
	}

	internal bool MatchesAny(Worksheet2 sheet, ValueBuffer buffer, int index, CellValue2 value)
	{
		// Same any-or-all rule as the overload above, with each item tested against a sheet cell.
		foreach (object item in (IEnumerable)this)
		{
			if (((ArgumentSource)item).amem(sheet, buffer, index, value))
			{
				if (!this.flagged)
				{
					return true;
				}
				continue;
			}
			if (this.flagged)
			{
				return false;
			}
		}
		return this.flagged;
	}
}
