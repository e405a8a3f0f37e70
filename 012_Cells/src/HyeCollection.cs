/*
 * Typed CellFormat9 list over CollectionBase. Writes go straight to InnerList, so the OnInsert and
 * OnValidate hooks of CollectionBase do not run.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class HyeCollection : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[IndexerName("Item")]
	public CellFormat9 this[int index] => (CellFormat9)base.InnerList[index];

	internal void Add(CellFormat9 value)
	{
		base.InnerList.Add(value);
	}

	internal void Insert(int index, CellFormat9 value)
	{
		base.InnerList.Insert(index, value);
	}
}
