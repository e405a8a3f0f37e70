/*
 * Wraps a drawing on a sheet and holds a label, a locked flag, an anchor row and column, and an
 * entries collection that is created on demand. Most accessors forward either to the drawing or to
 * the drawing's text frame returned by Model. Once entries exist, renaming and hiding are ignored.
 * CopyFrom duplicates another shape's text frame, flags and entries. It either keeps the source's
 * reference key or generates fresh keys and remaps every entry key.
 */
using System;
using System.Collections;
using System.ComponentModel;

internal sealed class DiagramShape
{
	[Tracked]
	private SpreadsheetRange drawing;

	[Tracked]
	internal AnchorCollection Sheet;

	private bool locked;

	internal string Label;

	internal string ReferenceKey;

	private int row;

	private short column;

	internal CellValue3 Entries;

	/// <summary>
	/// Unlocked constructor with no anchor, so row and column stay 0. The label starts as a string
	/// produced through the owning workbook.
	/// </summary>
	internal DiagramShape(AnchorCollection sheet)
	{
		Sheet = sheet;
		Worksheet3 worksheet = Sheet.GetSheet();
		drawing = new SpreadsheetRange(worksheet.ork(), this);
		locked = false;
		Label = Sheet.GetSheet().workbook.bcwg().apni().bsnb();
	}

	/// <summary>
	/// Locked constructor anchored to a row and a column. The column is truncated to short.
	/// </summary>
	internal DiagramShape(AnchorCollection sheet, int trow, int lcol)
	{
		locked = true;
		row = trow;
		column = (short)lcol;
		Sheet = sheet;
		Worksheet3 worksheet = Sheet.GetSheet();
		drawing = new SpreadsheetRange(worksheet.ork(), this);
		Label = Sheet.GetSheet().workbook.bcwg().apni().bsnb();
	}

	public string Text()
	{
		return Label;
	}

	public void Text(string name)
	{
		// A shape with at least one entry keeps its label. A null or empty collection allows the
		// change.
		if (Entries != null && Entries.Count > 0)
		{
			return;
		}
		Label = name;
	}

	internal bool IsLocked()
	{
		return locked;
	}

	internal void IsLocked(bool b)
	{
		locked = b;
	}

	internal StyledText Model()
	{
		return Drawing().GetTextFrame();
	}

	internal void UpdateLayout()
	{
		int columnIndex;
		// Row 0 leaves top at 1. Any other row computes top from the row before the anchor.
		int top = 1;
		if (row != 0)
		{
			int rowIndex = row - 1;
			// Near the last row the layout uses a row four further up, so row 1048575 gives index
			// 1048570 instead of 1048574.
			if (row > 1048570)
			{
				rowIndex = row - 5;
			}
			top = LayoutMath.abpg(drawing, 0, 0, rowIndex, 0) + (int)(LayoutMath.abph(drawing, rowIndex, 105) + 0.5);
		}
		// Columns above 16380 move three left and the rest move one right. For example, column 5
		// gives 6 and 16383 gives 16380.
		if (column > 16380)
		{
			columnIndex = column - 3;
		}
		else
		{
			columnIndex = column + 1;
		}
		int left = LayoutMath.abph(drawing, 0, 0, columnIndex, 0) + (int)(LayoutMath.abph(drawing, columnIndex, 240) + 0.5);
		// Places a fixed 128 by 74 box at the computed left and top.
		drawing.SetRawGeometry(default(Anchor), false, left, top, 128.0, 74.0);
	}

	public SpreadsheetRange Drawing()
	{
		return drawing;
	}

	/// <summary>
	/// Width and Height return the anchor row and column, not a size.
	/// </summary>
	public int Width()
	{
		return row;
	}

	internal void Width(int value)
	{
		row = value;
	}

	public int Height()
	{
		return column;
	}

	internal void Height(int value)
	{
		column = (short)value;
	}

	public bool HasEntries()
	{
		if (Entries != null)
		{
			return Entries.Count > 0;
		}
		return false;
	}

	/// <summary>
	/// The new collection is empty, so HasEntries stays false until something is added to it.
	/// </summary>
	public CellValue3 GetEntries()
	{
		if (Entries == null)
		{
			Entries = new CellValue3(this);
		}
		return Entries;
	}

	public string Title()
	{
		return Model().bico();
	}

	public void Description(string s)
	{
		Model().bibz(s);
	}

	public string Subtitle()
	{
		return Model().bicp();
	}

	public void Title(string s)
	{
		Model().bicb(s);
	}

	public FontSpec Font()
	{
		return Model().bich();
	}

	public void Place(int firstRow, int firstCol, FontSpec font, FlagSet4 flags)
	{
		Model().bica(firstRow, firstCol, font, flags);
	}

