/*
 * Renders a workbook's pages to images in the options' preview format with Aspose.Cells
 * SheetRender, writing each page to a stream from CreatePageStream. Without a PreviewPageRender
 * callback, each worksheet keeps its normal pagination, and pages are numbered 1-based across the
 * whole workbook. With the callback, each sheet is cut into tiles using its row heights and column
 * widths against the printable paper area. The callback is told the tile grid, and each tile
 * becomes the print area and is rendered as one image under a 0-based running index. Streams go to
 * ReleasePageStream when it is set and are closed otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Options;
using ImageType = Aspose.Cells.Drawing.ImageType;

internal sealed class SpreadsheetPreviewGenerator : PagePreviewer
{
	/// <summary>
	/// A preview format without an entry here makes the constructor throw KeyNotFoundException.
	/// </summary>
	private static Dictionary<PreviewOptions.PreviewFormats, ImageType> imageTypeMap = new Dictionary<PreviewOptions.PreviewFormats, ImageType>()
	{
		{ PreviewOptions.PreviewFormats.BMP, ImageType.Bmp },
		{ PreviewOptions.PreviewFormats.PNG, ImageType.Png },
		{ PreviewOptions.PreviewFormats.JPEG, ImageType.Jpeg }
	};

	private readonly Aspose.Cells.Workbook workbook;
	private readonly Aspose.Cells.Rendering.ImageOrPrintOptions renderOptions;

	public SpreadsheetPreviewGenerator(PreviewOptions options, Aspose.Cells.Workbook workbook) : base(options)
	{
		this.workbook = workbook;
		this.renderOptions = new Aspose.Cells.Rendering.ImageOrPrintOptions();
		this.renderOptions.ImageType = this.GetImageFormat();
		this.renderOptions.HorizontalResolution = Options().Dpi;
		this.renderOptions.VerticalResolution = Options().Dpi;
		// In tile mode, only the print area is drawn and each sheet fits on one image, so
		// RenderPage(worksheet, index) can render image 0 as the whole tile.
		if (Options().PreviewPageRender != null)
		{
			this.renderOptions.OnlyArea = true;
			this.renderOptions.OnePagePerSheet = true;
		}
		else
		{
			this.renderOptions.OnlyArea = false;
			this.renderOptions.OnePagePerSheet = false;
		}
		if (options.HasValidSize())
		{
			this.renderOptions.SetDesiredSize(options.Width, options.Height);
		}
		this.renderOptions.ImageType = imageTypeMap[options.PreviewFormat];
	}

	/// <summary>
	/// Counts worksheets, not rendered pages; RenderPages0 uses it as the number of sheets to walk.
	/// </summary>
	protected override int ReadPageCount
	{
		get { return this.workbook.Worksheets.Count; }
	}

	public override void GeneratePreview()
	{
		if (Options().PreviewPageRender == null)
		{
			this.RenderPages0();
		}
		else
		{
			this.RenderPages1();
		}
	}

	protected override void WritePage(int pageNumber, Stream pageStream)
	{
	}

	private static double[] GetColumnWidthInches(Aspose.Cells.Worksheet w)
	{
		double[] widths = new double[w.Cells.MaxColumn + 1];
		for (int i = 0; i < widths.Length; i++)
		{
			widths[i] = w.Cells.GetColumnWidthInch(i);
		}
		return widths;
	}

	private static double[] GetRowHeightInches(Aspose.Cells.Worksheet w)
	{
		double[] heights = new double[w.Cells.MaxRow + 1];
		for (int i = 0; i < heights.Length; i++)
		{
			heights[i] = w.Cells.GetRowHeightInch(i);
		}
		return heights;
	}

	/// <summary>
	/// Returns the start index of each page along one axis. Sizes are summed, and a new page starts
	/// at the item that would push the total past pageSize; the total then restarts from that item.
	/// With pageSize 10 and sizes 4,4,4,4 the result is 0,2. An item larger than a page still gets
	/// a page of its own, and an empty array gives just 0.
	/// </summary>
	private static IList<int> GetPrintIndexes(double pageSize, double[] sizes)
	{
		IList<int> list = new List<int>();
		list.Add(0);
		double pageLeft = 0;
		for (int i = 0; i < sizes.Length; i++)
		{
			double size = sizes[i];
			// The i > 0 check stops index 0 from being added a second time, since the list already
			// starts with it.
			if (i > 0 && size + pageLeft > pageSize)
			{
				list.Add(i);
				pageLeft = 0;
			}
			pageLeft = pageLeft + size;
		}
		return list;
	}

	private void RenderPages0()
	{
		int pageCount = this.ReadPageCount;
		int pageNumber = 0;
		// The page number carries on across worksheets, so the second sheet's first page follows
		// the first sheet's last page.
		for (int i = 1; i <= pageCount; i++)
		{
			pageNumber = RenderPage(pageNumber, i);
		}
	}

	private int RenderPage(int initialPageNumber, int worksheetNumber)
	{
		int pageNumber = initialPageNumber;
		Aspose.Cells.Rendering.SheetRender renderer = new Aspose.Cells.Rendering.SheetRender(this.workbook.Worksheets[worksheetNumber - 1], this.renderOptions);
		for (int i = 0; i < renderer.PageCount; i++)
		{
			Stream pageStream = null;
			try
			{
				// The number advances before the filter, so skipped pages still use up their
				// number; continue still runs the finally block, where pageStream is null.
				pageNumber++;
				if (Options().PageNumbers != null && Array.IndexOf(Options().PageNumbers, pageNumber) == -1)
				{
					continue;
				}
				pageStream = Options().CreatePageStream(pageNumber);
				renderer.ToImage(i, pageStream);
			}
			finally
			{
				// When a release callback is set, it owns the stream and gets it back, also when
				// rendering throws.
				if (Options().ReleasePageStream != null && pageStream != null)
				{
					Options().ReleasePageStream(pageNumber, pageStream);
				}
				else if (pageStream != null)
				{
					pageStream.Close();
				}
			}
		}
		return pageNumber;
	}

	private void RenderPages1()
	{
		foreach (Aspose.Cells.Worksheet worksheet in this.workbook.Worksheets)
		{
			if (Options().PageNumbers != null)
			{
				if (Array.IndexOf(Options().PageNumbers, worksheet.Index + 1) < 0)
				{
					continue;
				}
			}
			double pageWidth = worksheet.PageSetup.PaperWidth - worksheet.PageSetup.LeftMarginInch - worksheet.PageSetup.RightMarginInch;
			double pageHeight = worksheet.PageSetup.PaperHeight - worksheet.PageSetup.TopMarginInch - worksheet.PageSetup.BottomMarginInch;
			double[] heights = GetRowHeightInches(worksheet);
			double[] widths = GetColumnWidthInches(worksheet);
			IList<int> rows = GetPrintIndexes(pageHeight, heights);
			IList<int> columns = GetPrintIndexes(pageWidth, widths);
			if (Options().PreviewPageRender != null)
			{
				PageRenderInfo pageInfo = new PageRenderInfo(worksheet.Index + 1, rows.Count, columns.Count);
				Options().PreviewPageRender.Invoke(pageInfo);
			}
			RenderPage(worksheet, rows, columns);
		}
	}

	private void RenderPage(Aspose.Cells.Worksheet worksheet, IList<int> rows, IList<int> columns)
	{
		int index = -1;
		for (int i = 0; i < rows.Count; i++)
		{
			int rowFirstIndex = rows[i];
			// The last band of rows or columns ends at the last data row or column rather than at
			// the next start minus one.
			int rowLastIndex = i + 1 < rows.Count ? rows[i + 1] - 1 : worksheet.Cells.MaxDataRow;
			for (int j = 0; j < columns.Count; j++)
			{
				int colFirstIndex = columns[j];
				int colLastIndex = j + 1 < columns.Count ? columns[j + 1] - 1 : worksheet.Cells.MaxDataColumn;
				string firstCell = Aspose.Cells.CellsHelper.CellIndexToName(rowFirstIndex, colFirstIndex);
				string lastCell = Aspose.Cells.CellsHelper.CellIndexToName(rowLastIndex, colLastIndex);
				// Each tile overwrites the worksheet's print area, which stays set to the last
				// tile afterwards.
				worksheet.PageSetup.PrintArea = string.Format("{0}:{1}", firstCell, lastCell);
				// Render page
				index++;
				this.RenderPage(worksheet, index);
			}
		}
	}

	private void RenderPage(Aspose.Cells.Worksheet worksheet, int index)
	{
		Aspose.Cells.Rendering.SheetRender renderer = new Aspose.Cells.Rendering.SheetRender(worksheet, renderOptions);
		Stream pageStream = Options().CreatePageStream(index);
		try
		{
			renderer.ToImage(0, pageStream);
		}
		finally
		{
			if (Options().ReleasePageStream == null)
			{
				pageStream.Dispose();
			}
			else
			{
				Options().ReleasePageStream(index, pageStream);
			}
		}
	}

	private ImageType GetImageFormat()
	{
		if (this.Options().PreviewFormat == PreviewOptions.PreviewFormats.BMP)
		{
			return ImageType.Bmp;
		}
		if (this.Options().PreviewFormat == PreviewOptions.PreviewFormats.JPEG)
		{
			return ImageType.Jpeg;
		}
		return ImageType.Png;
	}
}
