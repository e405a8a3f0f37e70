/*
 * Wraps one native pivot table and reaches its field areas through amod, which takes a LayoutMode.
 * Public GridPivotFieldType arguments are cast to LayoutMode, so the two enums must share numeric
 * values. Field lookup by name, clearing and adding fields, and the refresh and calculate steps
 * all forward to the native table.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data;

public class GridPivotTable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SheetGraphic nativeTable;

	internal GridPivotTable(SheetGraphic pivotTable)
	{
		nativeTable = pivotTable;
	}

	public GridPivotFieldCollection Fields(GridPivotFieldType fieldType)
	{
		return GetFieldsOfType((LayoutMode)fieldType);
	}

	internal GridPivotFieldCollection GetFieldsOfType(LayoutMode type)
	{
		return new GridPivotFieldCollection(nativeTable.amod(type));
	}

	/// <summary>
	/// Searches the bwti, bwtj, bwtl and bwtk areas in that order and returns the first field whose
	/// brvr() equals fieldName, or null when none match. The bwtm area is not searched.
	/// </summary>
	public GridPivotField Fields(string fieldName)
	{
		GridPivotField gridPivotField = null;
		gridPivotField = FindField(LayoutMode.bwti, fieldName);
		if (gridPivotField == null)
		{
			gridPivotField = FindField(LayoutMode.bwtj, fieldName);
		}
		if (gridPivotField == null)
		{
			gridPivotField = FindField(LayoutMode.bwtl, fieldName);
		}
		if (gridPivotField == null)
		{
			gridPivotField = FindField(LayoutMode.bwtk, fieldName);
		}
		return gridPivotField;
	}

	private GridPivotField FindField(LayoutMode type, string fieldName)
	{
		CacheItemStore obj = nativeTable.amod(type);
		for (int i = 0; i < obj.cbmm(); i++)
		{
			if (obj[i].brvr().Equals(fieldName))
			{
				return new GridPivotField(obj, obj[i]);
			}
		}
		return null;
	}

	/// <summary>
	/// Calls ampq first, then clears all five areas, bwtm included.
	/// </summary>
	public void ClearAllFields()
	{
		nativeTable.ampq();
		nativeTable.amod(LayoutMode.bwti).cbmq();
		nativeTable.amod(LayoutMode.bwtj).cbmq();
		nativeTable.amod(LayoutMode.bwtk).cbmq();
		nativeTable.amod(LayoutMode.bwtl).cbmq();
		nativeTable.amod(LayoutMode.bwtm).cbmq();
	}

	public int AddFieldToArea(GridPivotFieldType fieldType, int baseFieldIndex)
	{
		return AddFieldIndexToArea((LayoutMode)fieldType, baseFieldIndex);
	}

	internal int AddFieldIndexToArea(LayoutMode type, int baseFieldIndex)
	{
		return nativeTable.amok(type, baseFieldIndex);
	}

	public int AddFieldToArea(GridPivotFieldType fieldType, string fieldName)
	{
		return AddFieldNameToArea((LayoutMode)fieldType, fieldName);
	}

	internal int AddFieldNameToArea(LayoutMode type, string fieldName)
	{
		return nativeTable.amok(type, fieldName);
	}

	public void RefreshData()
	{
		nativeTable.amph();
	}

	public void CalculateData()
	{
		nativeTable.ampm();
	}

	/// <summary>
	/// Runs RefreshData before CalculateData.
	/// </summary>
	internal void Recalculate()
	{
		RefreshData();
		CalculateData();
	}
}
