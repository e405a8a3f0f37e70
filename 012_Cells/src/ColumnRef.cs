/*
 * Links a DefinitionList to one column through a column index, a name and a SheetGraphic. The
 * indexed constructor looks up the graphic at colIndex in the table's definitions and derives the
 * kept graphic from it by name. The graphic constructor goes the other way, taking the index from
 * the graphic's sheet. CopyFrom copies index, name and check flag but leaves graphic and table as
 * they are.
 */
using System;

internal sealed class ColumnRef
{
	internal bool isChecked;

	/// <summary>
	/// Stays -1 until a constructor that is given a column supplies a real index.
	/// </summary>
	private int columnIndex = -1;

	private string name = string.Empty;

	[Tracked]
	internal SheetGraphic graphic;

	[Tracked]
	internal DefinitionList table;

	internal ColumnRef(DefinitionList check)
	{
		table = check;
		isChecked = false;
	}

	internal ColumnRef(DefinitionList check, int colIndex, string cond)
	{
		columnIndex = -1;
		name = string.Empty;
		table = check;
		name = cond;
		SheetGraphic orig = check.Definitions.bvrn()[colIndex];
		graphic = orig.opl().awaq(cond);
		columnIndex = check.Definitions.bvrn()[colIndex].oqg();
		isChecked = false;
	}

	internal ColumnRef(DefinitionList chk, SheetGraphic val2)
	{
		columnIndex = -1;
		name = string.Empty;
		table = chk;
		int colIndex = val2.GetSheet().orp();
		columnIndex = chk.Definitions.bvrn()[colIndex].oqg();
		graphic = val2;
		name = val2.GetCellName();
		isChecked = false;
	}

	internal void CopyFrom(ColumnRef vf)
	{
		columnIndex = vf.columnIndex;
		name = vf.name;
		isChecked = vf.isChecked;
	}

	internal int Index()
	{
		return columnIndex;
	}

	internal void SetIndex(int newColFilter)
	{
		columnIndex = newColFilter;
	}

	internal string Name()
	{
		return name;
	}

	internal void SetName(string newStrColVal)
	{
		name = newStrColVal;
	}
}
