/*
 * Wraps one pivot table core, converting the public field-area enum to a field axis and handing
 * field lookups, field additions and data refresh to the core. Field collections and field
 * wrappers are built fresh on every call.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPivotTable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PivotTableCore pivotTableCore;

		internal GridPivotTable(PivotTableCore core)
		{
			pivotTableCore = core;
		}

		public GridPivotFieldCollection Fields(GridPivotFieldType fieldType)
		{
			// The cast keeps the numeric value, so GridPivotFieldType and FieldAxis members must
			// line up.
			FieldAxis fieldType2 = (FieldAxis)fieldType;
			return GetFieldCollection(fieldType2);
		}

		internal GridPivotFieldCollection GetFieldCollection(FieldAxis axis)
		{
			return new GridPivotFieldCollection(pivotTableCore.GetFields(axis));
		}

		/// <summary>
		/// Searches the column, row, data and page areas in that order and returns the first field
		/// whose name matches, or null; fields on the undefined axis are not searched.
		/// </summary>
		public GridPivotField Fields(string fieldName)
		{
			GridPivotField result = null;
			result = FindField(FieldAxis.Column, fieldName);
			if (result == null)
			{
				result = FindField(FieldAxis.Row, fieldName);
			}
			if (result == null)
			{
				result = FindField(FieldAxis.Data, fieldName);
			}
			if (result == null)
			{
				result = FindField(FieldAxis.Page, fieldName);
			}
			return result;
		}

		private GridPivotField FindField(FieldAxis axis, string fieldName)
		{
			FieldList fieldList = pivotTableCore.GetFields(axis);
			int num = fieldList.GetCount();
			for (int i = 0; i < num; i++)
			{
				// string.Equals compares ordinally and is case-sensitive, so "Sales" does not
				// match "sales".
				if (fieldList[i].GetName().Equals(fieldName))
				{
					return new GridPivotField(fieldList, fieldList[i]);
				}
			}
			return null;
		}

		/// <summary>
		/// Resets the core's fields first, then empties the field list of each of the five axes.
		/// </summary>
		public void ClearAllFields()
		{
			pivotTableCore.ResetFields();
			pivotTableCore.GetFields(FieldAxis.Column).Clear();
			pivotTableCore.GetFields(FieldAxis.Row).Clear();
			pivotTableCore.GetFields(FieldAxis.Page).Clear();
			pivotTableCore.GetFields(FieldAxis.Data).Clear();
			pivotTableCore.GetFields(FieldAxis.Undefined).Clear();
		}

		public int AddFieldToArea(GridPivotFieldType fieldType, int baseFieldIndex)
		{
			FieldAxis fieldType2 = (FieldAxis)fieldType;
			return AddFieldByIndex(fieldType2, baseFieldIndex);
		}

		internal int AddFieldByIndex(FieldAxis axis, int baseFieldIndex)
		{
			return pivotTableCore.AddFieldToArea(axis, baseFieldIndex);
		}

		public int AddFieldToArea(GridPivotFieldType fieldType, string fieldName)
		{
			FieldAxis fieldType2 = (FieldAxis)fieldType;
			return AddFieldByName(fieldType2, fieldName);
		}

		internal int AddFieldByName(FieldAxis axis, string fieldName)
		{
			return pivotTableCore.AddFieldToArea(axis, fieldName);
		}

		public void RefreshData()
		{
			pivotTableCore.RefreshData();
		}

		public void CalculateData()
		{
			pivotTableCore.CalculateData();
		}

		/// <summary>
		/// Runs the refresh first, then the calculation.
		/// </summary>
		internal void RefreshAndCalculate()
		{
			RefreshData();
			CalculateData();
		}
	}
}
