/*
 * Collects text layouts for a run of cells and fits their text into column widths. AddEntry queues
 * the layouts. Layout then measures each visible, non-empty text against the summed width of its
 * columns, lets single-cell text spill into the empty entries that directly follow it, and
 * truncates whatever still does not fit. When every entry is empty or hidden and scale is under
 * 10, Layout also shrinks oversized fonts. Dispose drops the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class PageCacheStore : IDisposable
{
	internal PageCacheStore(int columnIndex, float dataAreaWidth)
	{
		this.entries = new List<TextLayout5>();
		this.capacity = columnIndex;
		this.scale = dataAreaWidth;
	}

	internal void AddEntry(Worksheet2 sheet, CellRenderer2 cellInfo)
	{
		TextLayout5 pendingCell = new TextLayout5(sheet, cellInfo);
		// For a right-aligned entry whose Index is below its OffsetY, queued empty-text entries at
		// or beyond Index are removed. The scan runs backwards so each RemoveAt leaves the
		// unvisited items' positions unchanged.
		if (pendingCell.Style == Alignment8.Right && pendingCell.Index < pendingCell.OffsetY)
		{
			for (int i = this.entries.Count - 1; i >= 0; i--)
			{
				TextLayout5 lastPendingCell = this.entries[i];
				if (lastPendingCell.OffsetY >= pendingCell.Index && string.IsNullOrEmpty(lastPendingCell.Text))
				{
					this.entries.RemoveAt(i);
				}
			}
		}
		this.entries.Add(pendingCell);
	}

	internal int GetSpan(Worksheet3 sheet, int firstRow, int lastRow)
	{
		// Sums widths over the inclusive range firstRow..lastRow.
		return sheet.opj().aies.SumRange(firstRow, lastRow);
	}

	internal int SumCounts(Worksheet3 sheet, int firstRow, int lastRow)
	{
		int total = 0;
		// The range is inclusive, so rows 3 to 5 add three values.
		for (int i = firstRow; i <= lastRow; i++)
		{
			total += sheet.opj().aigq(i);
		}
		return total;
	}

	internal void Layout(NoteTracker samples, SpreadsheetWriter2 oct)
	{
		int count = this.entries.Count;
		int autoShrinkCount = 0;
		for (int i = 0; i < count; i++)
		{
			TextLayout5 cell = this.entries[i];
			// Empty or hidden entries are not measured. They only count toward the font-shrinking
			// check after the loop.
			if (string.IsNullOrEmpty(cell.Text) || cell.IsHidden)
			{
				autoShrinkCount++;
			}
			else
			{
				int availableWidth = cell.MeasureWidth(samples.asjx);
				// The span starts at OffsetY and covers MarginLeft columns. For example, OffsetY 4
				// with MarginLeft 3 sums columns 4 to 6.
				int cellWidth = this.GetSpan(samples.asjy, cell.OffsetY, cell.OffsetY + cell.MarginLeft - 1);
				if (availableWidth > cellWidth)
				{
					// Only an entry that is one column wide and one row tall may spill into its
					// neighbours.
					if (cell.MarginLeft == 1 && cell.MarginTop == 1)
					{
						// Counts the empty entries directly after this one, and
						// HideFollowingCells hides that many entries right after this one.
						int extraWidth = this.CountEmptyFollowing(count, i);
						if (extraWidth > 0)
						{
							// For example, with two empty entries following, MarginLeft grows from
							// 1 to 3, the width is re-summed over three columns, and entries i+1
							// and i+2 are hidden.
							cell.MarginLeft += extraWidth;
							cellWidth = this.GetSpan(samples.asjy, cell.OffsetY, cell.OffsetY + cell.MarginLeft - 1);
							this.HideFollowingCells(i, extraWidth);
						}
						if (availableWidth > cellWidth)
						{
							this.TruncateToWidth(samples, cell, cellWidth);
						}
					}
					else
					{
						if (cell.MarginTop > 1)
						{
							FontSpec format = cell.Typeface.bmkp();
							int fontHeight = TextMeasurer4.MeasureString(format.tjc(), (float)format.tiz(), cell.Text, format.tjs()).Height;
							// For a multi-row entry, the width is multiplied by how many lines of
							// the measured text height fit in the summed row heights. The division
							// is integer, so rows shorter than one line give a width of zero.
							int rowCount = this.SumCounts(samples.asjy, cell.OffsetX, cell.OffsetX + cell.MarginTop - 1) / fontHeight;
							cellWidth *= rowCount;
						}
						if (availableWidth > cellWidth)
						{
							this.TruncateToWidth(samples, cell, cellWidth);
						}
					}
				}
			}
		}
		// Font shrinking runs only when the loop counted every entry as empty or hidden, scale is
		// below 10, and the document mode is Normal.
		if (autoShrinkCount == count && this.scale < 10f && oct.document.blre == Mode.Normal)
		{
			float dataAreaWidth = this.scale;
			for (int j = 0; j < count; j++)
			{
				TextLayout5 cell2 = this.entries[j];
				// A typeface larger than scale + 3.75 is replaced by a new CellFormat7 built from
				// it, with size scale - 3.75 truncated to a whole number and at least 1. For
				// example, scale 8 gives a threshold of 11.75 and a new size of 4.
				if (cell2.Typeface != null && cell2.Typeface.bmkp().tjf() > dataAreaWidth + 3.75)
				{
					int newSize = (int)(dataAreaWidth - 3.75);
					if (newSize <= 0)
					{
						newSize = 1;
					}
					CellFormat7 so = new CellFormat7(oct.bvwd.apnn());
					so.bmjm(cell2.Typeface);
					cell2.Typeface = so;
					so.bmkp().tit(newSize);
				}
			}
		}
	}

	private void TruncateToWidth(NoteTracker samples, TextLayout5 cell, int newWidth)
	{
		// In the run-based path, runs are re-measured and re-added in order until their running
		// total passes newWidth. The last run is then cut to the room left for it, newWidth + its
		// width - total. For example, newWidth 100 with runs of 60 and 70 gives a total of 130, so
		// the second run is cut to 40.
		if (cell.Font.trp())
		{
			ArrayList gdsArray = cell.Font.trs();
			int densWidth = 0;
			int arraySize = gdsArray.Count;
			cell.Runs.Clear();
			for (int i = 0; i < arraySize; i++)
			{
				TextRun2 gds = (TextRun2)gdsArray[i];
				gds.bggx = samples.asjx.acnc(gds.bggw, gds.bggv);
				densWidth += gds.bggx;
				cell.Runs.Add(gds);
				if (densWidth > newWidth)
				{
					string[] densResult = samples.asjx.acnb(gds.bggw, gds.bggv, newWidth + gds.bggx - densWidth, Alignment8.Left);
					gds.bggv = densResult[0];
					break;
				}
			}
		}
		else
		{
			// Plain text is cut to newWidth, and only the first returned piece is kept.
			string[] result = samples.asjx.acnb(cell.Typeface.bmkp(), cell.Text, newWidth, cell.Typeface.bmkr());
			cell.Text = result[0];
		}
	}

	private void HideFollowingCells(int startPoint, int extraWidth)
	{
		// Hides entries startPoint+1 through startPoint+extraWidth, starting with the farthest
		// one. The count comes from CountEmptyFollowing, so every index it reaches lies inside the
		// list.
		while (extraWidth > 0)
		{
			TextLayout5 extraCell = this.entries[startPoint + extraWidth];
			extraCell.Typeface = StyleNameMapper.DefaultPalette;
			extraCell.IsStruck = true;
			extraCell.IsHidden = true;
			extraWidth--;
		}
	}

	private int CountEmptyFollowing(int count, int index)
	{
		int extra = 0;
		// Counting stops at the first entry with text, so only a contiguous run of empty entries
		// is counted.
		for (int j = index + 1; j < count; j++)
		{
			if (string.IsNullOrEmpty(this.entries[j].Text))
			{
				extra++;
			}
			else
			{
				break;
			}
		}
		return extra;
	}

	public void Dispose()
	{
		this.entries = null;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<TextLayout5> entries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int capacity;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float scale;
}
