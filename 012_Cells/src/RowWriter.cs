/*
 * Turns one block of worksheet rows into a list of RenderedCell entries, then turns each entry
 * into table-cell markup strings. LayoutRows walks the block's cells in index order and fills gaps
 * and merged regions through AddCellRange and FindMergeRegion. Every new cell passes through
 * AppendCell, which may fold it into the previous one. BuildCellMarkup later picks image, text-run
 * or plain-text markup for a cell, and the attribute, border, font, rotation and hyperlink helpers
 * append into shared StringBuilders. Writing cells also changes outside state (Sheet.bdkl,
 * Sheet.bdkn, Sheet.bdkm, context.aivu) and sets per-cell border flags, so the order of calls
 * matters; Dispose disposes the cells and drops every list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;

/// <summary>
/// Holds the layout state for one row block: the rendered cell list, the row anchor, and the sheet,
/// context, metrics and options it reads from. ParentWriter links to earlier writers, whose Cells
/// lists are read by index when deciding top borders.
/// </summary>
internal sealed class RowWriter : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int StartRow = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int EndRow = -1;

	/// <summary>
	/// These four lists are only tested for being non-empty here. If any of them holds an entry,
	/// HasAnyContent returns true and AddCellRange emits one cell per row instead of one range
	/// cell.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<PendingAnchor> PendingAnchors;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList FloatingCells = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList FooterCells = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList OverflowCells = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<CellReference> ImageRuns = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Cells = new ArrayList();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Exclude]
	internal RowData CurrentBlock = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int SpanCount = 1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Exclude]
	internal Worksheet2 Sheet = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Exclude]
	private ExportContext context = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Exclude]
	internal MetricsProvider Metrics = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool HasGridLines = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Exclude]
	private OutputOptions2 options = null;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal RowWriter ParentWriter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int FirstColumn = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RenderedCell lastCell;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal RenderedCell NextCell;

	/// <summary>
	/// Initializes a new instance of the <see cref="RowWriter" /> class.
	/// </summary>
	/// <param name="exportContext">The export context.</param>
	/// <param name="sheet">The worksheet.</param>
	/// <param name="block">The row data.</param>
	/// <param name="startRow">The first row.</param>
	/// <param name="outputOptions">The output options.</param>
	/// <param name="firstColumn">The first column.</param>
	internal RowWriter(ExportContext exportContext, Worksheet2 sheet, RowData block, int startRow, OutputOptions2 outputOptions, int firstColumn)
	{
		FirstColumn = firstColumn;
		context = exportContext;
		Sheet = sheet;
		StartRow = startRow;
		CurrentBlock = block;
		// Metrics is read from the context once, so later changes to the context's provider do not
		// reach this writer.
		Metrics = exportContext.aiwb();
		options = outputOptions;
	}

	/// <summary>
	/// Builds Cells for the block. Each in-range source cell becomes an image cell, and the rows
	/// between source cells become gap cells. After the last source cell, the rest of the rows up
	/// to Sheet.bdky() are filled, and rows covered by a merge region get filler cells.
	/// </summary>
	internal void LayoutRows()
	{
		// lastRow starts one before the first sheet row, so the first gap check compares against
		// bdke. Example: bdke = 0 gives lastRow = -1; a first cell at row 3 makes rows 0–2 go
		// through AddCellRange first.
		int lastRow = Sheet.bdke - 1;
		CurrentBlock.xyy();
		// The copy is capped at bdky() + 1 cells. For example, bdky() = 9 keeps at most 10 cells
		// even if the block reports more.
		int cellCount = CurrentBlock.xyu();
		if (cellCount > Sheet.bdky() + 1)
		{
			cellCount = Sheet.bdky() + 1;
		}
		Cell[] rowCells = new Cell[cellCount];
		for (int i = 0; i < cellCount; i++)
		{
			rowCells[i] = CurrentBlock.xyu(i);
		}
		int firstRow = Sheet.bdke;
		int maxRow = Sheet.bdky();
		for (int j = 0; j < cellCount; j++)
		{
			// A cell is handled only when its row lies in [bdke, bdky] and after lastRow. Cells at
			// or before lastRow are skipped because an earlier merged cell already covers them.
			if (rowCells[j].akxm() >= firstRow && rowCells[j].akxm() <= maxRow && rowCells[j].akxm() > lastRow)
			{
				// When this context check returns true, layout stops at once and Cells keeps only
				// what was built so far; the trailing fill below does not run.
				if (context.aivc.boxb.sxq(50))
				{
					return;
				}
				// Rows between the previous cell and this one are filled first, so Cells stays in
				// row order.
				if (lastRow + 1 != rowCells[j].akxm())
				{
					AddCellRange(CurrentBlock.xzb(), lastRow + 1, rowCells[j].akxm() - 1, false);
				}
				// AppendCell may fold the new cell into the previous one, so rendered can be that
				// earlier cell with its summed auvg.
				RenderedCell rendered = AddImageCell(rowCells[j], rowCells[j].akxl(), rowCells[j].akxm(), rowCells[j].akza());
				// A cell that is not a merge anchor, or that spans a single row, moves lastRow to
				// the end of its own span. Example: auvf = 4, auvg = 1 gives lastRow = 4.
				if (!rendered.auxb() || rendered.auvg <= 1)
				{
					lastRow = rendered.auvf + rendered.auvg - 1;
					continue;
				}
				// For a multi-row merge, later source cells inside the merge are skipped. The j--
				// puts the first cell beyond it back for the for loop's own j++. Example: auvf =
				// 4, auvg = 3 gives mergedEnd = 6, so cells on rows 5 and 6 are skipped and row 7
				// is handled next.
				int mergedEnd = rendered.auvg + rendered.auvf - 1;
				j++;
				while (j < cellCount)
				{
					if (rowCells[j].akxm() > mergedEnd)
					{
						j--;
						break;
					}
					j++;
				}
				lastRow = mergedEnd;
			}
		}
		// Looks for a merge region that covers the StartRow column and already contains the next
		// unfilled row.
		MergeRange region = FindMergeRegion(StartRow, lastRow + 1, false);
		// Filler cells are added only when Cells is not empty and such a region exists. Otherwise
		// the remaining rows up to bdky() go to one AddCellRange call.
		if (Cells.Count > 0 && region != null)
		{
			if (region.ppq() < Sheet.bdky())
			{
				while (true)
				{
					int regionEnd = region.ppq();
					for (int k = lastRow + 1; k <= regionEnd; k++)
					{
						// Filler cells are marked auvq and have no source cell; one is added per
						// row from lastRow + 1 through the region's last row.
						RenderedCell filler = new RenderedCell(this, null, StartRow, k, -1, -1)
						{
							auvq = true
						};
						filler.auxl();
						AppendCell(filler);
					}
					// The next search passes after = true, so it finds a region that starts
					// strictly below lastRow + 1 and still covers it in its row range.
					region = FindMergeRegion(StartRow, lastRow + 1, true);
					if (region == null || region.ppq() > Sheet.bdky())
					{
						break;
					}
					// Rows between the end of the filled region and the start of the next region
					// become plain cells, and lastRow moves to just before the next region so its
					// rows are filled on the next pass.
					AddCellRange(StartRow, regionEnd + 1, region.ppo() - 1, true);
					lastRow = region.ppo() - 1;
				}
			}
			else
			{
				// The found region reaches to or past bdky(), so the remaining rows are filled as
				// ordinary cells instead of fillers.
				AddCellRange(StartRow, lastRow + 1, Sheet.bdky(), true);
			}
		}
		else
		{
			AddCellRange(StartRow, lastRow + 1, Sheet.bdky(), true);
		}
		// This runs when the previous fill was empty because lastRow + 1 is beyond bdky() but
		// still before bdkg. One extra cell is added, and the last entry of Cells gets the size
		// amqx reports for rows lastRow + 1 to bdkg. That entry is the coalesced cell when
		// AppendCell merged the new one.
		if (lastRow + 1 > Sheet.bdky() && lastRow < Sheet.bdkg)
		{
			AddCellRange(StartRow, lastRow + 1, lastRow + 1, true);
			((RenderedCell)Cells[Cells.Count - 1]).auwl = Sheet.bdkx().aqml().aciy.amqx(lastRow + 1, Sheet.bdkg);
		}
	}

	/// <summary>
	/// Returns the first merge range from aqkr, in list order, whose column span holds the column
	/// and whose last row (ppq) is at or after beginRowIndex. Returns null when there is no list or
	/// no match.
	/// </summary>
	internal MergeRange FindMergeRegion(int column, int beginRowIndex, bool after)
	{
		if (Sheet.bdkx().aqkr != null && Sheet.bdkx().aqkr.Count > 0)
		{
			for (int i = 0; i < Sheet.bdkx().aqkr.Count; i++)
			{
				MergeRange range = Sheet.bdkx().aqkr[i];
				// Example: a range with ppo = 5 and ppq = 8 whose columns include the column
				// matches beginRowIndex = 6 only with after = false. It matches beginRowIndex = 3
				// only with after = true.
				bool matches = column >= range.ppl() && column <= range.ppp() && beginRowIndex <= range.ppq();
				// With after = false the range must already contain the row (ppo <=
				// beginRowIndex); with after = true it must start strictly below it.
				matches = ((!after) ? (matches && beginRowIndex >= range.ppo()) : (matches && range.ppo() > beginRowIndex));
				if (matches)
				{
					return range;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Drops cells whose auxa(index) check fails. The index passed is the cell's position after
	/// earlier removals.
	/// </summary>
	internal void PruneCells()
	{
		if (Cells.Count == 0)
		{
			return;
		}
		for (int i = 0; i < Cells.Count; i++)
		{
			if (!((RenderedCell)Cells[i]).auxa(i))
			{
				// The i-- makes the loop test the element that shifted into slot i; without it,
				// the element after each removed one would be skipped.
				Cells.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Creates a cell bound to a source cell with the given span and no explicit end row. It
	/// returns whatever AppendCell returns, which may be the earlier cell it merged into.
	/// </summary>
	internal RenderedCell AddImageCell(Cell source, int column, int row, int span)
	{
		RenderedCell rendered = new RenderedCell(this, source, column, row, span, -1);
		// auxl runs before AppendCell, so the merge test in AppendCell sees the cell's computed
		// sizes.
		rendered.auxl();
		return AppendCell(rendered);
	}

	/// <summary>
	/// Adds a cell, or merges it into lastCell when lastCell.auxa(cell) allows. A merge sums auwl
	/// and auvg into lastCell and drops the new cell. Example: lastCell with auwl = 20, auvg = 1
	/// and a new cell with auwl = 15, auvg = 1 becomes auwl = 35, auvg = 2.
	/// </summary>
	private RenderedCell AppendCell(RenderedCell cell)
	{
		if (Cells.Count == 0)
		{
			Cells.Add(cell);
			lastCell = cell;
			return cell;
		}
		// The first cell is always added as is, since there is no lastCell to compare with yet.
		if (lastCell.auxa(cell))
		{
			lastCell.auwl = lastCell.auwl + cell.auwl;
			lastCell.auvg = lastCell.auvg + cell.auvg;
			return lastCell;
		}
		Cells.Add(cell);
		lastCell = cell;
		return cell;
	}

	/// <summary>
	/// Emits cells for rows beginRow..endRow in one of three ways. An empty range (endRow &lt;
	/// beginRow) adds nothing.
	/// </summary>
	internal void AddCellRange(int column, int beginRow, int endRow, bool groupHidden)
	{
		if (endRow < beginRow)
		{
			return;
		}
		int rowCount = endRow - beginRow + 1;
		// When any pending list has entries, every row gets its own cell carrying auwo = endRow.
		// Rows covered by a cell's auvo range are skipped.
		if (HasAnyContent())
		{
			for (int i = beginRow; i <= endRow; i++)
			{
				RenderedCell rendered = new RenderedCell(this, null, column, i, -1, -1);
				rendered.auwo = endRow;
				rendered.auxl();
				AppendCell(rendered);
				// The loop jumps to auvo.mam.avci, and its own i++ then continues on the row after
				// that range.
				if (rendered.auvo != null)
				{
					i = rendered.auvo.mam.avci;
				}
			}
		}
		else if (options.bixx() || (CurrentBlock != null && CurrentBlock.xzp() && !CurrentBlock.xzn().bllg()) || rowCount > 64 || (groupHidden && rowCount > 16 && !options.biyf()))
		{
			// A single cell covers the whole range (end row passed as the last argument). This
			// happens when bixx() is set, when the block condition holds, for more than 64 rows,
			// or for more than 16 rows with groupHidden when biyf() is off. Example: rows 10–89
			// (80 rows) always collapse into one cell; rows 10–29 collapse only with groupHidden.
			RenderedCell range = new RenderedCell(this, null, column, beginRow, -1, endRow);
			range.auxl();
			AppendCell(range);
		}
		else
		{
			for (int j = beginRow; j <= endRow; j++)
			{
				RenderedCell rendered = new RenderedCell(this, null, column, j, -1, -1);
				rendered.auxl();
				AppendCell(rendered);
			}
		}
	}

	/// <summary>
	/// Chooses the markup form for a cell: image markup when BuildImageMarkup returns something,
	/// plain text markup when the cell has no runs (auvu null or empty), and run markup otherwise.
	/// </summary>
	internal string BuildCellMarkup(RenderedCell cell)
	{
		string markup = BuildImageMarkup(cell);
		if (markup != null)
		{
			return markup;
		}
		if (cell.auvu == null || cell.auvu.Count == 0)
		{
			return BuildTextCellMarkup(cell, false);
		}
		return BuildRunsMarkup(cell);
	}

	/// <summary>
	/// Writes a cell whose runs are positioned absolutely, followed by a nested table that holds
	/// the cell's own text built in presentation mode.
	/// </summary>
	private string BuildRunsMarkup(RenderedCell cell)
	{
		int count = cell.auvu.Count;
		// Capacity is a rough guess of 100 characters per run plus 100; StringBuilder grows past
		// it if needed.
		StringBuilder stringBuilder = new StringBuilder(100 * count + 100);
		AppendCellStart(stringBuilder, cell, false, false);
		string attributes = BuildCellAttributes(cell, false, true);
		stringBuilder.Append(attributes);
		// The tag is closed differently when both auwr and auvr are set, because the attribute
		// text ends in a different way in that case.
		if (cell.auwr && cell.auvr)
		{
			stringBuilder.Append('>');
		}
		else
		{
			stringBuilder.Append("\">");
		}
		// Runs are written from last to first, so the run at index 0 comes last in the markup.
		for (int index = count - 1; index >= 0; index--)
		{
			TextRun2 run = (TextRun2)cell.auvu[index];
			AppendRun(stringBuilder, run, cell);
		}
		// The spacer images are 5 by 5 unless context.aivy() is true, in which case they are 0 by
		// 0.
		string imageSize = ((!context.aivy()) ? "width=\"5\" height=\"5\"" : "width=\"0\" height=\"0\"");
		stringBuilder.Append("<DIV style=\"position:absolute\"><TABLE border=\"0\" cellpadding=\"0\" cellspacing=\"0\"><TR><TD><IMG " + imageSize + StringTable.buhs(-1669363625));
		stringBuilder.Append(StringTable.buhs(-1669363590));
		stringBuilder.Append(StringTable.buhs(-1669376970));
		// This second BuildTextCellMarkup call runs BuildCellAttributes again, so any col counter
		// it advances (Sheet.bdkl or Sheet.bdkn) moves again for this cell.
		string value = BuildTextCellMarkup(cell, true);
		stringBuilder.Append(value);
		stringBuilder.Append("</TR></table>");
		stringBuilder.Append(StringTable.buhs(-1669377318));
		stringBuilder.Append("<TABLE border=\"0\" cellpadding=\"0\" cellspacing=\"0\"><TR><TD><IMG " + imageSize + " border=\"0\">");
		stringBuilder.Append("</TD></TR></TABLE>");
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Returns null when the cell has no source or the source yields no bytes, so BuildCellMarkup
	/// falls back to text. Otherwise it fits the picture into the cell keeping its aspect ratio and
	/// writes it either inline or as a separate resource.
	/// </summary>
	private string BuildImageMarkup(RenderedCell cell)
	{
		if (cell.auvd == null)
		{
			return null;
		}
		byte[] data = cell.auvd.alav();
		// A null or empty byte array means there is no picture, which is not an error.
		if (data == null || data.Length < 1)
		{
			return null;
		}
		MemoryStream memoryStream = new MemoryStream(data);
		Image image = Image.FromStream(memoryStream);
		OutputOptions2 outputOptions = context.aivr;
		string source = string.Empty;
		// The box is one pixel smaller than the cell in each direction; its height comes from
		// auya() converted through DpiSettings.
		int imageWidth = cell.auwl - 1;
		int imageHeight = DpiSettings.agpo(cell.auya(), (double)DpiSettings.agpo()) - 1;
		float ratio = (float)image.Height / (float)image.Width;
		int scaledHeight = (int)(imageWidth * ratio);
		int scaledWidth = (int)(imageHeight / ratio);
		// Aspect fit: if the width-scaled height is too tall, the width shrinks; otherwise, if the
		// height-scaled width is too wide, the height shrinks. Example: a 99×49 box and a square
		// image give scaledHeight 99 and overflow 50, so the width becomes 49. A 400×100 image
		// (ratio 0.25) in a 100×50 box gives scaledHeight 25 and overflow -25, so the height
		// becomes 25.
		int overflow = scaledHeight - imageHeight;
		if (overflow > 0)
		{
			imageWidth = scaledWidth;
		}
		else if (scaledWidth > imageWidth)
		{
			imageHeight = scaledHeight;
		}
		// With biwz the original bytes are embedded as base64 text. Otherwise the image is
		// re-encoded into a FrameBuffer registered with context.aivs.
		if (outputOptions.biwz())
		{
			source = Convert.ToBase64String(cell.auvd.alav(), 0, (int)memoryStream.Length);
		}
		else
		{
			// zxe is called before the image is saved into the buffer's stream and zxf after it,
			// so the buffer is open while the data is written.
			FrameBuffer buffer = new FrameBuffer();
			buffer.bavt = true;
			source = "FluxGrid_Image_" + cell.auvd.akww.aeoo.ToString() + StringTable.buhs(-1669527345) + ifz.bqfh(outputOptions.bixl().cahu());
			buffer.bavp = context.aivy(source);
			context.aivs.zxe(buffer);
			source = context.aivy(buffer);
			ImageFormat rawFormat = gjf.bdji(outputOptions.bixl().cahu());
			image.Save(buffer.bavz(), rawFormat);
			context.aivs.zxf(buffer);
		}
		StringBuilder stringBuilder = new StringBuilder(128);
		AppendCellStart(stringBuilder, cell, false, false);
		stringBuilder.Append('>');
		stringBuilder.Append(" <TABLE border=\"0\" style=\"POSITION: absolute\"");
		// relativeSize switches widths to values scaled by Sheet.bdld() through ifz.bqfh;
		// otherwise plain pixel numbers are written.
		bool relativeSize = options.biwx() && options.biww();
		// The left margin is written only when the fitted image is shorter than the box and bllp()
		// is Center. Half the spare height is rounded up: overflow = -25 gives (int)(12.5 + 0.5) =
		// 13.
		if (overflow < 0 && cell.auvm.bllp() == CellAlignment.Center)
		{
			stringBuilder.Append(" marginLeft =\"");
			if (relativeSize)
			{
				stringBuilder.Append(ifz.bqfh((int)((float)(-overflow) / 2f + 0.5f), Sheet.bdld()));
			}
			else
			{
				stringBuilder.Append(ColorFormatter.assy((int)((float)(-overflow) / 2f + 0.5f)));
				stringBuilder.Append(" \" ");
			}
		}
		stringBuilder.Append(" width=\"");
		if (relativeSize)
		{
			stringBuilder.Append(ifz.bqfh(imageWidth, Sheet.bdld()));
			stringBuilder.Append("\" height=\"");
		}
		else
		{
			stringBuilder.Append(ColorFormatter.assy(imageWidth));
			stringBuilder.Append("\" border=\"");
		}
		stringBuilder.Append(ColorFormatter.assy(imageHeight));
		stringBuilder.Append("\"> ");
		StringBuilder rowBuilder = new StringBuilder(128);
		AppendImageRow(image, rowBuilder, source, "FluxGrid_Image_" + cell.auvd.akww.aeoo.ToString(), imageWidth, imageHeight);
		stringBuilder.Append(rowBuilder.ToString());
		stringBuilder.Append("</TABLE> ");
		// Runs are written after the image table, last run first, as in BuildRunsMarkup.
		if (cell.auvu != null && cell.auvu.Count > 0)
		{
			for (int index = cell.auvu.Count - 1; index >= 0; index--)
			{
				TextRun2 run = (TextRun2)cell.auvu[index];
				AppendRun(stringBuilder, run, cell);
			}
		}
		stringBuilder.Append("</TD>");
		// The stream stays open until after the Image is used, because Image.FromStream needs its
		// stream for the image's whole lifetime.
		memoryStream.Close();
		image.Dispose();
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Writes one table row holding the picture as a CSS background, sized either to 100% or to the
	/// given pixel size.
	/// </summary>
	private void AppendImageRow(Image image, StringBuilder result, string imagePath, string imageStyle, int imageWidth, int imageHeight)
	{
		result.Append("<TR> <TD style =\"WIDTH:");
		if (options.biwx() && options.biww())
		{
			result.Append("100%;HEIGHT:100%;POSITION: absolute\" ");
		}
		else
		{
			result.Append(ColorFormatter.assy(imageWidth));
		}
		result.Append(";HEIGHT:");
		result.Append(ColorFormatter.assy(imageHeight));
		result.Append('\'');
		result.Append(" background-image: url(\"");
		// With biwz the cursor style and format are chosen before the path is written; otherwise
		// only backslashes in the path are turned into forward slashes.
		if (options.biwz())
		{
			PrintImageSettings settings = new PrintImageSettings();
			settings.cahk(options.biwq());
			AppendCursorStyle(result, settings);
			result.Append(imagePath);
		}
		else
		{
			result.Append(imagePath.Replace("\\", "/"));
		}
		result.Append('"');
		result.Append("); background-repeat: no-repeat; ");
		result.Append(imageStyle);
		result.Append('\'');
		result.Append("></td></tr>");
	}

	/// <summary>
	/// Writes one text run as an absolutely placed table, optionally wrapped in a hyperlink, with
	/// the run's content chosen by the options.
	/// </summary>
	private void AppendRun(StringBuilder result, TextRun2 run, RenderedCell cell)
	{
		run.ayce();
		// bounds holds left, top, width and height. A sixth element, when present and positive, is
		// written as src below.
		int[] bounds = run.aybt(StartRow, cell, this);
		int left = bounds[0];
		int top = bounds[1];
		int width = bounds[2];
		int height = bounds[3];
		// The table is one wider than aybu(), and one more again for runs with aybg set.
		int tableWidth = run.aybu() + 1;
		if (run.aybg)
		{
			tableWidth++;
		}
		result.Append("<DIV style=\"position: absolute\">");
		result.Append("<TABLE width = \"");
		result.Append(tableWidth);
		result.Append("\" style =\"");
		// For aybg runs in cells with auwr and auvr, the offset follows the horizontal alignment
		// instead of bounds[0]. Example: aycb() = 40 gives -20 for Center and -41 for Right.
		if (run.aybg && cell.auwr && cell.auvr)
		{
			if (cell.auvm.bllo() == CellAlignment.Center)
			{
				result.Append(ColorFormatter.assx(-run.aycb() / 2.0));
			}
			else if (cell.auvm.bllo() == CellAlignment.Right)
			{
				result.Append(ColorFormatter.assx(-run.aycb() - 1.0));
			}
			else
			{
				result.Append(ColorFormatter.assy(left));
			}
		}
		else
		{
			result.Append(ColorFormatter.assy(left));
		}
		result.Append("px; top:");
		result.Append(ColorFormatter.assy(top));
		result.Append("px; POSITION: absolute\" ");
		if (options.biwx() && options.biww())
		{
			result.Append(ifz.bqfh(width, Sheet.bdld()));
			result.Append("\" height=\"");
		}
		else
		{
			result.Append(ColorFormatter.assy(width));
			result.Append("\" border=\"");
		}
		result.Append(ColorFormatter.assy(height));
		// bounds[5] is read only when the array has six entries, so shorter arrays are accepted.
		if (bounds.Length == 6 && bounds[5] > 0)
		{
			result.Append(" src=\"");
			result.Append(ColorFormatter.assy(bounds[5]));
		}
		result.Append("\">");
		// The opening anchor here is matched by the closing tags written when hasLink is true at
		// the end of this method.
		bool hasLink = run.aycf();
		if (hasLink)
		{
			result.Append("<TR><TD><A HREF=\"");
			string link = BuildHyperlink(run.ayce().abum());
			// linkKind drives the prefix and the target. Kind 1 gets the script prefix when
			// context.aivo is set, and kinds 0 and 1 get a target attribute.
			int linkKind = run.ayce().abum().bgjw(context.aivc.boxt());
			if (context.aivo && linkKind == 1)
			{
				result.Append("javascript:document.");
			}
			result.Append(ifz.bqfi(link));
			result.Append('"');
			if (cell.auwq)
			{
				result.Append(">");
			}
			if (linkKind == 0 || linkKind == 1)
			{
				result.Append(" target='_");
				result.Append(ifz.bqfh(options.biyn()));
				result.Append('"');
			}
			result.Append('>');
		}
		StringBuilder content = new StringBuilder(100);
		// Content comes from the shape's node text when biyx() is Enable and the shape reports
		// absv(). It comes from aybt(options) for Misc output with biwz, and from an image row in
		// every other case.
		if (options.biyx() == fme.Enable && run.ayce() != null && run.ayce().absv())
		{
			AppendNodeText(run, content);
		}
		else if (options.biwz() && options.bixl().cahu() == ImageFormatKind.Misc)
		{
			content.Append(run.aybt(options));
		}
		else
		{
			AppendRunImageRow(run, content, width, height);
		}
		result.Append(content.ToString());
		if (hasLink)
		{
			result.Append("</IMG></A>");
		}
		result.Append("</TABLE></DIV>");
	}

	/// <summary>
	/// Writes the cursor style for the selected output format and sets the same format on settings.
	/// Icon gets the default cursor, Wmf and Svg a pointer.
	/// </summary>
	private void AppendCursorStyle(StringBuilder result, PrintImageSettings settings)
	{
		switch (options.bixl().cahu())
		{
		case ImageFormatKind.Icon:
			result.Append(" style=\"cursor:default\"");
			settings.cahj(ImageFormatKind.Icon);
			break;
		case ImageFormatKind.Wmf:
			result.Append(" style=\"cursor:pointer\"");
			settings.cahj(ImageFormatKind.Wmf);
			break;
		case ImageFormatKind.Svg:
			result.Append(" style=\"cursor:pointer\"");
			settings.cahj(ImageFormatKind.Svg);
			break;
		// Any other format kind is rendered as Png with a pointer cursor.
		default:
			result.Append(" style = \"cursor: pointer\"");
			settings.cahj(ImageFormatKind.Png);
			break;
		}
	}

	/// <summary>
	/// Writes one table row for a run's picture. With biwz the picture is embedded as base64 (from
	/// the sheet's cache, a chart or slicer preset, or a fresh render); without it, a file or
	/// resource reference is written.
	/// </summary>
	private void AppendRunImageRow(TextRun2 run, StringBuilder result, int width, int height)
	{
		result.Append("<TR> <TD style =\"WIDTH:");
		if (options.biwx() && options.biww())
		{
			result.Append("100%;HEIGHT:100%;POSITION: absolute\" ");
		}
		else
		{
			result.Append(ColorFormatter.assy(width));
		}
		result.Append(";HEIGHT:");
		result.Append(ColorFormatter.assy(height));
		result.Append('\'');
		if (options.biwz())
		{
			result.Append(" background-image: url(\"");
			PrintImageSettings settings = new PrintImageSettings();
			settings.cahk(options.biwq());
			AppendCursorStyle(result, settings);
			if (run.aybg)
			{
				result.Append(run.aycd());
				result.Append('"');
			}
			else
			{
				DrawingShape shape = run.ayce();
				settings.cahj(SmoothingMode.AntiAlias);
				settings.cahj(TextRenderingHint.AntiAlias);
				string encoded = null;
				bool fromCache = false;
				// Sheet.bdkm caches runs already encoded. A run whose shape matches one of them
				// via xoc reuses that run's encoded image instead of rendering again.
				List<TextRun2> renderedRuns = Sheet.bdkm;
				// The cache is scanned only while it holds fewer than 64 runs; at 64 or more every
				// run is encoded again.
				if (renderedRuns != null)
				{
					int count = renderedRuns.Count;
					if (count < 64)
					{
						for (int i = 0; i < count; i++)
						{
							TextRun2 other = renderedRuns[i];
							if (run.ayce().xoc(other.ayce()))
							{
								encoded = other.aybs;
								// A match counts as a cache hit only if the matching run already
								// carries an encoded string.
								fromCache = encoded != null;
								break;
							}
						}
					}
				}
				// On a cache miss, shapes accepted by ifz.bqfh take their bytes from the preset of
				// a Chart or Slicer shape; all other shapes are rendered into a stream.
				if (encoded == null)
				{
					if (ifz.bqfh(shape, options) > -1)
					{
						AttachedPreset preset = null;
						// Only the Chart and Slicer access levels set preset here.
						switch (shape.abvq())
						{
						case AccessLevel.Chart:
							preset = ((ShapeHandle)(object)shape).xms();
							break;
						case AccessLevel.Slicer:
							preset = ((hqu)(object)shape).blyz();
							break;
						}
						byte[] bytes = preset.txm();
						encoded = ToBase64(bytes, (bytes != null) ? bytes.Length : 0);
					}
					else
					{
						// Any failure while rendering the shape is swallowed, so encoded stays
						// null and the url is written empty.
						try
						{
							using (MemoryStream memoryStream = new MemoryStream())
							{
								shape.absu(memoryStream, settings);
								// GetBuffer can be longer than the written data, so the length
								// passed is the stream's Length, not the buffer size.
								encoded = ToBase64(memoryStream.GetBuffer(), (int)memoryStream.Length);
							}
						}
						catch
						{
						}
					}
				}
				if (encoded != null)
				{
					result.Append(encoded);
				}
				result.Append('"');
				// Only newly encoded runs are cached, never hits, and only while the list holds
				// fewer than 65 entries.
				if (renderedRuns != null && encoded != null && !fromCache && renderedRuns.Count < 65)
				{
					run.aybs = encoded;
					renderedRuns.Add(run);
				}
			}
		}
		else
		{
			result.Append(" src=\"");
			// Epub output keeps only the file name; Azw3 output writes a numbered resource
			// reference; other formats keep the whole path with forward slashes.
			if (context.aivr.atkm() == SaveFormat.Epub)
			{
				result.Append(Path.GetFileName(run.aycd().Replace("\\", "/")));
			}
			else if (context.aivr.atkm() == SaveFormat.Azw3)
			{
				// AppendRun passes a fresh builder that starts with "<TR>", so index 4 is just
				// after that tag. The same counter value goes into data-aid and bclw before it is
				// incremented. The ushort cast keeps only the low 16 bits of the counter.
				result.Insert(4, "data-aid=\"" + context.aivu.ToString() + "\" ");
				result.Append(ByteArrays.bclw((ushort)context.aivu++) + "\"");
			}
			else
			{
				result.Append(run.aycd().Replace("\\", "/"));
			}
			result.Append('"');
		}
		// Alt and title attributes are written only for runs without aybg. Table shapes get a
		// fixed title in addition to the one from abtk.
		if (!run.aybg)
		{
			DrawingShape drawing = run.ayce();
			if (drawing.abtg() != string.Empty)
			{
				result.Append(" alt='");
				result.Append(ifz.bqfh(drawing.abtg(), true));
				result.Append('\'');
			}
			if (drawing.abvq() == AccessLevel.Table)
			{
				result.Append(" title = '");
				result.Append(StringTable.buhs(-1669361755));
				result.Append('\'');
			}
			if (drawing.abtk() != string.Empty)
			{
				result.Append(" title=\"");
				result.Append(ifz.bqfi(drawing.abtk()));
				result.Append('\'');
			}
			else
			{
				result.Append(" title=\"\"");
			}
		}
		result.Append("></td></tr>");
	}

	/// <summary>
	/// Writes puq() of the second entry of the shape's abyj() list; the shape must have at least
	/// two entries there.
	/// </summary>
	private void AppendNodeText(TextRun2 run, StringBuilder result)
	{
		NodeBase node = run.ayce().abyj()[1] as NodeBase;
		result.Append(node.puq());
	}

	/// <summary>
	/// Returns null for missing bytes or a zero length; callers treat null as "no image" and write
	/// an empty url.
	/// </summary>
	private string ToBase64(byte[] bytes, int length)
	{
		if (bytes == null || 0 == length)
		{
			return null;
		}
		return Convert.ToBase64String(bytes, 0, length);
	}

	/// <summary>
	/// Writes filter markers for a cell inside a filtered area (auwp). Nothing is written when the
	/// cell has no area.
	/// </summary>
	private void AppendFilterAttributes(StringBuilder result, RenderedCell cell)
	{
		if (cell.auwp == null)
		{
			return;
		}
		CellAreaBounds area = cell.auwp.bonl;
		// The filter column is the cell's column relative to the area start. Example: area start
		// avch = 3 and cell column auvf = 5 give offset 2.
		int offset = cell.auvf - area.avch;
		cjs column = cell.auwp.boof().vxa(offset);
		// The area header element is written only on the area's first column and only when
		// context.aivy() is false.
		if (area.avch == cell.auvf && !context.aivy())
		{
			result.Append("<Hx style=\"fx-xmlns:srw: 'http://localhost/Images?id=" + area.avcm() + "'\">");
		}
		// A column without filter data gets a GroupByBar marker (unless aivy) and no condition.
		if (column == null)
		{
			if (!context.aivy())
			{
				result.Append("<GroupByBar>");
			}
			return;
		}
		dzs filter = new dzs(column);
		// Conditional filters write a condition element whose kind depends on byColor, along with
		// the count. A '%' follows the count when isPercent is true.
		if (filter.apxe())
		{
			string kind = "FormattedValue";
			filter.apxb(out var byColor, out var isPercent, out var count);
			if (byColor)
			{
				kind = "Color";
			}
			else
			{
				kind = "Icons";
			}
			result.Append("<FilterBarByCondition xmlns='urn:" + kind + "' xmlns:v=\"http://schemas.microsoft.com/vml\"");
			result.Append(" Column=\"" + count.ToString());
			if (isPercent)
			{
				result.Append('%');
			}
			result.Append('\'');
		}
		else
		{
			// When neither operator is set there is no filter to describe.
			if (filter.apwx == ConditionOperator.None && filter.apwy == ConditionOperator.None)
			{
				return;
			}
			if (filter.apwy == ConditionOperator.None)
			{
				// A single Equal or NotEqual test against a null value is written as a blanks or
				// non-blanks marker instead of a comparison.
				if (filter.apxa == null && (filter.apwx == ConditionOperator.Equal || filter.apwx == ConditionOperator.NotEqual))
				{
					if (filter.apwx == ConditionOperator.Equal)
					{
						result.Append("<FilterBarBlanks/>");
					}
					else
					{
						result.Append("<FilterBarNonBlanks/>");
					}
					return;
				}
				// A single comparison writes the operator's attribute name followed by the value
				// apxa. Operators without a case write just the value.
				result.Append("<FilterBar");
				result.Append(" Column=\"");
				switch (filter.apwx)
				{
				case ConditionOperator.GreaterOrEqual:
					result.Append("\" GreaterOrEqual=\"");
					break;
				case ConditionOperator.GreaterThan:
					result.Append("\" GreaterThan=\"");
					break;
				case ConditionOperator.NotEqual:
					result.Append("\" NotEqual=\"");
					break;
				case ConditionOperator.LessThan:
					result.Append("\" LessThan=\"");
					break;
				case ConditionOperator.LessOrEqual:
					result.Append("\" LessOrEqual=\"");
					break;
				}
				result.Append(CellReference.bont(filter.apxa));
				result.Append('\'');
			}
			else
			{
				// Two operators write apxa and apwz joined by Is or IsNot, depending on apxb().
				result.Append("<FilterBar");
				result.Append(" Column=\"" + CellReference.bont(filter.apxa));
				if (filter.apxb())
				{
					result.Append("\" Is=\"");
				}
				else
				{
					result.Append("\" IsNot=\"");
				}
				result.Append(CellReference.bont(filter.apwz));
				result.Append('\'');
			}
		}
	}

	/// <summary>
	/// Opens the TD tag and writes span, width, height, filter and bookmark attributes. The caller
	/// appends the remaining attributes and closes the tag.
	/// </summary>
	private void AppendCellStart(StringBuilder result, RenderedCell cell, bool withHeight, bool isPresentation)
	{
		result.Append("<TD");
		// auwn is written under the attribute name given by biyy(), only when that name is
		// non-empty and only outside presentation mode.
		if (cell.auwn != null && !string.IsNullOrEmpty(context.aivr.biyy()) && !isPresentation)
		{
			result.Append(' ').Append(context.aivr.biyy()).Append(" = '")
				.Append(cell.auwn)
				.Append('\'');
		}
		// A hyperlink cell passing ok.nfi gets a fixed background; otherwise right-to-left sheets
		// (aqna) get a dir attribute outside presentation mode.
		if (cell.auwt == CellValueType.Hyperlink && ok.nfi(cell.auwe))
		{
			result.Append(" bgcolor=\"#99ccff\"");
		}
		else if (Sheet.bdkx().aqna() && !isPresentation)
		{
			result.Append(" dir=\"ltr\"");
		}
		if (cell.auvj > 1)
		{
			result.Append(" rowspan = '");
			result.Append(ColorFormatter.assy(cell.auvj));
			result.Append('\'');
		}
		// colspan writes auvi, not auvh. When the two differ and bixg() is zero, the real span
		// follows. Example: auvh = 4 and auvi = 3 give colspan 3 and real-colspan 4.
		if (cell.auvh > 1)
		{
			result.Append(" colspan = '");
			result.Append(ColorFormatter.assy(cell.auvi));
			result.Append('\'');
			if (cell.auvh != cell.auvi && (int)options.bixg() == 0)
			{
				result.Append(" real-colspan='");
				result.Append(ColorFormatter.assy(cell.auvh));
				result.Append('\'');
			}
		}
		// Width is written only for cells that pass auxw and span no more than bdkz() + 1 columns.
		if (cell.auxw() && cell.auvh <= Sheet.bdkz() + 1)
		{
			double width = cell.auxa(false);
			result.Append(" width=\"");
			result.Append(ColorFormatter.assy(Metrics.assl(width)));
			result.Append('\'');
		}
		// Height is skipped when auvl is 15 or -1, and it is prefixed with bixs() and 'x'.
		if (withHeight && cell.auvl != 15 && cell.auvl != -1)
		{
			int height = cell.auxa(isPresentation, cell.auvr);
			result.Append(" height=\"");
			result.Append(options.bixs());
			result.Append('x').Append(ColorFormatter.assy(height));
			result.Append('\'');
		}
		if (cell.auvm != null && cell.auvm.bllo() == CellAlignment.CenterAcross)
		{
			result.Append(" asp-MultiColumn=\"true\"");
		}
		AppendFilterAttributes(result, cell);
		// data-autofit carries auwl for any cell on a grid-line sheet and for any cell with runs.
		if (HasGridLines || cell.auvu != null)
		{
			int rowHeight = cell.auwl;
			result.Append(" data-autofit=\"");
			result.Append(ColorFormatter.assy(rowHeight));
			result.Append('\'');
		}
		if (options.bixz())
		{
			result.Append(" bookMarkTOCName=\"");
			result.Append(cell.auyd());
			result.Append('\'');
		}
	}

	/// <summary>
	/// Builds the attribute tail of a cell: an optional col prefix, then a TABLE tag with hidden,
	/// alignment, border, width, height, fill, wrap and rotation settings. isMobile selects a
	/// reduced border set; layoutMode adds vertical alignment. Each call may advance a sheet
	/// counter and sets border flags on the cell, so it changes state.
	/// </summary>
	private string BuildCellAttributes(RenderedCell cell, bool isMobile, bool layoutMode)
	{
		// Cells with an inner table (auvp) get a larger starting buffer because their style text
		// is appended too.
		StringBuilder stringBuilder = ((!cell.auvp) ? new StringBuilder(150) : new StringBuilder(300));
		int rowHeight = cell.auwl;
		// A zero auwl writes a col element with Sheet.bdkl and then increments it. When auvj
		// equals auvg and auvk is non-zero, Sheet.bdkn supplies the index and is advanced by auvg
		// - auvk.
		if (rowHeight == 0)
		{
			stringBuilder.Append("<col data-index=\"" + Sheet.bdkl + "\">");
			Sheet.bdkl++;
		}
		else if (cell.auvj == cell.auvg && cell.auvk != 0)
		{
			stringBuilder.Append("<col data-index=\"" + Sheet.bdkn.uis() + "\">");
			Sheet.bdkn.uit(cell.auvg - cell.auvk);
		}
		// length marks the end of the col prefix so the final check can cut everything written
		// after it.
		int length = stringBuilder.Length;
		stringBuilder.Append("<TABLE border=\"0\"");
		if (cell.auwq)
		{
			stringBuilder.Append("><TR><TD");
		}
		// Hidden is set for cells with auwx and, on the mobile path, also for cells with auwr.
		if (cell.auwx || (isMobile && cell.auwr))
		{
			stringBuilder.Append(" hidden");
		}
		// Multi-row cells are top-aligned unless auxa() reports otherwise.
		if (cell.auvg > 1 && !cell.auxa())
		{
			stringBuilder.Append(" valign = \"top\"");
		}
		if (cell.auvp)
		{
			stringBuilder.Append(" asp-InnerTable=\"true\"");
		}
		bool hasFloatingRun = false;
		bool isRightToLeft = Sheet.bdkx().aqna();
		if (!isMobile)
		{
			if (cell.auws && !cell.auwr)
			{
				stringBuilder.Append(" noWordSpace=\"true\"");
			}
			if (cell.auyc())
			{
				if (cell.auwr && cell.auvr)
				{
					stringBuilder.Append(ifz.bqfh(cell.auvm.bllo()));
					stringBuilder.Append(';');
				}
				else
				{
					stringBuilder.Append(" align=\"left\"");
				}
			}
			if (cell.auvv != null)
			{
				AppendBorder(stringBuilder, cell.auvv, BorderSides.RightBorder);
			}
			if (cell.auvw != null)
			{
				AppendBorder(stringBuilder, cell.auvw, BorderSides.BottomBorder);
			}
			if (cell.auvm.blkz())
			{
				// The top border is written here only when the nearest parent cell above does not
				// already draw a bottom border for this boundary.
				CellBorders borders = cell.auvm.blks();
				BorderLine topBorder = borders[BorderSides.TopBorder];
				if (topBorder.vya() != foy.None && Sheet.bdkx().aqml().acjl.Count > 0)
				{
					// Parents whose Cells list has no entry at this cell's position, or whose
					// entry fails auxb, are skipped. The first parent that has a qualifying entry
					// decides, and the loop then stops.
					for (RowWriter writer = ParentWriter; writer != null; writer = writer.ParentWriter)
					{
						if (cell.auvf >= writer.Cells.Count)
						{
							continue;
						}
						RenderedCell above = (RenderedCell)writer.Cells[cell.auvf];
						if (!above.auxb())
						{
							continue;
						}
						// The border applies when the merge above ends on the row just before
						// StartRow and has no bottom border of its own. Setting auwa stops
						// AppendBorderStyle from writing the top border a second time.
						if (above.auvo.mam.avcg + 1 == StartRow && above.auvw == null)
						{
							AppendBorder(stringBuilder, topBorder, BorderSides.TopBorder);
							cell.auwa = true;
						}
						break;
					}
				}
				// In layout mode a cell with its own right border (auvv) keeps it. Otherwise the
				// format's right and left borders are written, swapped on right-to-left sheets,
				// and auwc or auwb is set so they are not repeated.
				if (layoutMode && cell.auvv == null && cell.auxb())
				{
					BorderLine rightBorder = borders[BorderSides.RightBorder];
					if (rightBorder.vya() != foy.None)
					{
						AppendBorder(stringBuilder, rightBorder, isRightToLeft ? BorderSides.LeftBorder : BorderSides.RightBorder);
						cell.auwc = true;
					}
					BorderLine leftBorder = borders[BorderSides.LeftBorder];
					if (leftBorder.vya() != foy.None)
					{
						AppendBorder(stringBuilder, leftBorder, isRightToLeft ? BorderSides.RightBorder : BorderSides.LeftBorder);
						cell.auwb = true;
					}
				}
				else if (!layoutMode && isRightToLeft && !borders[BorderSides.LeftBorder].vxw(borders[BorderSides.RightBorder]))
				{
					// On right-to-left sheets with different left and right borders, the sides are
					// swapped. A direct-border marker is added when the opposite side has no line.
					BorderLine rightBorder = borders[BorderSides.RightBorder];
					BorderLine leftBorder = borders[BorderSides.LeftBorder];
					if (rightBorder.vya() != foy.None)
					{
						AppendBorder(stringBuilder, rightBorder, BorderSides.LeftBorder);
						cell.auwc = true;
						if (leftBorder.vya() == foy.None)
						{
							stringBuilder.Append(" direct-border");
						}
					}
					if (leftBorder.vya() != foy.None)
					{
						AppendBorder(stringBuilder, leftBorder, BorderSides.RightBorder);
						cell.auwb = true;
						if (rightBorder.vya() == foy.None)
						{
							stringBuilder.Append(" direct-border");
						}
					}
				}
			}
		}
		else
		{
			// On the mobile path, a cell with any floating run (aybg) floats left, and
			// hasFloatingRun later stops AppendCellStyle from writing the fill.
			if (cell.auvl != 15 && cell.auvl != -1 && cell.auvu != null)
			{
				for (int i = 0; i < cell.auvu.Count; i++)
				{
					if (((TextRun2)cell.auvu[i]).aybg)
					{
						stringBuilder.Append(" float=\"left\"");
						hasFloatingRun = true;
						break;
					}
				}
			}
			// Mobile cells without their own right border only get direct-border markers, and only
			// for sides with a line. Right-to-left sheets fall through to the swap in the else
			// branch.
			if (!layoutMode && cell.auvv == null && cell.auxb() && cell.auvm.blkz())
			{
				CellBorders borders = cell.auvm.blks();
				if (borders[BorderSides.RightBorder].vya() != foy.None)
				{
					stringBuilder.Append(" direct-border-right");
				}
				if (borders[BorderSides.LeftBorder].vya() != foy.None)
				{
					stringBuilder.Append(" direct-border-left");
				}
			}
			else if (!layoutMode && isRightToLeft)
			{
				CellBorders borders = cell.auvm.blks();
				if (borders != null && !borders[BorderSides.LeftBorder].vxw(borders[BorderSides.RightBorder]))
				{
					BorderLine rightBorder = borders[BorderSides.RightBorder];
					if (rightBorder.vya() != foy.None)
					{
						AppendBorder(stringBuilder, rightBorder, BorderSides.LeftBorder);
						cell.auwc = true;
					}
					BorderLine leftBorder = borders[BorderSides.LeftBorder];
					if (leftBorder.vya() != foy.None)
					{
						AppendBorder(stringBuilder, leftBorder, BorderSides.RightBorder);
						cell.auwb = true;
					}
				}
			}
		}
		// Width uses auya() for cells that pass auxw within the column limit; other inner-table
		// cells use auxz() unless auws is set.
		if (cell.auxw() && cell.auvh <= Sheet.bdkz() + 1)
		{
			stringBuilder.Append(" width=\"");
			stringBuilder.Append(ColorFormatter.assx(cell.auya()));
			stringBuilder.Append("px\"");
		}
		else if (cell.auvp && !cell.auws)
		{
			stringBuilder.Append(" width=\"");
			stringBuilder.Append(ColorFormatter.assx(cell.auxz()));
			stringBuilder.Append("px\"");
		}
		// Height needs a non-zero auwl and either grid lines or runs. On grid-line sheets it is
		// written only for single-row cells. Example: HasGridLines with auvg = 2 gives no height;
		// no grid lines with runs and auvg = 2 does write it.
		if (rowHeight != 0 && (HasGridLines || cell.auvu != null) && (cell.auvg == 1 || !HasGridLines))
		{
			stringBuilder.Append(" height=\"").Append(ColorFormatter.assx(Metrics.assl(rowHeight))).Append("px\"");
		}
		// Full cell style goes into inner-table cells, and into non-mobile cells that have at
		// least one floating run.
		if (cell.auvp)
		{
			AppendCellStyle(cell, stringBuilder, isMobile, hasFloatingRun);
		}
		else if (!isMobile && cell.auvl != 15 && cell.auvl != -1 && cell.auvu != null)
		{
			for (int j = 0; j < cell.auvu.Count; j++)
			{
				if (((TextRun2)cell.auvu[j]).aybg)
				{
					AppendCellStyle(cell, stringBuilder, isMobile, hasFloatingRun);
					break;
				}
			}
		}
		// A gradient replaces the default solid fill. Without one, a Solid pattern writes white
		// for Nil or gray for Solid, each only if AppendIfPatterned finds a pattern.
		if (!AppendGradient(cell, stringBuilder) && cell.auvm != null && cell.auvm.blky() == foz.Solid)
		{
			if (cell.auvm.blkr() == AlignmentMode.Nil)
			{
				AppendIfPatterned(stringBuilder, "bgcolor =\"#ffffff\"");
			}
			else if (cell.auvm.blkr() == AlignmentMode.Solid)
			{
				AppendIfPatterned(stringBuilder, " HeldColor=\"#808080\"");
			}
		}
		if (cell.auxq())
		{
			stringBuilder.Append(" nowrap");
		}
		// wrapSpace is added when the measured width auwi is within four units of auwl or beyond
		// it. Example: auwl = 20 and auwi = 17 give 17 > 16, so it applies.
		if (context.aivr.biyu() && cell.auvm.bllq() && cell.auwi > 0 && cell.auwi > cell.auwl - 4)
		{
			if (!cell.auxq())
			{
				stringBuilder.Append(" nowrap");
			}
			stringBuilder.Append(" wrapSpace");
		}
		if (cell.auvh > 1 && cell.auvm.bllo() == CellAlignment.Justify)
		{
			stringBuilder.Append(" asp-Justify");
		}
		if (isMobile && options.biyf())
		{
			stringBuilder.Append(" dir=\"ltr\"");
		}
		if (cell.auyg())
		{
			stringBuilder.Append(" hidden");
		}
		if (layoutMode)
		{
			if (cell.auwr && cell.auvr)
			{
				stringBuilder.Append(ifz.bqfi(cell.auvm.bllp()));
				stringBuilder.Append(';');
			}
			else
			{
				stringBuilder.Append(" valign=\"top\"");
			}
		}
		// Angles that are not multiples of 90 write a rotate value and an indent based on half the
		// width divided by the tangent of the converted angle. Example: rotation 45 writes -45.
		int rotation = cell.auvm.blln();
		if (rotation % 90 != 0)
		{
			stringBuilder.Append(" asp-Rotate = \"").Append(-(90 - rotation)).Append("\"");
			stringBuilder.Append(" asp-RotateIndent =\"").Append(Converter.aulk((double)cell.auya() / 2.0 / Math.Tan(dzv.apxo(rotation)))).Append("\"");
		}
		// If the text ends with an apostrophe, everything after the col prefix is removed and only
		// the prefix (possibly empty) is returned; otherwise a closing apostrophe is added.
		if (stringBuilder[stringBuilder.Length - 1] == '\'')
		{
			stringBuilder.Remove(length, stringBuilder.Length - length);
		}
		else
		{
			stringBuilder.Append('\'');
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Writes the attribute only when a pattern is active, either on the block's format or, failing
	/// that, on the sheet style.
	/// </summary>
	private void AppendIfPatterned(StringBuilder result, string attribute)
	{
		CellFormat format = null;
		if (CurrentBlock != null)
		{
			format = CurrentBlock.xzn();
		}
		if (format != null && format.blkr() != AlignmentMode.Nil)
		{
			result.Append(attribute);
			return;
		}
		// Without a column record the style index is -1, and the style at that index decides.
		ColumnRecord column = Sheet.bdkx().aqml().aclr().bilh;
		int styleIndex = ((column == null) ? (-1) : column.ccgf());
		if (Sheet.bdkx().aqkn.wnp(styleIndex).blkr() != AlignmentMode.Nil)
		{
			result.Append(attribute);
		}
	}

	/// <summary>
	/// Returns true only for FromCorner and DiagonalDown gradients, after appending the seven ifz
	/// pieces in a fixed order; the caller then skips the solid fill.
	/// </summary>
	private bool AppendGradient(RenderedCell cell, StringBuilder result)
	{
		CellFormat format = cell.auvm;
		if (format == null)
		{
			return false;
		}
		// Other gradient styles, and cells without a format, write nothing.
		if (format.blml() == GradientStyle.FromCorner || format.blml() == GradientStyle.DiagonalDown)
		{
			Color fromColor = format.blkv();
			Color toColor = format.blkx();
			GradientStyle style = format.blml();
			result.Append(ifz.bqfh(fromColor, toColor, style));
			result.Append(ifz.bqfp(fromColor, toColor, style));
			result.Append(ifz.bqfl(fromColor, toColor, style));
			result.Append(ifz.bqfj(fromColor, toColor, style));
			result.Append(ifz.bqfm(fromColor, toColor, style));
			result.Append(ifz.bqfk(fromColor, toColor, style));
			result.Append(ifz.bqfi(fromColor, toColor, style));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Builds the inline style of a cell: font settings always, fill only when no floating run is
	/// present, and borders only outside mobile output.
	/// </summary>
	private void AppendCellStyle(RenderedCell cell, StringBuilder result, bool isMobile, bool hasFloatingRun)
	{
		CellFormat format = cell.auvm;
		if (format == null)
		{
			return;
		}
		StringBuilder stringBuilder = new StringBuilder(100);
		AppendFontStyle(format.bllm(), stringBuilder);
		if (!hasFloatingRun)
		{
			AppendFillStyle(format, stringBuilder);
		}
		if (!isMobile)
		{
			AppendBorderStyle(cell, format, stringBuilder);
		}
		result.Append(stringBuilder.ToString());
	}

	/// <summary>
	/// Writes border sides flagged on the format. Top, right and left are skipped when
	/// BuildCellAttributes already wrote them, and marked as written here; bottom has no such flag
	/// and is written whenever flagged.
	/// </summary>
	private void AppendBorderStyle(RenderedCell cell, CellFormat format, StringBuilder style)
	{
		if (!format.blkk(FlagCode.Borders))
		{
			return;
		}
		if (format.blkk(FlagCode.TopBorder) && !cell.auwa)
		{
			style.Append("border-top:" + ifz.bqfh(format, BorderSides.TopBorder, options.bixw()) + "; ");
			cell.auwa = true;
		}
		if (format.blkk(FlagCode.RightBorder) && !cell.auwc)
		{
			style.Append("border-right:" + ifz.bqfh(format, BorderSides.RightBorder, options.bixw()) + "; ");
			cell.auwc = true;
		}
		if (format.blkk(FlagCode.BottomBorder))
		{
			style.Append("border-bottom:" + ifz.bqfh(format, BorderSides.BottomBorder, options.bixw()) + "; ");
		}
		if (format.blkk(FlagCode.LeftBorder) && !cell.auwb)
		{
			style.Append("border-left:" + ifz.bqfh(format, BorderSides.LeftBorder, options.bixw()) + "; ");
			cell.auwb = true;
		}
	}

	/// <summary>
	/// Writes two background-color entries, the foreground colour and then the background colour
	/// with an extra suffix, and adds a pattern image for patterned fills.
	/// </summary>
	private void AppendFillStyle(CellFormat format, StringBuilder style)
	{
		string foreground = "transparent";
		string background = "transparent";
		string extra = string.Empty;
		string patternImage = string.Empty;
		// Nil fills use a white foreground. Solid fills take their colour from blkx() unless
		// bljp.wzj(). Any other pattern uses both colours and a generated hatch image.
		switch (format.blkr())
		{
		case AlignmentMode.Nil:
			foreground = "#ffffff";
			break;
		case AlignmentMode.Solid:
			if (!format.bljp.wzj())
			{
				foreground = "#" + ColorFormatter.assy(format.blkx());
			}
			extra = "background-color:";
			break;
		default:
			if (!format.bljo.wzj())
			{
				foreground = "#" + ColorFormatter.assy(format.blkv());
			}
			if (!format.bljp.wzj())
			{
				background = "#" + ColorFormatter.assy(format.blkx());
			}
			extra = "background-image: url(\"data:image/png;base64," + FormatRegistry.zkz(format.blkr());
			patternImage = BuildPatternImage(format);
			break;
		}
		style.Append("background-color:");
		style.Append(foreground);
		style.Append(';');
		style.Append("background-color:");
		style.Append(background);
		style.Append(extra);
		style.Append(';');
		// Only patterned fills produce a non-empty pattern image, so solid and empty fills end
		// after the colours.
		if (string.Empty != patternImage)
		{
			style.Append("content:url(\"data:image/png;base64,");
			style.Append(patternImage);
			style.Append("\");");
		}
	}

	/// <summary>
	/// Draws the fill's hatch pattern with the fill colours set to full opacity and returns the
	/// bytes in the encoded form TextRun2.aybt produces.
	/// </summary>
	private string BuildPatternImage(CellFormat fill)
	{
		HatchStyle hatchStyle = alh.uei(fill.blkr());
		Color firstColor = Color.FromArgb(255, fill.blkx());
		Color secondColor = Color.FromArgb(255, fill.blkv());
		// When bljo.wzj() is true, the second colour is replaced by white.
		if (fill.bljo.wzj())
		{
			secondColor = Color.White;
		}
		dfq brush = new dfq(hatchStyle, firstColor, secondColor);
		byte[] buffer = gdy.bcjc(brush);
		// The brush is disposed as soon as its bytes are taken, before the bytes are encoded.
		brush.Dispose();
		using (MemoryStream memoryStream = new MemoryStream())
		{
			memoryStream.Write(buffer, 0, buffer.Length);
			return TextRun2.aybt((string)null, memoryStream);
		}
	}

	/// <summary>
	/// Writes font settings as attribute text: offset, rotation, indent and wrap mode, an optional
	/// HorizontalConcat element, and then the font name with an optional second name or direction
	/// keyword.
	/// </summary>
	private void AppendFontStyle(FontFormat font, StringBuilder result)
	{
		result.Append(" vertical-align = \"");
		result.Append(ColorFormatter.assx(font.bpef()));
		result.Append("in\"");
		result.Append(" rotate = \"");
		result.Append(ColorFormatter.assy(font.bpej()));
		result.Append(';');
		if (font.bpdn())
		{
			result.Append("true");
		}
		result.Append(" indent = \"");
		result.Append(ColorFormatter.assy(font.bpdx()));
		result.Append(';');
		// The wrap mode lists WordArtStyle when bpds() is set and HorizontalConcat when bpea() is
		// not Nil; None is written only when neither applies.
		result.Append(" wrapMode= \"");
		if (font.bpds())
		{
			result.Append("WordArtStyle ");
		}
		if (font.bpea() != fsn.Nil)
		{
			result.Append("HorizontalConcat");
		}
		if (!font.bpds() && font.bpea() == fsn.Nil)
		{
			result.Append("None");
		}
		if (font.bpds())
		{
			result.Append("\">");
		}
		else
		{
			result.Append("VerticalWord\">");
		}
		if (font.bpea() != fsn.Nil)
		{
			result.Append("<HorizontalConcat enable = \"");
			result.Append(jun.bzpt(font.bpea()));
		}
		result.Append("\"/>");
		// When bpeb() is set and biwp() is on, a non-null biwq() name ends the text early.
		// Otherwise the bpeb value is written by name, and unlisted values fall back to
		// DiagonalDown.
		if (font.bpeb() != asz.Nil)
		{
			result.Append(QuoteSheetName(font.bpec()));
			if (options.biwp())
			{
				result.Append(',');
				if (options != null && options.biwq() != null)
				{
					result.Append(QuoteSheetName(options.biwq()) + "\"/>");
					return;
				}
				switch (font.bpeb())
				{
				case asz.DiagonalDown:
					result.Append("DiagonalDown");
					return;
				case asz.NormalClockwise:
					result.Append("NormalClockwise");
					return;
				case asz.NormalCounterClockwise:
					result.Append("NormalCounterClockwise");
					return;
				case asz.Cumulative:
					result.Append("Cumulative");
					return;
				}
				result.Append("DiagonalDown");
			}
			else
			{
				result.Append(';');
			}
		}
		else
		{
			// With no bpeb value, the font name is written, then biwq() after a comma when biwp()
			// is on, then a semicolon.
			result.Append(QuoteSheetName(font.bpec()));
			if (options.biwp())
			{
				result.Append(',');
				if (options != null && options.biwq() != null)
				{
					result.Append(QuoteSheetName(options.biwq()));
				}
			}
			result.Append(';');
		}
	}

	/// <summary>
	/// Maps an empty or null name to "autoColor", and wraps names that pass cbx.aeyz in double
	/// quotes; other names are returned unchanged.
	/// </summary>
	internal static string QuoteSheetName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return "autoColor";
		}
		if (!cbx.aeyz(name))
		{
			return name;
		}
		return "\"" + name + "\"";
	}

	/// <summary>
	/// Writes the primary runs (auwu) inline and the secondary runs (auwv) inside a DIV; either
	/// list may be absent.
	/// </summary>
	private void AppendRichText(RenderedCell cell, StringBuilder result)
	{
		if (cell.auwu != null)
		{
			AppendTextRuns(result, cell.auwu, cell);
		}
		if (cell.auwv != null)
		{
			result.Append("<DIV>");
			AppendTextRuns(result, cell.auwv, cell);
			result.Append("</DIV>");
		}
	}

	/// <summary>
	/// Writes each text run in its own font wrapper. For right or centre alignment, trailing
	/// whitespace is cut from the last non-blank run and from every run after it.
	/// </summary>
	private void AppendTextRuns(StringBuilder result, ArrayList runs, RenderedCell cell)
	{
		bool trimTrailing = cell.auvm.bllo() == CellAlignment.Right || cell.auvm.bllo() == CellAlignment.Center;
		// lastNonBlank ends at the last run whose text is not all whitespace. Example: runs
		// "Total", " 12", "  " give index 1, so runs 1 and 2 are trimmed. If all runs are blank it
		// is -1 and every run is trimmed.
		int lastNonBlank = runs.Count - 1;
		while (lastNonBlank >= 0 && ((jmd)runs[lastNonBlank]).bxqe.Trim().Length <= 0)
		{
			lastNonBlank--;
		}
		for (int j = 0; j < runs.Count; j++)
		{
			jmd textRun = (jmd)runs[j];
			int fontIndex = -1;
			// A run's font is wrapped only when its key is in the context's aoej table; -1 tells
			// AppendFontRun to write no font tag.
			if (textRun.bxqf != null && context.aiwc().aoej.ContainsKey(textRun.bxqf.bpeo()))
			{
				fontIndex = (int)context.aiwc().aoej[textRun.bxqf.bpeo()];
			}
			string text = textRun.bxqe;
			bool trim = trimTrailing && j >= lastNonBlank;
			AppendFontRun(result, textRun.bxqf, fontIndex, text, cell, trim);
		}
	}

	/// <summary>
	/// Writes a cell's plain text: prefix block, formatted main value and suffix block, inside
	/// direction tags opened and closed with the same font so they match.
	/// </summary>
	private void AppendPlainText(RenderedCell cell, StringBuilder result)
	{
		FontFormat font = cell.auvm.blll();
		AppendDirection(result, font, true);
		if (cell.auwg != null)
		{
			AppendTextBlock(cell.auwg, cell, result);
		}
		result.Append(ifz.bqfh(cell.auwf, options.bixd(), context.aiuw, cell.auvm, cell.auwt, Metrics, cell.auvd.alag(), options.biyw()));
		if (cell.auwh != null)
		{
			AppendTextBlock(cell.auwh, cell, result);
		}
		AppendDirection(result, font, false);
	}

	/// <summary>
	/// Formats a prefix or suffix text like the main value and puts it in its own DIV.
	/// </summary>
	private void AppendTextBlock(string text, RenderedCell cell, StringBuilder result)
	{
		result.Append("<DIV>");
		result.Append(ifz.bqfh(text, options.bixd(), context.aiuw, cell.auvm, cell.auwt, Metrics, cell.auvd.alag(), options.biyw()));
		result.Append("</DIV>");
	}

	/// <summary>
	/// Writes an opening or closing direction tag: a data-asp-dir div when bpdw() is set, otherwise
	/// a span when bpdy() is set, otherwise nothing.
	/// </summary>
	private void AppendDirection(StringBuilder result, FontFormat font, bool opening)
	{
		if (font == null)
		{
			return;
		}
		if (font.bpdw())
		{
			result.Append(opening ? "<div data-asp-dir=\"rtl\">" : "</div>");
		}
		else
		{
			if (!font.bpdy())
			{
				return;
			}
			result.Append(opening ? "<span dir=\"rtl\">" : "</span>");
		}
	}

	/// <summary>
	/// Builds the full TD for a text cell: optional shrink-to-fit and indent wrappers, direction
	/// tags, the value or rich text, wrap and clip wrappers, a marquee span and embedded pictures.
	/// </summary>
	private string BuildTextCellMarkup(RenderedCell cell, bool isPresentation)
	{
		// Cells without a source cell are written as empty cells.
		if (cell.auvd == null)
		{
			return BuildEmptyCellMarkup(cell, isPresentation);
		}
		StringBuilder result = new StringBuilder(150);
		// Attributes are built once here and reused below, so the col counters in
		// BuildCellAttributes advance only once per call.
		string attributes = BuildCellAttributes(cell, isPresentation, false);
		AppendCellStart(result, cell, true, isPresentation);
		int measuredWidth = 0;
		string content = string.Empty;
		Cell source = cell.auvd;
		int rowHeight = cell.auwl;
		// A wrapper is needed from the start when the measured text width auwi exceeds auwl;
		// shrinking, indenting and a marker in the content can also require one.
		bool needsWrapper = cell.auwi > cell.auwl;
		// Formula-link cells skip content building; their text goes into an attribute further
		// down.
		bool isFormulaLink = cell.auvd != null && cell.auvd.akyv().blmq();
		if (!isFormulaLink && cell.auwf != null)
		{
			content = cell.auwf;
			StringBuilder text = new StringBuilder(content.Length + 50);
			bool scaled = false;
			// Shrink-to-fit applies to non-wrapping cells whose measured text is wider than auvs.
			// Example: auvs = 80 and text width 100 give ratio 0.8, offset (80 - 100) × 0.8 / 2 /
			// 80 × 100 = -10, and a vertical shift of -80 (Top), 80 (Bottom) or 0.
			if (cell.auvm.blmb() && !cell.auvm.bllq())
			{
				float textWidth = Metrics.assl(cell.auvm, cell.auwf);
				if (textWidth > cell.auvs && cell.auvs > 0f)
				{
					float ratio = cell.auvs / textWidth;
					source.akym();
					text.Append(StringTable.buhs(-1669365703));
					text.Append(ColorFormatter.assx((cell.auvs - textWidth) * ratio / 2f / cell.auvs * 100f));
					text.Append(StringTable.buhs(-1669365666));
					switch (cell.auvm.bllp())
					{
					case CellAlignment.Top:
						text.Append(ColorFormatter.assx(-ratio * 100f));
						break;
					case CellAlignment.Bottom:
						text.Append(ColorFormatter.assx(ratio * 100f));
						break;
					default:
						text.Append(0);
						break;
					}
					text.Append(StringTable.buhs(-1669365655));
					text.Append(StringTable.buhs(-1669365646));
					text.Append(ColorFormatter.assx(ratio));
					text.Append(StringTable.buhs(-1669365353));
					scaled = true;
					needsWrapper = true;
				}
			}
			// A non-zero auww writes its absolute value, so negative indents are written as
			// positive.
			if (cell.auww != 0)
			{
				text.Append(StringTable.buhs(-1669365343));
				text.Append(Math.Abs(cell.auww));
				text.Append(StringTable.buhs(-1669363424));
				needsWrapper = true;
			}
			AppendDirection(text, cell.auvm.blll(), true);
			// A zero auwl writes the formatted value directly; a positive one writes rich or plain
			// text and records auwi as the measured width. A negative auwl writes no value.
			if (rowHeight == 0)
			{
				text.Append(ifz.bqfh(content, options.bixd(), context.aiuw, cell.auvm, cell.auwt, Metrics, cell.auvd.alag(), options.biyw()));
			}
			else if (rowHeight > 0)
			{
				if (source.alag())
				{
					AppendRichText(cell, text);
				}
				else
				{
					AppendPlainText(cell, text);
				}
				measuredWidth = cell.auwi;
			}
			AppendDirection(text, cell.auvm.blll(), false);
			// The same closing string is appended once for the indent wrapper and twice for the
			// shrink wrapper, matching the openings above.
			if (cell.auww != 0)
			{
				text.Append(StringTable.buhs(-1669377894));
			}
			if (scaled)
			{
				text.Append(StringTable.buhs(-1669377894));
				text.Append(StringTable.buhs(-1669377894));
			}
			string built = text.ToString();
			// The built text replaces the raw value only when it differs, and a marker in it also
			// requires the outer wrapper.
			if (built != content)
			{
				content = built;
				if (built.Contains(StringTable.buhs(-1669474623)))
				{
					needsWrapper = true;
				}
			}
		}
		bool wrapsText = cell.auxh();
		bool clipsText = cell.auxg();
		AppendValueAttributes(result, cell, attributes);
		if (!string.IsNullOrEmpty(attributes))
		{
			result.Append(attributes);
		}
		// With biye on, the full value is repeated when the cell is marked auvt, or when the
		// measured width exceeds auwl and a marker is found in the attributes or the content.
		if (options.biye() && ((measuredWidth > rowHeight && (attributes.IndexOf(StringTable.buhs(-1669365311)) > 0 || content.IndexOf(StringTable.buhs(-1669365298)) > 0)) || cell.auvt))
		{
			result.Append(StringTable.buhs(-1669365269) + ifz.bqfi(cell.auwe) + StringTable.buhs(-1669526754));
		}
		// With Absolute placement the picture attributes go inside the TD tag before it is closed;
		// with Relative placement they follow the content.
		if (options.biwt() == ch.Absolute)
		{
			AppendEmbeddedImage(result, cell);
		}
		result.Append('>');
		// Rotation wraps the finished content, so shrink and indent wrappers end up inside the
		// rotated block.
		content = WrapRotation(cell, content);
		// The outer wrapper is used for wrapping cells that need it and for every clipping cell; a
		// semicolon separates the two style parts only when both apply.
		bool wrapped = (wrapsText && needsWrapper) || clipsText;
		if (wrapped)
		{
			result.Append(StringTable.buhs(-1669365256));
			if (wrapsText)
			{
				result.Append(StringTable.buhs(-1669365491));
			}
			if (clipsText)
			{
				if (wrapsText)
				{
					result.Append(';');
				}
				result.Append(StringTable.buhs(-1669365473));
				if (!content.Contains(StringTable.buhs(-1669365453)))
				{
					result.Append(StringTable.buhs(-1669365431));
				}
			}
			result.Append(StringTable.buhs(-1669376313));
		}
		bool hasMarquee = false;
		// AppendSpanStart reports whether it opened a marquee, so that exactly one marquee close
		// is written before the span close.
		if (cell.auxy())
		{
			hasMarquee = AppendSpanStart(result, cell);
		}
		// Formula-link cells put their display text into an attribute and add an extra marker when
		// alad() is true.
		if (isFormulaLink)
		{
			result.Append(StringTable.buhs(-1669365410)).Append(ifz.bqfi(cell.auwf)).Append('\'');
			if ((bool)cell.auvd.alad())
			{
				result.Append(StringTable.buhs(-1669364091));
			}
			result.Append('>');
		}
		else
		{
			result.Append(content);
		}
		if (options.biwt() == ch.Relative)
		{
			AppendEmbeddedImage(result, cell);
		}
		if (hasMarquee)
		{
			result.Append(StringTable.buhs(-1669363411));
		}
		if (cell.auxy())
		{
			result.Append(StringTable.buhs(-1669362151));
		}
		if (wrapped)
		{
			result.Append(StringTable.buhs(-1669377894));
		}
		// Closings run in reverse order of the openings: marquee, span, wrapper, then the cell
		// end.
		result.Append(StringTable.buhs(-1669376426));
		return result.ToString();
	}

	/// <summary>
	/// Wraps rotated content in a block with transform styles. For top, bottom or centre vertical
	/// alignment, offsets are added so the rotated text stays in the cell.
	/// </summary>
	private string WrapRotation(RenderedCell cell, string content)
	{
		Cell source = cell.auvd;
		CellFormat format = cell.auvm;
		// Rotation values 0 and 255 leave the content unchanged, as does a missing source or
		// format.
		if (source == null || format == null || format.blln() == 0 || format.blln() == 255)
		{
			return content;
		}
		int textWidth = cell.auwi;
		// The transform uses the negated format rotation.
		int angle = -format.blln();
		// columnWidth is auya() converted through DpiSettings, as in BuildImageMarkup.
		int columnWidth = DpiSettings.agpo(cell.auya(), (double)DpiSettings.agpo());
		string placement = string.Empty;
		// Placement offsets are computed only for Bottom, Top or Center vertical alignment; other
		// alignments get the transform alone.
		if (format.bllp() == CellAlignment.Bottom || format.bllp() == CellAlignment.Top || format.bllp() == CellAlignment.Center)
		{
			if (format.blln() != 0)
			{
				Size size = source.akxd(cell.auwl, columnWidth, cell.auvm);
				int textHeight = size.Height;
				int textLength = size.Width;
				StringBuilder style = new StringBuilder();
				int rowWidth = cell.auyb();
				int rowHeight = cell.auwl;
				double radians = dzv.apxo(format.blln());
				// charWidth is the measured width of a fixed sample string in the cell's format
				// and is used as the unit for the line counts below.
				int charWidth = Metrics.assl(cell.auvm, StringTable.buhs(-1669521834));
				if (textHeight > 0)
				{
					// The line width is the smaller of text height and row width, or the larger
					// when the text height plus one character does not fit.
					int lineWidth = Math.Min(textHeight, rowWidth);
					if (textHeight + charWidth > rowWidth)
					{
						lineWidth = Math.Max(textHeight, rowWidth);
					}
					// When there are more character pairs than lines, the text length is scaled
					// down to the line count. Example: textLength 200 and charWidth 10 give
					// charCount 10; textWidth 90 and lineWidth 40 give lineCount 3, so textLength
					// becomes 200 × 3 / 10 = 60.
					int charCount = textLength / (charWidth * 2);
					int lineCount = textWidth / lineWidth + (textWidth % lineWidth > 0 ? 1 : 0);
					if (textWidth > 0 && charCount > 1 && charCount > lineCount)
					{
						textLength = textLength * lineCount / charCount;
					}
				}
				int splitLines = 1;
				// Text that overflows the row by less than one character, lacks one of the two
				// markers and has exactly one space is laid out as two lines. Example: rowWidth
				// 100, charWidth 10 and textWidth 105 qualify.
				if (textWidth > rowWidth && textWidth < rowWidth + charWidth)
				{
					if (content.IndexOf(StringTable.buhs(-1669377166)) == -1 || content.IndexOf(StringTable.buhs(-1669377215)) == -1)
					{
						if (content.Split(' ').Length == 2)
						{
							splitLines = 2;
						}
					}
				}
				// In this branch the rotation is ±90, so angle % 90 == 0 always holds and the half
				// text length is always added to top.
				if (format.blln() == 90 || format.blln() == -90)
				{
					double top = rowWidth / 2;
					if (angle % 90 == 0)
					{
						top += textLength / splitLines / 2;
					}
					// All these halvings use integer division, so odd differences lose half a unit
					// before the value becomes a double.
					double left = (rowWidth - rowHeight) / 2;
					// For non-wrapping text, top moves with vertical alignment (Bottom, Top, or 0
					// for Center), and centred, General or right horizontal alignment recentres
					// left on the text height.
					if (!format.bllq())
					{
						if (format.bllp() == CellAlignment.Bottom)
						{
							top -= (rowWidth - textHeight) / 2;
						}
						else if (format.bllp() == CellAlignment.Center)
						{
							top = 0d;
						}
						else if (format.bllp() == CellAlignment.Top)
						{
							top -= (rowWidth + textHeight) / 2;
						}
						if (format.bllo() == CellAlignment.Center || format.bllo() == CellAlignment.General || format.bllo() == CellAlignment.Right)
						{
							left = (textHeight - rowHeight) / 2;
						}
					}
					else if (format.bllp() == CellAlignment.Center && angle % 90 == 0)
					{
						// Wrapped text centred vertically uses the row and column difference when
						// the row is taller than the column, and otherwise half the row width plus
						// the larger of row height and per-line text length.
						top = rowHeight > columnWidth ? (rowHeight - columnWidth) / 2 : (rowWidth + Math.Max(rowHeight, textLength / splitLines)) / 2;
					}
					// span is the row width for wrapping text and the text height otherwise.
					int span = format.bllq() ? rowWidth : textHeight;
					int lines = 1;
					// Lines are counted per '\n' part plus the extra lines each part needs at the
					// row width, capped by how many character heights fit in the row. Example:
					// parts of width 50 and 250 at rowWidth 100 give 2 + 0 + 2 = 4 lines, capped
					// to 3 when rowHeight is 30 and charWidth 10.
					if (format.bllq() && !string.IsNullOrEmpty(cell.auwf))
					{
						string[] parts = cell.auwf.Split('\n');
						lines = parts.Length;
						foreach (string part in parts)
						{
							lines = lines + (int)Math.Ceiling((double)Metrics.assl(cell.auvm, part) / (double)rowWidth) - 1;
						}
						lines = Math.Min(lines, rowHeight / charWidth);
					}
					// For -90 the top offset is scaled by the cosine when centred horizontally and
					// left is recomputed when centred vertically; for +90 only vertical centring
					// shifts left.
					if (format.blln() < 0)
					{
						if (format.bllo() == CellAlignment.Center)
						{
							top *= Math.Cos(radians);
						}
						if (format.bllp() == CellAlignment.Center)
						{
							left = -(span / 2 - charWidth * lines) * Math.Sin(radians);
						}
					}
					else if (format.bllp() == CellAlignment.Center)
					{
						left -= (rowHeight / 2 - charWidth * lines) * Math.Sin(radians);
					}
					style.Append(StringTable.buhs(-1669371141));
					style.Append(span);
					style.Append(StringTable.buhs(-1669374789));
					if (!string.IsNullOrEmpty(content))
					{
						style.Append(StringTable.buhs(-1669377572));
						style.Append(rowHeight);
					}
					// The top offset is written as a magnitude with a prefix chosen by its sign;
					// left follows the same pattern after it.
					if (format.bllp() == CellAlignment.Bottom || format.bllp() == CellAlignment.Center || format.bllp() == CellAlignment.Top)
					{
						if (top >= 0d)
						{
							style.Append(StringTable.buhs(-1669364078));
							style.Append(top);
						}
						else
						{
							style.Append(StringTable.buhs(-1669362000));
							style.Append(Math.Abs(top));
						}
					}
					style.Append(StringTable.buhs(-1669374789));
					if (left >= 0d)
					{
						style.Append(StringTable.buhs(-1669364056));
						style.Append(left);
					}
					else
					{
						style.Append(StringTable.buhs(-1669364036));
						style.Append(Math.Abs(left));
					}
					style.Append(StringTable.buhs(-1669374789));
					if (cell.auxg())
					{
						style.Append(StringTable.buhs(-1669365088));
					}
				}
				else
				{
					// Other angles use plain offsets: bottom alignment moves up by rowHeight × cos
					// and sets an origin, and centred wrapping text moves left by half the column
					// over the tangent plus half the row height.
					double offsetTop = 0d;
					double offsetLeft = 0d;
					string origin = null;
					if (format.bllp() == CellAlignment.Bottom)
					{
						offsetTop = -rowHeight * Math.Cos(radians);
						if (format.bllq())
						{
							offsetTop += -rowWidth / 2;
						}
						origin = StringTable.buhs(-1669524062);
					}
					if (format.bllo() == CellAlignment.Center && format.bllq())
					{
						offsetLeft = columnWidth / 2 / Math.Tan(dzv.apxo(angle)) + rowHeight / 2;
					}
					// Only non-zero offsets are written, so an unaligned angle with no wrapping
					// adds no placement text.
					if (offsetTop != 0d)
					{
						style.Append(StringTable.buhs(-1669364015)).Append(offsetTop).Append(StringTable.buhs(-1669374789));
					}
					if (offsetLeft != 0d)
					{
						style.Append(StringTable.buhs(-1669364036)).Append(offsetLeft).Append(StringTable.buhs(-1669374789));
					}
					if (origin != null)
					{
						style.Append(StringTable.buhs(-1669363997)).Append(origin).Append(';');
					}
					if (format.bllq())
					{
						style.Append(StringTable.buhs(-1669371141));
						style.Append(columnWidth);
						style.Append(StringTable.buhs(-1669374789));
					}
				}
				placement = style.ToString();
			}
		}
		// Wrapping cells drop the default wrap style so their text can break inside the block.
		string wrapStyle = StringTable.buhs(-1669365063);
		if (cell.auvm.bllq())
		{
			wrapStyle = string.Empty;
		}
		// Multiples of 90 use the angle directly; other angles use ±90 together with half the
		// angle. Example: rotation 45 gives angle -45, written as -90 and -22.5.
		string transform = StringTable.buhs(-1669363979) + angle.ToString() + StringTable.buhs(-1669364221);
		if (angle % 90 != 0)
		{
			transform = string.Concat(StringTable.buhs(-1669363979), (angle > 0 ? 90 : -90).ToString(), StringTable.buhs(-1669364209), Converter.aulk(angle / 2d), StringTable.buhs(-1669364221));
		}
		// The same transform is repeated five times in the wrapper, once after each style prefix.
		content = StringTable.buhs(-1669365256) + wrapStyle + placement + StringTable.buhs(-1669364194) + transform + StringTable.buhs(-1669364176) + transform + StringTable.buhs(-1669364153) + transform + StringTable.buhs(-1669364127) + transform + StringTable.buhs(-1669364106) + transform + StringTable.buhs(-1669376313) + content + StringTable.buhs(-1669377894);
		return content;
	}

	/// <summary>
	/// Writes a picture element for the cell when biws() is on and the sheet's bdko table has an
	/// entry for auwn.
	/// </summary>
	private void AppendEmbeddedImage(StringBuilder result, RenderedCell cell)
	{
		if (!options.biws())
		{
			return;
		}
		jxn picture = (jxn)Sheet.bdko[cell.auwn];
		if (picture == null)
		{
			return;
		}
		// Relative placement uses the single size cajr for width, height and src.
		if (options.biwt() == ch.Relative)
		{
			int size = picture.cajr;
			result.Append("<img width=\"");
			result.Append(size);
			result.Append("px\" height=\"");
			result.Append(size);
			result.Append("px\"");
			result.Append(" src=\"");
			result.Append(size);
			result.Append("px\"");
			return;
		}
		// Otherwise the width and source come from cajq, and the height holds auwl followed by the
		// converted row height of this block.
		result.Append("<img width=\"");
		result.Append(picture.cajq);
		result.Append("\" height=\"");
		result.Append(cell.auwl);
		result.Append(',');
		double rowHeight = ComputeRowHeight();
		result.Append(context.aiwb().assl(rowHeight));
		result.Append("px\"");
		result.Append(" src=\"");
		result.Append(picture.cajq);
		result.Append("\"");
	}

	/// <summary>
	/// Writes value-related attributes chosen by value type, then the formula attributes when
	/// formulas are enabled.
	/// </summary>
	private void AppendValueAttributes(StringBuilder result, RenderedCell cell, string attributes)
	{
		switch (cell.auwt)
		{
		case CellValueType.Number:
		case CellValueType.DateTime:
			// Numbers and dates are right-aligned under General alignment, and keep their raw
			// value when the displayed text differs and context.aivy() is false.
			if (cell.auwe != null)
			{
				if (cell.auvm.bllo() == CellAlignment.General)
				{
					result.Append(" style=\"text-align:right\"");
				}
				if (cell.auwf != cell.auwe && !context.aivy())
				{
					result.Append(" trueContent=\"").Append(ifz.bqfi(cell.auwe)).Append('\'');
				}
			}
			break;
		// Bookmark cells are always marked; the raw value is added only when context.aivy() is
		// false.
		case CellValueType.BookMarkTOC:
		case CellValueType.BookMarkDisplay:
			result.Append(" bookMarkTOC=\"'\"");
			if (!context.aivy())
			{
				result.Append(" valueForFile=\"").Append(ifz.bqfi(cell.auwe)).Append('\'');
			}
			break;
		default:
		{
			string value = cell.auwe;
			// Other cells write a target when the display text differs from the value and there
			// are no prefix or suffix blocks, or when a formula is present, the rotation is not
			// 255 and the value starts with '='.
			if ((cell.auwh == null && cell.auwg == null && cell.auwf != cell.auwe) || (cell.auwd != null && cell.auvm.blln() != 255 && value != null && value.Length > 0 && value[0] == '='))
			{
				if (!context.aivy())
				{
					result.Append(" hyperlinkTarget=\"").Append(ifz.bqfm(cell.auwe)).Append('\'');
				}
			}
			break;
		}
		}
		string formula = cell.auwd;
		// The expression is written only with biyd on, a non-empty formula and context.aivy()
		// false; cells passing akzt also get their auwn as fillIndex.
		if (options.biyd() && formula != null && formula.Length > 0 && !context.aivy())
		{
			if (cell.auvd.akzt())
			{
				result.Append(" fillIndex=\"" + cell.auwn + "\"");
			}
			result.Append(" expression = \"").Append(ifz.bqfi(formula)).Append('\'');
		}
	}

	private void AppendOverflowText(StringBuilder result, RenderedCell cell, string attributes)
	{
		if (options.biye() && cell.auwi > cell.auwl && (attributes.IndexOf("isSameHeight:true") > 0 || cell.auxf()))
		{
			result.Append("<span style=\"vertical-align:text-bottom\">" + ifz.bqfi(cell.auwe) + "</span>");
		}
	}

	/// <summary>
	/// Opens a span with the cell's style and link data and, unless auvl is 15 or -1, a marquee
	/// holding the font settings. Returns whether the marquee was opened so the caller can close
	/// it.
	/// </summary>
	private bool AppendSpanStart(StringBuilder result, RenderedCell cell)
	{
		string style = null;
		// Both branches give auvy when it is set and auwk otherwise.
		if (cell.auwk != null)
		{
			style = ((cell.auvy == null) ? cell.auwk : cell.auvy);
		}
		else
		{
			style = ((cell.auwk != null) ? cell.auwk : cell.auvy);
		}
		result.Append("<span ");
		if (style != null)
		{
			result.Append("style=\"");
			result.Append(style);
			result.Append("\"");
		}
		if (cell.auvn != null)
		{
			string link = BuildHyperlink(cell.auvn);
			int colon = link.IndexOf(':');
			int linkKind = cell.auvn.bgjw(context.aivc.boxt());
			result.Append("data-hlink=\"");
			// Kind-1 links get the script prefix when a colon sits at index 0 or 1, or when there
			// is no colon and the link starts with "http"; context.aivo adds it for every kind-1
			// link. Example: "x:y" has its colon at 1 and qualifies, while "abc:y" qualifies only
			// through aivo.
			if (linkKind == 1 && colon <= 1 && (colon != -1 || link.StartsWith("http")))
			{
				result.Append("javascript:document.");
			}
			else if (context.aivo && linkKind == 1)
			{
				result.Append("javascript:document.");
			}
			result.Append(ifz.bqfi(link));
			result.Append("\"");
			if (cell.auwq)
			{
				result.Append("t=\"1\"");
			}
			if (linkKind == 0 || linkKind == 1)
			{
				result.Append("target='_");
				result.Append(ifz.bqfh(options.biyn()));
				result.Append('"');
			}
		}
		result.Append('>');
		bool hasMarquee = false;
		if (cell.auvl != 15 && cell.auvl != -1)
		{
			hasMarquee = true;
			result.Append("<MARQUEE direction = \"");
			AppendFontStyle(cell.auvm.bllm(), result);
			result.Append("\">");
		}
		return hasMarquee;
	}

	private string WrapDirection(RenderedCell cell, string formatStyle)
	{
		if (cell.auvm != null)
		{
			FontFormat font = cell.auvm.blll();
			if (font != null)
			{
				if (font.bpdw())
				{
					formatStyle = "<DIV data-asp-dir =\"rtl\">" + formatStyle + "</DIV>";
				}
				else if (font.bpdy())
				{
					formatStyle = "<DIV dir=\"rtl\">" + formatStyle + "</DIV>";
				}
			}
		}
		return formatStyle;
	}

	/// <summary>
	/// Writes one side of a border as a style entry. Any side other than left, top, right or bottom
	/// writes nothing.
	/// </summary>
	private void AppendBorder(StringBuilder result, BorderLine border, BorderSides position)
	{
		switch (position)
		{
		case BorderSides.LeftBorder:
			result.Append("border-left:");
			break;
		case BorderSides.TopBorder:
			result.Append("border-top:");
			break;
		case BorderSides.RightBorder:
			result.Append("border-right:");
			break;
		case BorderSides.BottomBorder:
			result.Append("border-bottom:");
			break;
		default:
			return;
		}
		// A line style of "none" ends with a semicolon. Other styles add the colour, unless
		// vxs.wzj() is set, in which case the tag is closed instead.
		string lineStyle = ifz.bqfh(border.vya(), options.bixw());
		result.Append(lineStyle);
		if (lineStyle != "none")
		{
			if (!border.vxs.wzj())
			{
				result.Append("#");
				result.Append(ColorFormatter.assy(border.vxw()));
				result.Append(';');
			}
			else
			{
				result.Append("\">");
			}
		}
		else
		{
			result.Append(';');
		}
	}

	/// <summary>
	/// Turns a hyperlink into a link string. Internal targets become a sheet prefix plus a name or
	/// cell reference; external targets are matched against defined names; anything else is
	/// returned as stored.
	/// </summary>
	private string BuildHyperlink(HyperlinkData hyperlink)
	{
		string sheetName = null;
		bool isInternal = ifz.bqfh(context.aivc.boxt(), hyperlink, out sheetName, out var area);
		// A non-internal link with no sheet and an area of exactly (1, 1, 0, 0) is written as a
		// fragment of its own target text.
		if (!isInternal && sheetName == null && area.avch == 1 && area.avcf == 1 && area.avci == 0 && area.avcg == 0)
		{
			return "#" + hyperlink.bgjy();
		}
		NameList names = context.aivc.boxt().wne();
		if (isInternal)
		{
			// For Azw3 output, internal links point at the resource index of the sheet whose name
			// matches, the first match winning.
			if (context.aivr.atkm() == SaveFormat.Azw3)
			{
				for (int i = 0; i < context.aivg.Length; i++)
				{
					if (context.aivg[i].aqmq() == sheetName)
					{
						return "href=\"res:" + i + "#" + "!";
					}
				}
			}
			// Links into the current sheet drop the sheet name, so aiwa gets an empty string.
			if (sheetName == Sheet.bdkx().aqmq())
			{
				sheetName = string.Empty;
			}
			string target = string.Empty;
			// Targets without '!' are looked up as defined names; others, and names not found,
			// come from the area.
			if (hyperlink.bgjy().IndexOf('!') == -1)
			{
				int index = FindNameIndex(names, hyperlink.bgjy());
				target = (index == -1) ? ifz.bqfh(area) : "#" + ResolveName(names, index);
			}
			else
			{
				target = ifz.bqfh(area);
			}
			return context.aiwa(sheetName) + target;
		}
		// External targets equal to a name's bpng or bpnf resolve to that name, with a sheet
		// prefix when the name has a cell block.
		int count = names.Count;
		for (int j = 0; j < count; j++)
		{
			NameStorage name = names[j];
			if (hyperlink.bgjy() == null || (!hyperlink.bgjy().Equals(name.bpng()) && !hyperlink.bgjy().Equals(name.bpnf())))
			{
				continue;
			}
			CellBlock block = name.bpmw(false);
			string resolved = ResolveName(names, j);
			if (block != null)
			{
				return context.aiwa(block.bqof()) + "#" + resolved;
			}
			return "#" + resolved;
		}
		// With no name match, the stored target is returned, or bgjz() when the target is null.
		return (hyperlink.bgjy() != null) ? hyperlink.bgjy() : hyperlink.bgjz();
	}

	/// <summary>
	/// Returns the index of the first name whose bpnf equals the text, or -1 when none does.
	/// </summary>
	private int FindNameIndex(NameList names, string text)
	{
		int count = names.Count;
		for (int j = 0; j < count; j++)
		{
			if (names[j].bpnf().Equals(text))
			{
				return j;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the name to use for a defined name. Names without a cell block keep their own bpnf.
	/// Names whose block reference equals an earlier name's resolve to that earlier name. Example:
	/// names 0 and 3 with the same bqoe both give name 0's text.
	/// </summary>
	private string ResolveName(NameList names, int index)
	{
		NameStorage name = names[index];
		CellBlock block = name.bpmw(false);
		if (block == null)
		{
			return name.bpnf();
		}
		string reference = block.bqoe();
		for (int i = 0; i < index; i++)
		{
			CellBlock other = names[i].bpmw(false);
			if (other != null && reference.Equals(other.bqoe()))
			{
				return names[i].bpnf();
			}
		}
		return name.bpnf();
	}

	/// <summary>
	/// Writes one text run, wrapped in a font tag when fontIndex is not -1. Trailing whitespace
	/// removed by trimming is replaced by one line-break entity per removed character. Example:
	/// "abc  " loses two characters and gets two entities.
	/// </summary>
	private void AppendFontRun(StringBuilder result, FontFormat font, int fontIndex, string text, RenderedCell cell, bool trimTrailing)
	{
		// Font attributes mirror AppendFontStyle: wordart, horizonconcat, or nonestyle when
		// neither applies. A direction div is opened here and closed after the value.
		if (fontIndex != -1)
		{
			result.Append("<font inEditorSize=\"");
			result.Append(options.bixs());
			result.Append("\" size=\"");
			result.Append(ColorFormatter.assy(fontIndex));
			result.Append("\" dataSize=\"0\"");
			if (font.bpds())
			{
				result.Append(" wordart=\"true\"");
			}
			if (font.bpea() != fsn.Nil)
			{
				result.Append(" horizonconcat=\"true\"");
			}
			if (!font.bpds() && font.bpea() == fsn.Nil)
			{
				result.Append(" nonestyle=\"true\"");
			}
			result.Append(" pFontVertical=\"true\"");
			if (font.bpdw())
			{
				result.Append("<div data-asp-dir=\"rtl\">");
			}
			else if (font.bpdy())
			{
				result.Append("<div dir=\"rtl\">");
			}
		}
		int trimmed = 0;
		if (trimTrailing)
		{
			string original = text;
			text = text.TrimEnd();
			trimmed = original.Length - text.Length;
		}
		string value = ifz.bqfh(text, options.bixd(), context.aiuw, cell.auvm, cell.auwt, Metrics, cell.auvd.alag(), options.biyw());
		result.Append(value);
		if (fontIndex != -1)
		{
			if (font.bpdw())
			{
				result.Append("</div>");
			}
			else if (font.bpdy())
			{
				result.Append("</div>");
			}
			// The trimmed-space marker goes inside the font tag when there is one, and stands
			// alone otherwise.
			if (trimmed > 0)
			{
				result.Append("<pre style=\"fx-data-height:");
				for (; trimmed > 0; trimmed--)
				{
					result.Append("&#10;");
				}
				result.Append("\"/>");
			}
			result.Append("</font>");
		}
		else if (trimmed > 0)
		{
			result.Append("<pre style=\"fx-data-height:");
			for (; trimmed > 0; trimmed--)
			{
				result.Append("&#10;");
			}
			result.Append("\"/>");
		}
	}

	/// <summary>
	/// Writes a TD with no value. A cell with auvy also gets a div carrying that class.
	/// </summary>
	private string BuildEmptyCellMarkup(RenderedCell cell, bool isPresentation)
	{
		StringBuilder stringBuilder = new StringBuilder(50);
		string attributes = BuildCellAttributes(cell, isPresentation, false);
		AppendCellStart(stringBuilder, cell, true, isPresentation);
		stringBuilder.Append(attributes);
		stringBuilder.Append('>');
		if (cell.auvy != null)
		{
			stringBuilder.Append("<div class =\"");
			stringBuilder.Append(cell.auvy);
			stringBuilder.Append("\"/>");
			stringBuilder.Append("</div>");
		}
		stringBuilder.Append("</TD>");
		return stringBuilder.ToString();
	}

	/// <summary>
	/// True when any of the four pending lists holds an entry; AddCellRange uses this to switch to
	/// one cell per row.
	/// </summary>
	internal bool HasAnyContent()
	{
		if (PendingAnchors == null || PendingAnchors.Count == 0)
		{
			if (FloatingCells == null || FloatingCells.Count == 0)
			{
				if (FooterCells == null || FooterCells.Count == 0)
				{
					if (OverflowCells == null || OverflowCells.Count == 0)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// True when there is no block, no cells and no pending entries, and in the bixx case described
	/// below; false otherwise.
	/// </summary>
	internal bool IsEmptyLayout()
	{
		if (CurrentBlock == null && Cells.Count == 0 && (PendingAnchors == null || PendingAnchors.Count == 0) && (FloatingCells == null || FloatingCells.Count == 0) && (FooterCells == null || FooterCells.Count == 0) && (OverflowCells == null || OverflowCells.Count == 0))
		{
			return true;
		}
		// With bixx, for a block passing pelvilia with no xzs, the layout counts as empty unless some
		// cell has runs.
		if (options.bixx() && CurrentBlock != null && CurrentBlock.pelvilia() && CurrentBlock.xzs() == null)
		{
			for (int i = 0; i < Cells.Count; i++)
			{
				RenderedCell cell = (RenderedCell)Cells[i];
				if (cell.auvu != null && cell.auvu.Count > 0)
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads the size of rows StartRow through StartRow + SpanCount - 1 from the row list and
	/// converts it with dpe.aojf. Example: StartRow 4 and SpanCount 3 cover rows 4 to 6.
	/// </summary>
	internal double ComputeRowHeight()
	{
		int lastRow = StartRow + SpanCount - 1;
		return dpe.aojf(Sheet.bdkx().aqml().acke().bwfs.lyx(StartRow, lastRow));
	}

	/// <summary>
	/// Finds the row data for rowIndex, either by direct lookup or by a forward scan starting at
	/// position fromIndex.
	/// </summary>
	internal RowData FindBlockAt(int fromIndex, int rowIndex)
	{
		RowList rows = Sheet.bdkx().aqml().acke();
		// fromIndex = -1 selects the row list's own lookup by row number.
		if (fromIndex == -1)
		{
			return rows.bwfx(rowIndex, true, false, false);
		}
		for (; fromIndex < rows.bwfz(); fromIndex++)
		{
			RowData row = rows.bwfx(fromIndex);
			if (row.xzb() == rowIndex)
			{
				return row;
			}
			// The scan stops at the first row numbered past rowIndex, so it relies on the list
			// being ordered by xzb; null means no row has that number.
			if (row.xzb() > rowIndex)
			{
				break;
			}
		}
		return null;
	}

	/// <summary>
	/// Clears every list and disposes each rendered cell; afterwards Cells is null, so no other
	/// method that reads Cells can run.
	/// </summary>
	public void Dispose()
	{
		PendingAnchors = null;
		FloatingCells = null;
		FooterCells = null;
		OverflowCells = null;
		ImageRuns = null;
		foreach (RenderedCell item in Cells)
		{
			item.Dispose();
		}
		Cells = null;
	}
}
