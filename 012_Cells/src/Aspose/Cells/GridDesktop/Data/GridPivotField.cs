/*
 * Exposes one pivot field definition together with the field list that holds it. Reads and writes
 * of its summary function, sort flags, item visibility and display name go straight to the
 * definition, while Position moves the definition within that list.
 */
using System;
using System.Diagnostics;
using Aspose.Cells;
namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPivotField
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FieldDefinition fieldCore;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FieldList fieldList;

		internal GridPivotField(FieldList list, FieldDefinition field)
		{
			fieldCore = field;
			fieldList = list;
		}

		/// <summary>
		/// Casts between the public and internal function enums by numeric value, so their members
		/// must share values.
		/// </summary>
		public GridPivotFieldFunction Function
		{
			get
			{
				return (GridPivotFieldFunction)fieldCore.GetFunction();
			}
			set
			{
				fieldCore.SetFunction((PivotFunction)value);
			}
		}

		internal PivotFunction GetFunctionValue()
		{
			return fieldCore.GetFunction();
		}

		internal void SetFunctionValue(PivotFunction function)
		{
			fieldCore.SetFunction(function);
		}

		public bool IsAutoSort
		{
			get
			{
				return fieldCore.GetIsAutoSort();
			}
			set
			{
				fieldCore.SetIsAutoSort(value);
			}
		}

		public bool IsAscendSort
		{
			get
			{
				return fieldCore.GetIsAscendSort();
			}
			set
			{
				fieldCore.SetIsAscendSort(value);
			}
		}

		public void HideItem(int index, bool isHidden)
		{
			fieldCore.HideItem(index, isHidden );
		}

		public void HideItemByValue(string value, bool isHidden)
		{
			fieldCore.HideItemByValue(value, isHidden);
		}

		/// <summary>
		/// Looks the item up by name among the field's items and sets its hidden flag there.
		/// </summary>
		public void HideItemByName(string name, bool isHidden)
		{
			fieldCore.GetItems().GetItemByName(name).SetIsHidden(isHidden);
		}

		public string DisplayName
		{
			get
			{
				return fieldCore.GetDisplayName();
			}
			set
			{
				fieldCore.SetDisplayName(value);
			}
		}

		/// <summary>
		/// The setter compares against the field's index in the list, not the getter's value. An
		/// equal index does nothing, an index below the count removes the field and reinserts it
		/// there, and any other index raises ArgumentException; with 4 fields, setting 4 throws.
		/// </summary>
		public int Position
		{
			get
			{
				return fieldCore.GetPosition();
			}
			set
			{
				int num = fieldList.IndexOf(fieldCore);
				if (value != num)
				{
					int num2 = fieldList.GetCount();
					if (value < num2)
					{
						fieldList.Remove(fieldCore);
						fieldList.Insert(fieldCore, value);
						return;
					}
					throw new ArgumentException("InvalidParamValue:" + value.ToString() + " - " + num2.ToString());
				}
			}
		}

		internal FieldAxis GetFieldType()
		{
			return fieldCore.AxisType;
		}
	}
}
