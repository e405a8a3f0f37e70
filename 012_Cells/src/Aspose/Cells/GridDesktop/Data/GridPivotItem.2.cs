/*
 * Exposes one pivot item as a wrapper over a native NavigationItem, and every member forwards
 * directly to it. IsHidden is read through IsOpen and set through SetOpen, and Index goes through
 * GetItemIndex and SetItemIndex.
 */
using System;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data;

public class GridPivotItem
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NavigationItem nativeItem;

	internal GridPivotItem(NavigationItem pivotItem)
	{
		nativeItem = pivotItem;
	}

	public bool IsHidden
	{
		get
		{
			return nativeItem.IsOpen();
		}
		set
		{
			nativeItem.SetOpen(value);
		}
	}

	/// <summary>
	/// The count is passed unchanged to MoveRelative.
	/// </summary>
	public void Move(int count)
	{
		nativeItem.MoveRelative(count);
	}

	public string GetStringValue()
	{
		return nativeItem.GetText();
	}

	public double GetDoubleValue()
	{
		return nativeItem.GetNumber();
	}

	public DateTime GetDateTimeValue()
	{
		return nativeItem.GetDate();
	}

	public object Value => nativeItem.GetValue();

	public string Name => nativeItem.GetKey();

	public int Index
	{
		get
		{
			return nativeItem.GetItemIndex();
		}
		set
		{
			nativeItem.SetItemIndex(value);
		}
	}
}
