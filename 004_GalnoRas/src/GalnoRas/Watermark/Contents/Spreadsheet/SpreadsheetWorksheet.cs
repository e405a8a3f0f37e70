/*
 * Wraps one Aspose.Cells worksheet so watermarks can be placed on it and its size measured.
 * Shapes, charts, attachments, page setup and headers/footers are built on first access and
 * reused. The data extent and content-area size are computed once and held in fields whose
 * negative starting values mean "not yet computed". Each watermark request is turned into a
 * settings collection and handed to the shared strategy registry with this worksheet as the
 * target; every add method except AddWatermarkWithEffects names the watermark kind explicitly.
 * Sizes are sums of per-row and per-column pixel values, converted to points where a point result
 * is wanted.
 */
using GalnoRas.Watermark.Common;
using System.Diagnostics;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
	/// <summary>
	/// Worksheet content
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class SpreadsheetWorksheet : ContentPart
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly WatermarkStrategyRegistry<WatermarkKind> watermarkRegistry;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SpreadsheetAttachmentCollection attachments;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SpreadsheetWatermarkableImage backgroundImage;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SpreadsheetChartCollection charts;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SpreadsheetHeaderFooterCollection headersFooters;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SpreadsheetPageSetup pageSetup;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SpreadsheetShapeCollection shapes;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Aspose.Cells.Worksheet nativeWorksheet;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SpreadsheetContent content;

		/// <summary>
		/// A value of -1 means not yet computed. Any non-negative value, including 0 for an empty
		/// range, is a cached result.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int contentAreaHeightPx = -1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int contentAreaWidthPx = -1;

		/// <summary>
		/// This starts at -2 because GetLastColumn tests for values below -1, so a stored -1 counts
		/// as a cached result and is not recomputed.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int lastColumn = -2;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int lastRow = -2;

		/// <summary>
		/// The native sheet and content are stored before the registry. The base constructor
		/// receives the same content and registry.
		/// </summary>
		internal SpreadsheetWorksheet(SpreadsheetContent content, WatermarkStrategyRegistry<WatermarkKind> registry, Aspose.Cells.Worksheet worksheet) : base(content, registry)
		{
			SetNativeWorksheet(worksheet);
			SetContent(content);
			watermarkRegistry = registry;
		}

		internal override int? GetPageLimit()
		{
			// Index is zero-based, so the sheet at Index 2 yields a limit of 3.
			return GetNativeWorksheet().Index + 1;
		}

		/// <summary>
		/// Gets the page setup of a given Worksheet.
		/// </summary>
		public SpreadsheetPageSetup PageSetup
		{
			get
			{
				if (pageSetup == null)
				{
					pageSetup = new SpreadsheetPageSetup(GetNativeWorksheet().PageSetup);
				}
				
				return pageSetup;
			}
		}

		/// <summary>
		/// Gets the total width (main cells and margins) of the worksheet's content area in points.
		/// </summary>
		public double ContentAreaWidth
		{
			get
			{
				return UnitConverter6.PixelsToPoints(ContentAreaWidthPx, Dimension.Width);
			}
		}

		/// <summary>
		/// Gets the total width (main cells and margins) of the worksheet's content area in pixels.
		/// </summary>
		public int ContentAreaWidthPx
		{
			get
			{
				if (contentAreaWidthPx < 0)
				{
					// This sums the widths from column 0 through the last used column, inclusive.
					// If GetLastColumn returns -1, the loop does not run and 0 is cached.
					contentAreaWidthPx = GetColumnsWidthPx(0, GetLastColumn());
				}
				return contentAreaWidthPx;
			}
		}

		/// <summary>
		/// Gets the total height (main cells and margins) of the worksheet's content area in points.
		/// </summary>
		public double ContentAreaHeight
		{
			get
			{
				return UnitConverter6.PixelsToPoints(ContentAreaHeightPx, Dimension.Height);
			}
		}

		/// <summary>
		/// Gets the total height (main cells and margins) of the worksheet's content area in pixels.
		/// </summary>
		public int ContentAreaHeightPx
		{
			get
			{
				if (contentAreaHeightPx < 0)
				{
					// This works the same way as the width: it sums rows 0 through GetLastRow
					// inclusive, and 0 is cached if no rows are counted.
					contentAreaHeightPx = GetRowsHeightPx(0, GetLastRow());
				}
				return contentAreaHeightPx;
			}
		}

		/// <summary>
		/// Gets all shapes on the worksheet
		/// </summary>
		public SpreadsheetShapeCollection Shapes
		{
			get
			{
				if (shapes == null)
				{
					shapes = new SpreadsheetShapeCollection(GetNativeWorksheet().Shapes, this);
				}
				return shapes;
			}
		}

		/// <summary>
		/// Gets all attachments on the worksheet
		/// </summary>
		public SpreadsheetAttachmentCollection Attachments
		{
			get
			{
				if (attachments == null)
				{
					attachments = new SpreadsheetAttachmentCollection(GetNativeWorksheet().OleObjects);
				}
				return attachments;
			}
		}

		/// <summary>
		/// Gets all charts on the worksheet
		/// </summary>
		public SpreadsheetChartCollection Charts
		{
			get
			{
				if (charts == null)
				{
					charts = new SpreadsheetChartCollection(GetNativeWorksheet().Charts, this);
				}
				return charts;
			}
		}

		/// <summary>
		/// Gets the background image of the worksheet
		/// </summary>
		public SpreadsheetWatermarkableImage BackgroundImage
		{
			get
			{
				// An image is wrapped only if the native sheet already has one. With none there
				// and nothing assigned, the getter returns null.
				if (backgroundImage == null && GetNativeWorksheet().BackgroundImage != null)
				{
					backgroundImage = new SpreadsheetWatermarkableImage(GetNativeWorksheet(), GetContent5());
				}
				return backgroundImage;
			}
			set
			{
				// The check runs first, before the current image is detached or the native sheet
				// is changed.
				EvaluationLimits.ValidatePartChange();
				// The previous image is unlinked from this native sheet before any new one is
				// linked, so it stops referring to this sheet.
				ResetBackgroundImage();
				if (value == null)
				{
					GetNativeWorksheet().BackgroundImage = null;
				}
				else
				{
					// The new image is tied to this workbook's content before it is linked to the
					// sheet. The field is set only after both steps.
					value.AttachContent(GetContent5());
					value.AddWorksheet(GetNativeWorksheet());
				}
				backgroundImage = value;
			}
		}

		/// <summary>
		/// Gets headers or footers on the worksheet
		/// </summary>
		public SpreadsheetHeaderFooterCollection HeadersFooters
		{
			get
			{
				if (headersFooters == null)
				{
					headersFooters = new SpreadsheetHeaderFooterCollection(this);
				}
				return headersFooters;
			}
		}

		/// <summary>
		/// Underlying Aspose.Cells worksheet object.
		/// </summary>
		internal Aspose.Cells.Worksheet GetNativeWorksheet()
		{
			return nativeWorksheet;
		}

		private void SetNativeWorksheet(Aspose.Cells.Worksheet worksheet)
		{
			nativeWorksheet = worksheet;
		}

		internal int GetLastRow()
		{
			if (lastRow < -1)
			{
				// The starting point is the highest row index that holds data.
				lastRow = GetNativeWorksheet().Cells.MaxDataRow;

				foreach (Aspose.Cells.CellArea area in GetNativeWorksheet().Cells.MergedCells)
				{
					// Only the first merged area that covers the row is used. For example,
					// MaxDataRow 5 with a merge over rows 4–8 gives 8, but a second merge starting
					// at row 8 is not followed.
					if (area.StartRow <= lastRow && area.EndRow >= lastRow)
					{
						lastRow = area.EndRow;
						break;
					}
				}
			}

			return lastRow;
		}

		internal int GetLastColumn()
		{
			if (lastColumn < -1)
			{
				lastColumn = GetNativeWorksheet().Cells.MaxDataColumn;

				foreach (Aspose.Cells.CellArea area in GetNativeWorksheet().Cells.MergedCells)
				{
					// This mirrors GetLastRow: for example, last data column 2 inside a merge over
					// columns 1–4 gives 4.
					if (area.StartColumn <= lastColumn && area.EndColumn >= lastColumn)
					{
						lastColumn = area.EndColumn;
						break;
					}
				}
			}

			return lastColumn;
		}

		internal SpreadsheetContent GetContent5()
		{
			return content;
		}

		private void SetContent(SpreadsheetContent spreadsheetContent)
		{
			content = spreadsheetContent;
		}

		/// <summary>
		/// Gets column width in points
		/// </summary>
		/// <param name="column">Column index</param>
		/// <returns>Column width</returns>
		public double GetColumnWidth(int column)
		{
			return UnitConverter6.PixelsToPoints(GetColumnWidthPx(column), Dimension.Width);
		}

		/// <summary>
		/// Gets column width in pixels
		/// </summary>
		/// <param name="column">Column index</param>
		/// <returns>Column width</returns>
		public int GetColumnWidthPx(int column)
		{
			return GetNativeWorksheet().Cells.GetColumnWidthPixel(column);
		}

		/// <summary>
		/// Gets row height in points
		/// </summary>
		/// <param name="row">Row index</param>
		/// <returns>Row height</returns>
		public double GetRowHeight(int row)
		{
			return UnitConverter6.PixelsToPoints(GetRowHeightPx(row), Dimension.Height);
		}

		/// <summary>
		/// Gets row height in pixels
		/// </summary>
		/// <param name="row">Row index</param>
		/// <returns>Row height</returns>
		public int GetRowHeightPx(int row)
		{
			return GetNativeWorksheet().Cells.GetRowHeightPixel(row);
		}

		internal void AddWatermarkWithEffects(Watermark watermark, GalnoRas.Watermark.Options.Spreadsheet.SpreadsheetShapeSettings watermarkSettings, GalnoRas.Watermark.Options.Spreadsheet.ISpreadsheetWatermarkEffects watermarkEffects)
		{
			// Settings are built from the watermark, shape settings, effects and content. No kind
			// is passed, so the registry chooses the strategy from those settings.
			SettingsCollection properties = AngleHelper.CreateSettings(watermark, watermarkSettings, watermarkEffects, GetContent());
			watermarkRegistry.AddWatermark(this, watermark, properties);
		}

		internal void AddWatermarkAt(Watermark watermark, int imageIndex, int imageExtensionIndex)
		{
			// The image and extension indices travel as a BackgroundSize setting and are applied
			// as a background-image watermark.
			var properties = new SettingsCollection(new SettingsBase[] { new BackgroundSize(imageIndex, imageExtensionIndex) });
			watermarkRegistry.ApplyWatermark(this, watermark, properties, WatermarkKind.BackgroundImage);
		}

		internal void AddWatermark2(Watermark watermark)
		{
			// No settings are passed; the header/footer strategy works from the watermark alone.
			this.watermarkRegistry.ApplyWatermark(this, watermark, null, WatermarkKind.HeaderFooter);
		}

		internal void AddTextWatermark(GalnoRas.Watermark.Watermarks.TextWatermark watermark, GalnoRas.Watermark.Options.Spreadsheet.SpreadsheetShapeSettings settings)
		{
			var properties = new SettingsCollection(new SettingsBase[] { settings });
			// The shape settings are wrapped alone in a collection and applied as WordArt.
			watermarkRegistry.ApplyWatermark(this, watermark, properties, WatermarkKind.WordArt);
		}

		internal double GetRowsHeight(int count)
		{
			// Rows are counted from 0, so count 3 adds rows 0, 1 and 2. Each row is converted to
			// points before it is added, unlike GetHeightRange, which converts the pixel total
			// once. A count of 0 or less returns 0.
			double total = 0;
			int index = 0;

			while (index < count)
			{
				total += GetRowHeight(index);
				index += 1;
			}

			return total;
		}

		internal double GetColumnsWidth(int count)
		{
			// Columns are counted from 0, and each width is converted to points before it is
			// summed.
			double total = 0;
			int index = 0;

			while (index < count)
			{
				total += GetColumnWidth(index);
				index += 1;
			}

			return total;
		}

		internal int GetRowsHeightPx(int firstRow, int lastRowIndex)
		{
			// Both ends are inclusive: rows 0..2 at 20 px each give 60. If firstRow is greater
			// than lastRowIndex, the result is 0.
			int total = 0;
			int row = firstRow;
			while (row <= lastRowIndex)
			{
				total += GetNativeWorksheet().Cells.GetRowHeightPixel(row);
				row++;
			}
			return total;
		}

		internal double GetHeightRange(int firstRow, int lastRowIndex)
		{
			// The pixel sum is converted to points in a single step.
			return UnitConverter6.PixelsToPoints(GetRowsHeightPx(firstRow, lastRowIndex), Dimension.Height);
		}

		internal int GetColumnsWidthPx(int firstColumn, int lastColumnIndex)
		{
			// Both ends are inclusive, and a reversed range gives 0.
			int total = 0;
			int column = firstColumn;
			while (column <= lastColumnIndex)
			{
				total += GetNativeWorksheet().Cells.GetColumnWidthPixel(column);
				column++;
			}
			return total;
		}

		internal double GetWidthRange(int firstColumn, int lastColumnIndex)
		{
			return UnitConverter6.PixelsToPoints(GetColumnsWidthPx(firstColumn, lastColumnIndex), Dimension.Width);
		}

		internal void ResetBackgroundImage()
		{
			// The field is cleared whether or not an image was linked. The BackgroundImage setter
			// relies on this before it assigns a new value.
			if (backgroundImage != null)
			{
				backgroundImage.RemoveWorksheet(GetNativeWorksheet());
			}
			backgroundImage = null;
		}

		internal IntPair4 GetPixelSize()
		{
			int widthPx = 0;
			int heightPx = 0;
			// The range runs from MinColumn to MaxDataColumn and ignores merged cells. This
			// differs from ContentAreaWidthPx, which starts at column 0 and extends over merges.
			for (int i = GetNativeWorksheet().Cells.MinColumn; i <= GetNativeWorksheet().Cells.MaxDataColumn; i++)
			{
				widthPx += GetNativeWorksheet().Cells.GetColumnWidthPixel(i);
			}
			for (int i = GetNativeWorksheet().Cells.MinRow; i <= GetNativeWorksheet().Cells.MaxDataRow; i++)
			{
				heightPx += GetNativeWorksheet().Cells.GetRowHeightPixel(i);
			}
			// Each total is scaled by 0.75 and truncated. For example, three 64 px columns give
			// 192, which becomes 144.
			widthPx = (int) (0.75 * widthPx);
			heightPx = (int) (0.75 * heightPx);
			// A zero result, for example when nothing is summed, falls back to 200 in that
			// dimension.
			if (widthPx == 0)
			{
				widthPx = 200;
			}
			if (heightPx == 0)
			{
				heightPx = 200;
			}
			return new IntPair4(widthPx, heightPx);
		}
	}
}
