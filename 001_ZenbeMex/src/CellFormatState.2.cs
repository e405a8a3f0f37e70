/*
 * Holds per-cell state for one fixed cell index: merge state, span count, vertical merge, a lazily
 * created ParagraphFormat3 and an owning ListOverrideCollection. The hash mixes five of these
 * fields, so it changes whenever a setter runs or the properties object is first created.
 * ClearDefaultBorders works through GetCellProperties, while IsInOwnerTable compares the owner
 * table's merge states with this cell's index.
 */
using System;
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class CellFormatState
{
	private readonly int cellIndex;
	
	private int mergeState;
	
	private ParagraphFormat3 cellProperties;
	
	private BorderType2 verticalMerge;
	
	private int spanCount;
	
	[ZenbeMex.XAttr.xzi]
	private ListOverrideCollection ownerTable;
	
	internal CellFormatState(int index)
	{
		cellIndex = index; 
	}

	private static readonly int[] DefaultBorderKeys = new int[] { 1592, 1593, 1594, 1595 };
	/// <summary>
	/// Uses the multiply-by-397-then-xor pattern; a null cellProperties contributes 0.
	/// </summary>
	public override int GetHashCode()
	{
		return (((cellIndex.GetHashCode() * 397 ^ mergeState.GetHashCode()) * 397 ^ (cellProperties != null ? cellProperties.GetHashCode() : 0)) * 397 ^ verticalMerge.GetHashCode(
		)) * 397 ^ spanCount.GetHashCode(); 
	}

	internal int GetCellIndex()
	{
		return cellIndex; 
	}

	internal int GetMergeState()
	{
		return mergeState; 
	}

	internal void SetMergeState(int state)
	{
		mergeState = state; 
	}

	internal int GetSpanCount()
	{
		return spanCount; 
	}

	internal void SetSpanCount(int count)
	{
		spanCount = count; 
	}

	/// <summary>
	/// Creates the properties object on first use, so the first call changes GetHashCode from its
	/// null-properties value.
	/// </summary>
	internal ParagraphFormat3 GetCellProperties()
	{
		if (cellProperties == null)
		{
			cellProperties = new ParagraphFormat3(); 
		}

		return cellProperties; 
	}

	internal void SetVerticalMerge(BorderType2 merge)
	{
		verticalMerge = merge; 
	}

	internal BorderType2 GetVerticalMerge()
	{
		return verticalMerge; 
	}

	/// <summary>
	/// True when any entry of the owner table has a merge state equal to this cell's index; a null
	/// or empty table gives false.
	/// </summary>
	internal bool IsInOwnerTable()
	{
		if (ownerTable == null)
			return false; 
		for (int index = 0; index < ownerTable.abil(); ++index)
		if (ownerTable.abim(index).GetMergeState() == GetCellIndex())
			return true; 
		return false; 
	}

	/// <summary>
	/// First calls bedi on each of the four DefaultBorderKeys whose eeky value is 0. It then calls
	/// bedi on each key in ParagraphFormat3.cghb whose eekw value equals Border.fcqa. Through
	/// GetCellProperties it creates the properties object if none exists.
	/// </summary>
	internal void ClearDefaultBorders()
	{
		int[] keys;
		keys = DefaultBorderKeys
		; 
		foreach (int key in keys)
		if ((int)GetCellProperties().eeky(key) == 0)
			GetCellProperties().bedi(key); 
		foreach (int keyId in ParagraphFormat3.cghb.Values) 
		{
			if (object.Equals(GetCellProperties().eekw(keyId), ZenbeMex.Border.fcqa))
				GetCellProperties().bedi(keyId); 
		}
	}

	internal ListOverrideCollection GetOwnerTable()
	{
		return ownerTable; 
	}

	internal void SetOwnerTable(ListOverrideCollection table)
	{
		ownerTable = table; 
	} 
}
