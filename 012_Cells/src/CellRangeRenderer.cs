/*
 * Keeps a compiled formula in ImageData that names a one-row or one-column source range, anchored
 * at a start row and column, and renders that range's cells into an image sized to the anchor cell
 * or to the merged area containing it. SetFormulaText compiles text into ImageData, GetSourceRange
 * and GetCells resolve it to cells, BuildRenderData lays them out, and RenderBitmap, SaveToFile
 * and SaveToStream output the result. The copy and TryAdvance methods move the anchor and carry
 * the formula bytes along when ranges are copied or rows and columns shift.
 */
using System.Drawing;
using System.Text;
using System.IO;
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class CellRangeRenderer
{
	[Tracked]
	private FeatureList owner;

	internal byte[] ImageData;
	private int startRow;
	private short startColumn;

	internal CellRangeRenderer(FeatureList wb)
	{
		this.owner = wb;
	}

	internal CellRange4 GetSourceRange()
	{
		if (this.ImageData is null)
			return null;

		Worksheet3 lSheet = this.owner.ahup().ybc.bldd();
		return GlyphLookup.FindFirst(Context2.Sparkline, this, true, this.ImageData, 0, -1, 0, 0, lSheet.workbook,
			lSheet.orp());
	}

	public string GetFormulaText()
	{
		if (this.ImageData is null)
			return null;

		FormatOptions2 lFormulaParser = new FormatOptions2(this.owner.ahup().ybc.bldd(), 0, false);
		StringBuilder lsb = new StringBuilder();
		lFormulaParser.bbfj(this.ImageData, 0, -1, lsb);
		// The builder's first character is dropped, and text of one character or less gives null.
		if (lsb.Length > 1)
			return lsb.ToString(1, lsb.Length - 1);
		return null;
	}

	public void SetFormulaText(string lForumla)
	{
		if (string.IsNullOrEmpty(lForumla))
		{
			this.ImageData = null;
			return;
		}

		FormulaParser lParser = new FormulaParser(this.owner.ahup().ybc.bldd(), 0, false);
		// ImageData is assigned before the shape check, so it stays set when the exception below
		// is thrown.
		this.ImageData = lParser.CompileFormula(lForumla);

		CellRange4 area = this.GetSourceRange();
		if (area != null)
		{
			// A range passes when it is one wide or one high; 1 by 5 and 5 by 1 pass, while 3 by 4
			// throws.
			if (area.Width() != 1 && area.Height() != 1)
			{
				throw new FormulaException(ErrorKind.Sparkline, StringPool.Lookup(-187721840));
			}
		}
	}

	internal eil[] GetCells()
	{
		return ExtractCells(this.GetSourceRange());
	}

	internal static eil[] ExtractCells(CellRange4 area)
	{
		if (area is null)
			return null;

		Worksheet2 lCells = area.arlu;

		int lStartRow = area.FirstColumn();
		int lStartCol = area.FirstRow();
		int lEndRow = area.FirstColumn() + area.Width() - 1;
		int lEndCol = area.FirstRow() + area.Height() - 1;

		eil[] lDataSeries;
		// When Width() is 1 the first index stays fixed and Height() cells are read along the
		// second index, so Width 1 and Height 5 gives five cells; any other shape reads Width()
		// cells along the first index at the first second-index value.
		if (lStartRow == lEndRow)
		{
			lDataSeries = new eil[lEndCol - lStartCol + 1];
			for (int i = 0; i < lDataSeries.Length; i++)
			{
				CellEditor cell = lCells.aigh(lStartRow, i + lStartCol);
				lDataSeries[i] = new eil(cell);
			}
		}
		else
		{
			lDataSeries = new eil[lEndRow - lStartRow + 1];
			for (int i = 0; i < lDataSeries.Length; i++)
			{
				CellEditor cell = lCells.aigh(lStartRow + i, lStartCol);
				lDataSeries[i] = new eil(cell);
			}
		}
		return lDataSeries;
	}

	public int GetStartRow()
	{
		return this.startRow;
	}

	internal void SetStartRow(int value)
	{
		this.startRow = value;
	}

	public int GetStartColumn()
	{
		return this.startColumn;
	}

	internal void SetStartColumn(int value)
	{
		// The column is kept as a short, so the int is narrowed here.
		this.startColumn = (short)value;
	}

	private int GetTotalWidth()
	{
		CellRange6 lMergedCell = this.FindMergedArea();

		int w = 0;
		Worksheet2 lCells = this.owner.ahup().ybc.bldd().opj();
		for (int c = lMergedCell.bhly; c <= lMergedCell.bhlz; c++)
			w += lCells.aigv(c);
		return w;
	}

	private int GetTotalHeight()
	{
		CellRange6 lMergedCell = this.FindMergedArea();

		int h = 0;
		Worksheet2 lCells = this.owner.ahup().ybc.bldd().opj();
		for (int r = lMergedCell.bhlw; r <= lMergedCell.bhlx; r++)
			h += lCells.aigq(r);
		return h;
	}

	private CellRange6 FindMergedArea()
	{
		Worksheet2 lCells = this.owner.ahup().ybc.bldd().opj();
		// Returns the first merged range in list order that contains the anchor; when none does, a
		// one-cell range at the anchor is used, so the image takes that cell's size.
		for (int c = 0; c < lCells.aiff.Count; c++)
		{
			CellRange6 lCell = lCells.aiff[c];
			if (this.IsCellInArea(lCell))
				return lCell;
		}
		return new CellRange6() { bhlw = this.startRow, bhlx = this.startRow, bhly = this.startColumn, bhlz = this.startColumn };
	}

	internal bool HasVisibleArea()
	{
		// An image needs a positive total width and height; otherwise the render and save methods
		// produce nothing.
		if (this.GetTotalWidth() <= 0)
			return false;
		return (this.GetTotalHeight() > 0);
	}

	internal Bitmap RenderBitmap(RenderOptions5 imgOption)
	{
		if (this.HasVisibleArea())
		{
			DrawingGroup spc = this.BuildRenderData();
			// The format is forced to PNG, replacing whatever the options held.
			imgOption.bnef(ImageFormatCode.PNG);
			return ExportHelper.RenderBitmap(spc, imgOption, this.GetTotalWidth(), this.GetTotalHeight());
		}
		return null;
	}

	public void SaveToFile(string fileName, RenderOptions5 imgOption)
	{
		if (imgOption is null)
			imgOption = new RenderOptions5();

		if (this.HasVisibleArea())
		{
			// The format is taken from the file name's extension, FileMode.Create replaces an
			// existing file, and no file is created when the area has no size.
			ExportHelper.SetFormatFromExtension(fileName, imgOption);

			FileStream fs = new FileStream(fileName, FileMode.Create);
			try
			{
				this.SaveToStream(fs, imgOption);
			}
			finally
			{
				fs.Dispose();
			}
		}
	}

	[ReflectionUsed]
	internal void SaveToStream(Stream stm, RenderOptions5 imgOption)
	{
		if (!this.HasVisibleArea())
			return;

		DrawingGroup spc = this.BuildRenderData();
		ExportHelper.ExportImage(stm, spc, imgOption, this.GetTotalWidth(), this.GetTotalHeight());
	}

	internal DrawingGroup BuildRenderData()
	{
		dkd renderer = new dkd(this.owner.ahup(), this.GetCells(), this.GetTotalWidth(), this.GetTotalHeight());
		// annm must run before annl, which returns the built drawing.
		renderer.annm();
		return renderer.annl();
	}

	internal bool IsCellInArea(CellRange6 gCell)
	{
		// Both bounds are inclusive on each axis.
		if (this.startRow >= gCell.bhlw && this.startRow <= gCell.bhlx &&
			this.startColumn >= gCell.bhly && this.startColumn <= gCell.bhlz)
		{
			return true;
		}
		return false;
	}

	internal bool TryAdvanceRow(int eRow, int rowOffset, int startCol, int endCol)
	{
		// Anchors before eRow stay put, and when startCol is above -1 only anchors within
		// startCol..endCol move. With eRow 10 and rowOffset -3, anchor rows 10 to 12 return true
		// and stay unchanged, while row 15 moves to 12 and returns false.
		if (this.startRow < eRow)
			return false;

		if (startCol > -1)
		{
			if (this.startColumn < startCol || this.startColumn > endCol)
				return false;
		}

		if (rowOffset < 0 && this.startRow < eRow - rowOffset)
			return true;

		this.startRow += rowOffset;
		return false;
	}

	internal bool TryAdvanceColumn(int eCol, int colOffset, int startRow, int endRow)
	{
		if (this.startColumn < eCol)
			return false;

		if (startRow > -1)
		{
			if (this.startRow < startRow || this.startRow > endRow)
				return false;
		}

		// Follows the same rule as TryAdvanceRow on columns, with the offset narrowed to short
		// when it is applied.
		if (colOffset < 0 && this.startColumn < eCol - colOffset)
			return true;

		this.startColumn += (short)colOffset;
		return false;
	}

	internal void CopyFrom(CellRangeRenderer sc, CopyContext lEncoding)
	{
		this.startColumn = sc.startColumn;
		this.startRow = sc.startRow;

		if (sc.ImageData != null)
			this.ImageData = Buffer2.azrt(sc.ImageData, -1, lEncoding);
	}

	internal void CopyAreaFrom(CellRangeRenderer sc, CellRange4 srcRange, CellRange4 destRange, CopyContext lEncoding)
	{
		this.startColumn = sc.startColumn;
		this.startRow = sc.startRow;

		int topRow = srcRange.FirstColumn();
		int leftCol = srcRange.FirstRow();

		// The offsets are the destination's first coordinates minus the source's: a source at
		// (2,3) and a destination at (7,1) give 5 and -2, which move an anchor at (4,6) to (9,4).
		int rowOffset = destRange.FirstColumn() - topRow;
		int colOffset = destRange.FirstRow() - leftCol;

		this.startRow = sc.startRow + rowOffset;
		this.startColumn = (short)(sc.startColumn + colOffset);

		if (sc.ImageData != null)
		{
			this.ImageData = Buffer2.azrt(sc.ImageData, -1, lEncoding);
			// WriteBlock receives the source corner, both offsets and the old anchor together with
			// the new bytes.
			PayloadRouter.WriteBlock(this.owner.ahur(), topRow, rowOffset, sc.startRow, leftCol, colOffset, sc.startColumn,
				this.ImageData, -1, -1, lEncoding);
		}
	}

	internal void CopyShiftedFrom(CellRangeRenderer sc, bool isDeletingRow, int start, int count, int maxValue, CopyContext lEncoding)
	{
		this.startColumn = sc.startColumn;
		this.startRow = sc.startRow;

		// delta is count minus start, so start 3 and count 5 shift by 2; it moves the row when
		// isDeletingRow is true and the column otherwise.
		int delta = count - start;
		if (isDeletingRow)
		{
			this.startRow = sc.startRow + delta;
		}
		else
		{
			this.startColumn = (short)(sc.startColumn + delta);
		}

		if (sc.ImageData != null)
		{
			this.ImageData = Buffer2.azrt(sc.ImageData, -1, lEncoding);
			if (isDeletingRow)
			{
				// Only the shifted axis gets real values in WriteBlock, and the other axis gets
				// zeros.
				PayloadRouter.WriteBlock(this.owner.ahur(), start, delta, sc.startRow, 0, 0, 0, this.ImageData, -1, -1, lEncoding);
			}
			else
			{
				PayloadRouter.WriteBlock(this.owner.ahur(), 0, 0, 0, start, delta, sc.startColumn, this.ImageData, -1, -1, lEncoding);
			}
		}
	}
}
