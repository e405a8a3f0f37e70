/*
 * Exposes one pivot field as a thin wrapper that forwards each property and method to a native
 * ColumnInfo5. It keeps the CacheItemStore the field came from so that Position can reorder the
 * field there.
 */
using System;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data;

public class GridPivotField
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ColumnInfo5 nativeField;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CacheItemStore nativeFieldCollection;

	internal GridPivotField(CacheItemStore parent, ColumnInfo5 pivotField)
	{
		nativeField = pivotField;
		nativeFieldCollection = parent;
	}

	/// <summary>
	/// Values pass between GridPivotFieldFunction and ColumnInfo by cast, so the two enums must
	/// keep matching numeric values.
	/// </summary>
	public GridPivotFieldFunction Function
	{
		get
		{
			return (GridPivotFieldFunction)nativeField.brwu();
		}
		set
		{
			nativeField.brva((ColumnInfo)value);
		}
	}

	internal ColumnInfo GetFunction()
	{
		return nativeField.brwu();
	}

	internal void SetFunction(ColumnInfo value)
	{
		nativeField.brva(value);
	}

	public bool IsAutoSort
	{
		get
		{
			return nativeField.brwk();
		}
		set
		{
			nativeField.bruz(value);
		}
	}

	public bool IsAscendSort
	{
		get
		{
			return nativeField.brwm();
		}
		set
		{
			nativeField.brvb(value);
		}
	}

	public void HideItem(int index, bool isHidden)
	{
		nativeField.brva(index, isHidden);
	}

	public void HideItemByValue(string value, bool isHidden)
	{
		nativeField.brva(value, isHidden);
	}

	public void HideItemByName(string name, bool isHidden)
	{
		nativeField.brux().FindItem(name).SetOpen(isHidden);
	}

	public string DisplayName
	{
		get
		{
			return nativeField.brvt();
		}
		set
		{
			nativeField.brvf(value);
		}
	}

	public int Position
	{
		get
		{
			return nativeField.brvq();
		}
		// Setting the current position does nothing. Any other value must be below the count from
		// cbmm(), or an ArgumentException naming the value and that count is thrown. For example,
		// with 3 fields, setting 3 throws, while setting 1 calls cbmq(nativeField) and then
		// cbmm(nativeField, 1).
		set
		{
			int num = nativeFieldCollection.cbmm(nativeField);
			if (value != num)
			{
				int num2 = nativeFieldCollection.cbmm();
				if (value < num2)
				{
					nativeFieldCollection.cbmq(nativeField);
					nativeFieldCollection.cbmm(nativeField, value);
					return;
				}
				throw new ArgumentException(StringPool.Lookup(-187786500) + value.ToString() + StringPool.Lookup(-187786587) + num2.ToString());
			}
		}
	}

	internal LayoutMode GetFieldType()
	{
		return nativeField.bruc;
	}
}