	public LayoutCell GetPort(int row, int col)
	{
		return Model().bicb(row, col);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public ArrayList GetChildren()
	{
		return Model().bibz(false, false);
	}

	public LayoutCell[] Ports()
	{
		// Copies the text frame's child list into a typed array. Any element that is not a
		// LayoutCell makes the cast throw InvalidCastException.
		ArrayList arrayList = Model().bibz(false, false);
		LayoutCell[] array = new LayoutCell[arrayList.Count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = (LayoutCell)arrayList[i];
		}
		return array;
	}

	public bool IsVisible()
	{
		return !drawing.GetWrapFlag();
	}

	public void IsHidden(bool value)
	{
		// Ignored while the shape has entries.
		if (!HasEntries())
		{
			drawing.SetWrapFlag(!value);
		}
	}

	public FillStyle3 FillStyle()
	{
		return Model().ExtraState.GetVerticalText();
	}

	public void FillStyle(FillStyle3 value)
	{
		Model().ExtraState.SetVerticalText(value);
	}

	public Alignment8 LineStyle()
	{
		return Model().bicx();
	}

	public void LineStyle(Alignment8 value)
	{
		Model().bibz(value);
	}

	public Alignment8 Shadow()
	{
		return Model().ExtraState.GetVerticalAlignment();
	}

	public void Shadow(Alignment8 value)
	{
		Model().ExtraState.SetVerticalAlignment(value);
	}

	internal void ConnectTo(DiagramShape w, CopyContext opts)
	{
		drawing.ApplyBounds(w.drawing, opts);
	}

	internal void CopyFrom(DiagramShape w, CopyContext opts)
	{
		// The text frame is copied first, then the lock flag and the label. Entries are copied
		// only when the source has at least one.
		Model().bibz(w.Model(), opts);
		locked = w.locked;
		Label = w.Label;
		if (w.Entries != null && w.Entries.Count > 0)
		{
			Hashtable hashtable = null;
			// When the options flag holds, the source key is reused and no remap table is built,
			// so each entry copy receives null.
			if (opts.beul())
			{
				ReferenceKey = w.ReferenceKey;
			}
			else
			{
				// Otherwise a fresh key is built from a new GUID placed between two pooled
				// strings. The source's key maps to it, or the first entry's key does when the
				// source key is null.
				string text = Guid.NewGuid().ToString();
				ReferenceKey = StringPool.Lookup(-187699798) + text + StringPool.Lookup(-187720493);
				hashtable = new Hashtable();
				string text2 = w.ReferenceKey;
				if (text2 == null)
				{
					text2 = w.Entries[0].Key;
				}
				hashtable.Add(text2, ReferenceKey);
				// The label is rebuilt from a pooled prefix and the new key.
				Label = StringPool.Lookup(-187699790) + ReferenceKey;
				foreach (ResultItem item in w.Entries)
				{
					// Each other distinct entry key gets its own new GUID-based key. A key already
					// in the table keeps its first mapping.
					if (hashtable[item.Key] == null)
					{
						hashtable.Add(item.Key, StringPool.Lookup(-187699798) + Guid.NewGuid().ToString() + StringPool.Lookup(-187720493));
					}
				}
			}
			// Entries are rebuilt from scratch. Each one is copied through the remap table and
			// added in source order.
			Entries = new CellValue3(this);
			foreach (ResultItem source in w.Entries)
			{
				ResultItem copy = new ResultItem(Entries);
				copy.CopyFrom(source, opts, hashtable);
				Entries.atft(copy);
			}
		}
	}

	public bool IsCurved()
	{
		return drawing.GetTextFrame().ExtraState.GetResizeShape();
	}

	public void IsCurved(bool value)
	{
		drawing.GetTextFrame().ExtraState.SetResizeShape(value);
	}

	public double X()
	{
		return Drawing().alby();
	}

	public void X(double value)
	{
		Drawing().albi(value);
	}

	public double Y()
	{
		return Drawing().albu();
	}

	public void Y(double value)
	{
		Drawing().akyn(value);
	}

	public int Rotation()
	{
		return Drawing().GetWidthPixels();
	}

	public void Rotation(int value)
	{
		Drawing().SetWidthPixels(value);
	}

	public int Opacity()
	{
		return Drawing().albv();
	}

	public void Opacity(int value)
	{
		Drawing().akxy(value);
	}

	public double Scale()
	{
		return Drawing().GetWidthCm();
	}

	public void Scale(double value)
	{
		Drawing().SetWidthCm(value);
	}

	public double Angle()
	{
		return Drawing().albw();
	}

	public void Angle(double value)
	{
		Drawing().akyo(value);
	}
}
