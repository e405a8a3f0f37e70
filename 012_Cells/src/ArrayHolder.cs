/*
 * Stores an Array in a cell. Value reads and writes that array, and Clone makes a new holder that
 * shares the same array reference and context. CopyFrom takes the array from a compatible cell.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal sealed class ArrayHolder : CellBase
{
	private Array items;
	public Array GetItems()
	{
		return this.items;
	}

	public void SetItems(Array array)
	{
		this.items = array;
	}

	public override object Value
	{
		get
		{
			return this.GetItems();
		}
		set
		{
			// A non-Array value throws InvalidCastException here, while null passes through and
			// clears the items.
			this.SetItems((Array)value);
		}
	}

	public override CellBase Clone()
	{
		ArrayHolder holder = new ArrayHolder();
		holder.SetItems(this.items);
		holder.SetContext(this.GetContext());
		return holder;
	}

	/// <summary>
	/// The context is copied before the kind check. A cell with any kind code other than 7 or 9
	/// therefore throws ArgumentOutOfRangeException after this cell's context has already changed.
	/// </summary>
	public override CellBase CopyFrom(CellBase other)
	{
		this.SetContext(other.GetContext());
		int num = other.GetKindCode();
		switch (num)
		{
		case 7:
			this.SetItems((Array)((ValueNode3)other).Payload());
			break;
		case 9:
			this.SetItems(((ArrayHolder)other).GetItems());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
} // class ArrayHolder
