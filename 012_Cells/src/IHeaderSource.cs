/*
 * Tracks a selected cell format as an index into the workbook format collection reached through
 * owner.bovl.amoh().bcxd(). It also keeps a DrawState built from the same owner.bovl. Selecting
 * stores the index that GetOrAddIndex returns. Reads check that index against the collection's
 * current count, so -1 or an index past the end counts as no selection. GetSelectedNode always
 * returns a new CellFormat7 with the selected format copied in when one exists, while
 * FindSelectedItem returns the stored instance or null.
 */
using System;
#pragma warning disable CS0626

internal sealed class IHeaderSource
{
	[TrackedAttribute]
	private EntryCollection11 owner;

	internal byte mode = 1;

	internal int selectedIndex = -1;

	internal DrawState collection;

	internal IHeaderSource(EntryCollection11 owner)
	{
		// Uses the owner parameter before the field is assigned.
		collection = new DrawState(owner.bovl);
		this.owner = owner;
	}

	public DrawState GetCollection()
	{
		return collection;
	}

	public CellFormat7 GetSelectedNode()
	{
		Workbook3 workbook = owner.bovl.amoh();
		IndexedCollection formats = workbook.bcxd();
		int count = formats.Count;
		CellFormat7 result = new CellFormat7(workbook);
		if (selectedIndex != -1 && selectedIndex < count)
		{
			CellFormat7 selected = formats[selectedIndex];
			result.bmjm(selected, (CopyContext)null);
		}
		return result;
	}

	public void SelectItem(CellFormat7 format)
	{
		selectedIndex = owner.bovl.amoh().bcxd().GetOrAddIndex(format);
	}

	internal FormatChangeList GetSelectionSet()
	{
		CellFormat7 format = FindSelectedItem();
		if (format != null)
		{
			FormatChangeList changes = new FormatChangeList();
			changes.CollectChanges(format, false);
			// A change list with no entries becomes null, so callers get null both when nothing is
			// selected and when nothing changed.
			if (changes.Count < 1)
			{
				changes = null;
			}
			return changes;
		}
		return null;
	}

	internal void SetSelectedItem(CellFormat7 format)
	{
		selectedIndex = owner.bovl.amoh().bcxd().GetOrAddIndex(format);
	}

	internal CellFormat7 FindSelectedItem()
	{
		IndexedCollection formats = owner.bovl.amoh().bcxd();
		int count = formats.Count;
		if (selectedIndex == -1 || selectedIndex >= count)
		{
			return null;
		}
		return formats[selectedIndex];
	}

	/// <summary>
	/// ORs six checks on flag masks and related getters, and is true only when none of them holds.
	/// </summary>
	private bool HasNoSpecialFormatting(CellFormat7 format)
	{
		bool hasFont = format.bmko() != null && format.bmjm((BorderFlags3)31u);
		bool hasNumberFormat = format.bmjm((BorderFlags3)16384u) && (format.bmkv() != 0 || format.bmky() != string.Empty);
		bool hasAlignment = format.bmjm((BorderFlags3)4194304u) || format.bmjm((BorderFlags3)8388608u) || format.bmjm((BorderFlags3)16777216u) || format.bmln();
		bool hasBorders = format.bmjm((BorderFlags3)4161664u);
		bool hasStyle = format.bmjt() != null;
		bool hasProtection = format.bmjm((BorderFlags3)67108864u);
		return !(hasFont | hasNumberFormat | hasAlignment | hasBorders | hasStyle | hasProtection);
	}
}
