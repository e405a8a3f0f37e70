/*
 * Tests whether a cell's formatting matches the workbook format at activeIndex. In simple mode the
 * comparison covers fill style and colours; otherwise it compares font colour. An activeIndex
 * outside the format list counts as a match. The palette colour can be refreshed from the active
 * format and resolved against a workbook.
 */
using System.Drawing;

[CollectionType]
internal sealed class RenderState
{
	private readonly CodeEmitter2 emitter;

	private int activeIndex;

	private bool useSimpleMatch = true;

	private CellColor palette = new CellColor(false);

	internal RenderState(CodeEmitter2 emitter)
	{
		this.emitter = emitter;
		activeIndex = -1;
	}

	internal bool IsMatch(Worksheet2 sheet, int index, ValueBuffer buffer, int offset, CellValue2 cell)
	{
		Workbook3 workbook = sheet.aihd();
		if (activeIndex < 0 || activeIndex >= workbook.bcxd().Count)
		{
			return true;
		}
		CellFormat7 format = workbook.bcxd()[activeIndex];
		RangeContext context = new RangeContext(sheet);
		// A negative offset builds the context from the buffer, or from the index when there is no
		// buffer. Otherwise the buffer is read at that offset.
		if (offset < 0)
		{
			if (buffer == null)
			{
				context.aaqd(index, cell.Style);
			}
			else
			{
				context.aaqd(buffer, cell.Style);
			}
		}
		else
		{
			context.aaqe(buffer, cell.Style, offset);
		}
		if (useSimpleMatch)
		{
			CellEditor.tom(context, BorderFlags3.Fill, -196609);
			// A solid format only needs the first colour to match. None only needs the cell to
			// have no fill. Any other pattern must match the style and both colours.
			if (format.bmjs() == BorderStyle4.Solid)
			{
				if (context.aaqa.bmjs() == BorderStyle4.Solid)
				{
					return ColorsEqual(workbook.bcwg(), context.aaqa.bmip, format.bmip);
				}
				return false;
			}
			if (format.bmjs() == BorderStyle4.None)
			{
				return context.aaqa.bmjs() == BorderStyle4.None;
			}
			if (context.aaqa.bmjs() != format.bmjs() || !ColorsEqual(workbook.bcwg(), context.aaqa.bmip, format.bmip) || !ColorsEqual(workbook.bcwg(), context.aaqa.bmio, format.bmio))
			{
				return false;
			}
			return true;
		}
		CellEditor.tom(context, BorderFlags3.Font, -196609);
		// In this case a match means the font colour's RGB, with alpha masked off, is all zero.
		if (format.bmip.anij())
		{
			return (context.aaqa.bmkp().tjj().ToArgb() & 0xFFFFFF) == 0;
		}
		return context.aaqa.bmkp().tii().anii(format.bmip, workbook.bcwg(), workbook.bcwg());
	}

	/// <summary>
	/// Colours are compared by their resolved ARGB, so two differently specified colours that
	/// resolve to the same value count as equal.
	/// </summary>
	private bool ColorsEqual(Workbook workbook, CellColor first, CellColor second)
	{
		Color color = first.anii(workbook);
		int argb = color.ToArgb();
		color = second.anii(workbook);
		return argb == color.ToArgb();
	}

	/// <summary>
	/// Copies the match mode and the active index, but not the palette.
	/// </summary>
	internal void CopyStateFrom(RenderState other, bool unused)
	{
		useSimpleMatch = other.useSimpleMatch;
		activeIndex = other.activeIndex;
	}

	public bool UseSimpleMatch()
	{
		return useSimpleMatch;
	}

	public void SetUseSimpleMatch(bool value)
	{
		// Calls through the emitter chain with 1 before storing the new mode.
		emitter.arki().bkam().bnjm().opc(1);
		useSimpleMatch = value;
	}

	internal int GetActiveIndex()
	{
		return activeIndex;
	}

	internal void SetActiveIndex(int index)
	{
		activeIndex = index;
	}

	internal CellColor GetPalette()
	{
		return palette;
	}

	internal void SetPalette(CellColor color)
	{
		palette = color;
	}

	public Color GetColor(Workbook3 workbook)
	{
		return palette.anii(workbook.bcwg());
	}

	/// <summary>
	/// Leaves the palette unchanged when the index is out of range.
	/// </summary>
	internal void UpdatePalette(Workbook3 workbook)
	{
		if (activeIndex >= 0 && activeIndex < workbook.bcxd().Count)
		{
			CellFormat7 format = workbook.bcxd()[activeIndex];
			palette = format.bmip;
		}
	}
}
