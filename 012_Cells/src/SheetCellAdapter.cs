/*
 * Exposes one CellValue2 and one BorderInfo through the ValueBuffer interface, as a buffer with a
 * single slot. Most index arguments are ignored: reads return fields of those two objects, writes
 * pass values to their copy methods, and range and search members return fixed values. Extract and
 * Insert return the internal cellData itself, so callers that keep it see later writes.
 */
using System.Runtime.CompilerServices;

internal sealed class SheetCellAdapter : ValueBuffer
{
	/// <summary>
	/// The same instance is kept for the object's lifetime and only its fields change, so writes
	/// can skip a copy by comparing references.
	/// </summary>
	private readonly CellValue2 cellData = new CellValue2();

	internal BorderInfo formatState = new BorderInfo();

	public SheetCellAdapter()
	{
	}

	/// <summary>
	/// Adds delta to andf, the value Capacity reports; for example, andf 2 with delta -1 gives 1.
	/// </summary>
	internal void OffsetFormatIndent(int delta)
	{
		formatState.andf += delta;
	}

	internal CellValue2 GetCellData()
	{
		return cellData;
	}

	[SpecialName]
	public override int mwt()
	{
		return 1;
	}

	public override int mwt(int index)
	{
		return cellData.Style;
	}

	public override int mwu(int index)
	{
		return 0;
	}

	public override int mwt(int index, int count)
	{
		return 0;
	}

	public override int mwt(int index, int start, int end)
	{
		return 0;
	}

	public override bool mwv(int index)
	{
		return index == 0;
	}

	public override int mwu(int index, int count)
	{
		return 0;
	}

	public override int mww(int index)
	{
		return 0;
	}

	public override int mwx(int index)
	{
		return 0;
	}

	public override int mwt(int index, bool forward)
	{
		return -1;
	}

	public override Cursor mww()
	{
		return new AlternatingCounter(0, -2);
	}

	public override Cursor mwt(int start, int end, bool includeCurrent)
	{
		return new AlternatingCounter(0, includeCurrent ? (-1) : (-2));
	}

	[SpecialName]
	public override int mwu()
	{
		return 1;
	}

	public override void mwy(int index)
	{
	}

	public override void mwy(int index, int count)
	{
	}

	public override int mww(int index, int count)
	{
		return 0;
	}

	public override int mwv(int index, int count)
	{
		// Returns 1 for any index at or below zero and 0 otherwise, so only a query at the first
		// slot sees one item.
		return (index <= 0) ? 1 : 0;
	}

	public override void mwz(int index, int delta)
	{
		// Style changes only for indices at or below zero; for example, Style 3 with delta 2
		// becomes 5, cast back to short.
		if (index <= 0)
		{
			cellData.Style = (short)(cellData.Style + delta);
		}
	}

	public override void mxa(int index)
	{
	}

	public override bool mxb(int index, int count)
	{
		return false;
	}

	public override void Resize(int size)
	{
	}

	public override void Clear()
	{
	}

	public override int Count2()
	{
		return 0;
	}

	public override int Add(int index, CellValue2 value)
	{
		// The index is ignored, and the value's fields overwrite the single cell.
		cellData.CopyFrom(value);
		return 0;
	}

	public override int CopyItems(int index, CellValue2[] values, int offset, int count)
	{
		cellData.CopyFrom(values[offset]);
		return 0;
	}

	public override int CopyFrom(int index, ValueBuffer source, int sourceIndex, int count, int flags)
	{
		// A negative sourceIndex makes the source choose a position through mwt(-1, false); a
		// result of -1 or lower skips the copy.
		if (sourceIndex < 0)
		{
			sourceIndex = source.mwt(-1, false);
		}
		if (sourceIndex > -1)
		{
			CellValue2 value = source.Extract(sourceIndex, cellData, 7);
			// Extract gets cellData as its target and may return it, in which case copying the
			// object onto itself is skipped.
			if ((object)value != cellData)
			{
				cellData.CopyFrom(value);
			}
		}
		return 0;
	}

	public override int IndexOf2(int index)
	{
		return cellData.aktr;
	}

	public override void Swap(int index, int value)
	{
		cellData.aktr = value;
	}

	public override ValueKind11 GetHandle(int index)
	{
		return cellData.akts;
	}

	public override object GetItem(int index)
	{
		return cellData.aktt;
	}

	public override void SetItem(int index, CellValue2 value)
	{
		// A write of the same instance, such as one returned by Extract, is skipped; otherwise
		// fields are copied with flags 4.
		if ((object)value != cellData)
		{
			cellData.CopyFieldsFrom(value, 4);
		}
	}

	public override int GetLength(int index)
	{
		// The length is stored on the payload object in aktt, whose type follows akts; kinds other
		// than String and Formula report -1.
		ValueKind11 kind = cellData.akts;
		if (kind == ValueKind11.String)
		{
			return ((CellStyleRef)cellData.aktt).bjzy;
		}
		if (kind == ValueKind11.Formula)
		{
			return ((FormulaCell2)cellData.aktt).auqi;
		}
		return -1;
	}

	public override void SetLength(int index, int length)
	{
		ValueKind11 kind = cellData.akts;
		if (kind != ValueKind11.String)
		{
			if (kind != ValueKind11.Formula)
			{
				return;
			}
		}
		else
		{
			((CellStyleRef)cellData.aktt).bjzy = length;
			return;
		}
		((FormulaCell2)cellData.aktt).auqi = length;
	}

	public override CellValue2 Insert(int index, CellValue2 value)
	{
		return cellData;
	}

	public override CellValue2 Extract(int index, CellValue2 target, int flags)
	{
		// Returns the internal cell rather than target, so target and flags have no effect.
		return cellData;
	}

	public override void Store(int index, CellValue2 value, int flags)
	{
		if ((object)value != cellData)
		{
			cellData.CopyFieldsFrom(value, flags);
		}
	}

	[SpecialName]
	public override bool IsReadOnly()
	{
		return false;
	}

	[SpecialName]
	public override bool IsFull()
	{
		return false;
	}

	[SpecialName]
	public override bool IsEmpty()
	{
		// Reports empty even though the cell holds a value; Count2 likewise returns 0.
		return true;
	}

	[SpecialName]
	public override int Capacity()
	{
		return formatState.andf;
	}

	[SpecialName]
	public override int Version()
	{
		return formatState.andi;
	}

	[SpecialName]
	public override void Remove(int value)
	{
		formatState.andi = value;
	}

	public override byte GetByte(int index)
	{
		if (index != 0)
		{
			return formatState.andh;
		}
		return formatState.andg;
	}

	public override void SetByte(int index, byte value)
	{
		if (index == 0)
		{
			formatState.andg = value;
		}
		else
		{
			formatState.andh = value;
		}
	}

	[SpecialName]
	public override int Size()
	{
		return formatState.andj;
	}

	[SpecialName]
	public override void RemoveAt2(int value)
	{
		formatState.andj = (short)value;
	}

	public override bool Contains(int index, int count)
	{
		return false;
	}

	public override BorderInfo GetBit(BorderInfo target, int flags)
	{
		return formatState;
	}

	public override void SetBit(BorderInfo value, int flags)
	{
		if ((object)value != formatState)
		{
			formatState.CopyFields(value, flags);
		}
	}

	public override object GetSyncRoot()
	{
		return null;
	}
}
