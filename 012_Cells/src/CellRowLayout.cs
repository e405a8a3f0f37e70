/*
 * Computes automatic row heights, in twips, for a block of worksheet rows and columns. LayoutRange
 * may first set up a marker and a column map on the sheet, then calls LayoutRows. LayoutRows walks
 * the stored rows in order. It takes each row's height as the largest of the column default
 * heights, the row-style height and the per-cell text heights, adds a pixel for border edges and
 * writes the result back to the row. Edge state passes from one row to the next through a shifting
 * flag word. Cells in merged ranges are skipped during the walk, and DistributeMergedHeights then
 * adjusts the rows under multi-row merges.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

internal sealed class CellRowLayout
{
	/// <summary>
	/// For spans where endRow - startRow exceeds 2 (four or more rows, e.g. 10..13), a fresh
	/// LayoutMarker and a ColumnMap reaching column 16383 are put on the sheet before layout. aigf
	/// and aige run in finally, so they still run if layout throws. Shorter spans are laid out
	/// directly with whatever the sheet already holds.
	/// </summary>
	internal static void LayoutRange(Worksheet2 sheet, int startRow, int endRow, int startColumn, int endColumn, LayoutOptions options)
	{
		if (endRow - startRow > 2)
		{
			sheet.aiet = new LayoutMarker(sheet, -1, -1);
			sheet.aies = new ColumnMap(sheet, 16383);
			try
			{
				LayoutRows(sheet, startRow, endRow, startColumn, endColumn, options);
			}
			finally
			{
				sheet.aigf();
				sheet.aige();
			}
		}
		else
		{
			LayoutRows(sheet, startRow, endRow, startColumn, endColumn, options);
		}
	}

	/// <summary>
	/// Returns the pixel height the text runs need at the given width and dpi. Fonts are resolved
	/// and remapped first. The runs are then laid out in a 600-high frame, either plain or scaled
	/// by the book's base scale and zoom. The size is converted to pixels, and a rotated format
	/// turns that size into the height of the rotated text box.
	/// </summary>
	internal static int MeasureRowHeight(CellEditor cell, CellFormat7 format, System.Collections.ArrayList runs, int width, int dpi, LayoutOptions options)
	{
		PageRenderer3.ResolveFonts(runs, cell.Context.aihd().bcwg());
		System.Collections.IEnumerator enumerator = runs.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				TextRun2 run = (TextRun2) enumerator.Current;
				// Replaces each run's tjc font value with the one FontCatalog2 maps it to, before
				// any measuring uses the runs.
				run.bggw.tjc(FontCatalog2.awxp().txa(run.bggw.tjc()));
			}
		}
		finally
		{
			// Same disposal that a foreach over the ArrayList would perform.
			System.IDisposable disposable = enumerator as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		// Stays 0 when there are no runs or the first run has no font, so the rotated-width
		// padding below shrinks to a single pixel.
		int digitWidth = 0;
		if (runs.Count > 0)
		{
			FontSpec font = ((TextRun2) runs[0]).bggw;
			if (font != null)
			{
				digitWidth = FontMetricsBase.MeasureDigitWidth(font.tjc(), font.tiz(), font.tjs());
			}
		}
		LayoutContext context = new LayoutContext(cell.GetRow(), cell.GetColumn());
		context.vcn(cell);
		context.vcn(format);
		if (format != null)
		{
			// For Justify or Distributed alignment, a copy of the format is added to the context
			// with Alignment8.Top and the bmkn flag set; the caller's format object itself is not
			// changed.
			if ((format.bmks() == Alignment8.Justify) || (format.bmks() == Alignment8.Distributed))
			{
				CellFormat7 topFormat = new CellFormat7(format.bmjx());
				topFormat.bmjm(format, (CopyContext) null);
				topFormat.bmjl(Alignment8.Top);
				topFormat.bmkn(true);
				context.vcn(topFormat);
			}
		}
		context.vcn(runs);
		context.vcv(false);
		TextLayoutBase.SplitByPattern(context.vdk(), options.azke(), context.vdl(), false);
		SizeF size;
		// When azkm is on, the layout runs in scaled units. The book's base scale is multiplied by
		// the zoom (e.g. zoom 150 gives 1.5), and the result is divided back by that scale so the
		// size returned is unscaled.
		if (!options.azkm())
		{
			TextLayoutBase frame = SeriesFactory.CreateFrame(context, (float) width, 600f);
			size = new SizeF(frame.OffsetX, frame.OffsetY);
		}
		else
		{
			double[] baseScale = FontMeasure.zrw(cell.GetBook());
			float zoom = cell.GetBook().oqm().bmpf() / 100f;
			double[] scale = new double[]
			{
				baseScale[0] * zoom,
				baseScale[1] * zoom
			};
			TextLayoutBase layout = SeriesFactory.CreateSeriesWithFormat(context, width * (float) scale[0], 600f * (float) scale[1], zoom, scale, (ReportVisitor) null, false);
			size = new SizeF(layout.OffsetX / (float) scale[0], layout.OffsetY / (float) scale[1]);
		}
		// Converts points to pixels with rounding: a 15-point height at 96 dpi gives 15*96/72 =
		// 20.0, plus 0.5, truncated to 20.
		int height = (int) (size.Height * dpi / 72f + 0.5);
		if ((format != null) && (format.bmkq() != 0))
		{
			// Text width in pixels plus four digit widths and one pixel. It is returned alone for
			// a 90-degree angle (Math.Abs, so -90 as well).
			int rotatedWidth = (int) (size.Width * dpi / 72f + 0.5) + 4 * digitWidth + 1;
			int angle = Math.Abs(format.bmkq());
			if (angle == 90)
			{
				return rotatedWidth;
			}
			// The raw value 255, not its absolute value, is checked here, and it yields the
			// unrotated height.
			if (format.bmkq() == 255)
			{
				return height;
			}

			// Height of the rotated box plus 6 pixels and rounding. For angle 45, rotatedWidth 100
			// and height 20: 70.71 + 14.14 + 6.5 = 91.35, truncated to 91.
			return (int) ((rotatedWidth * Math.Sin((Math.PI * angle) / 180.0)) + (height * Math.Cos((Math.PI * angle) / 180.0)) + 6.5);
		}
		else
		{
			return height;
		}
	}

	/// <summary>
	/// Linear scan for the first merged range containing the cell. bhlw..bhlx are its rows and
	/// bhly..bhlz its columns. The result is boxed as object, so null means no range.
	/// </summary>
	private static object FindMergedRange(Worksheet2 sheet, int row, int column)
	{
		for (int i = 0; i < sheet.aiff.Count; i++)
		{
			CellRange6 range = sheet.aiff[i];
			if ((range.bhlw <= row) && (range.bhlx >= row) && (range.bhly <= column) && (range.bhlz >= column))
			{
				return range;
			}
		}
		return null;
	}

	/// <summary>
	/// Same lookup through the row table built by BuildRowRangeIndex. Only the ranges listed for
	/// that row are checked, so only the column test remains.
	/// </summary>
	private static object FindMergedRangeIndexed(Worksheet2 sheet, System.Collections.Hashtable rowIndex, int row, int column)
	{
		object entry = rowIndex[row];
		if (entry == null)
		{
			return null;
		}
		IntList indices = (IntList) entry;
		for (int i = 0; i < indices.GetCount(); i++)
		{
			CellRange6 range = sheet.aiff[indices[i]];
			if ((range.bhly <= column) && (range.bhlz >= column))
			{
				return range;
			}
		}
		return null;
	}

	/// <summary>
	/// Maps each row in startRow..endRow to the indices of merged ranges covering it. A range over
	/// rows 5..8 with a window of 7..20 is listed under rows 7 and 8 only. The break stops at
	/// endRow.
	/// </summary>
	private static System.Collections.Hashtable BuildRowRangeIndex(Worksheet2 sheet, int startRow, int endRow, int startColumn, int endColumn)
	{
		int row;
		System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
		for (int i = 0; i < sheet.aiff.Count; i++)
		{
			CellRange6 range = sheet.aiff[i];
			if ((range.bhlw <= endRow) && (range.bhlx >= startRow))
			{
				for (row = range.bhlw; row <= range.bhlx; row++)
				{
					if (row >= startRow)
					{
						if (row > endRow)
						{
							break;
						}
						object entry = hashtable[row];
						if (entry == null)
						{
							entry = new IntList(4);
							hashtable[row] = entry;
						}
						((IntList) entry).Add(i);
					}
				}
			}
		}
		return hashtable;
	}

	/// <summary>
	/// Writes width into the slot for column - firstColumn when that slot exists, otherwise raises
	/// and returns maxWidth. With azjy, a column on either side of the slots can raise it. Without
	/// azjy, only columns from firstColumn through lastColumn can raise it.
	/// </summary>
	private static int StoreColumnWidth(int[] widths, int maxWidth, int column, int width, int firstColumn, int lastColumn, LayoutOptions options)
	{
		int index = column - firstColumn;
		if (options.azjy)
		{
			if ((index >= 0) && (index < widths.Length))
			{
				widths[index] = width;
			}
			else if (width > maxWidth)
			{
				maxWidth = width;
			}
		}
		else if (index >= 0)
		{
			if (index < widths.Length)
			{
				widths[index] = width;
			}
			else if ((column <= lastColumn) && (width > maxWidth))
			{
				maxWidth = width;
			}
		}
		return maxWidth;
	}

	private static void LayoutRows(Worksheet2 sheet, int startRow, int endRow, int startColumn, int endColumn, LayoutOptions options)
	{
		// 1440 twips per inch divided by the screen dpi; at 96 dpi one pixel is 15 twips.
		float twipsPerPixel = 1440f / UnitConverter3.msv();
		// Cached pixel heights keyed by style index. Keys -1 and 15 start at the default font
		// height; the renderer setup below also treats a negative index and 15 alike.
		System.Collections.Hashtable heightCache = new System.Collections.Hashtable();
		int defaultHeight = SpreadsheetHelpers.MeasureTextHeight(sheet.aihd().bcyf());
		heightCache.Add(-1, defaultHeight);
		heightCache.Add(15, defaultHeight);
		// Pixel width of one indent level in the default font; it is multiplied by the format's
		// indent count later.
		int indentWidth = SpreadsheetHelpers.MeasureTextWidthWithPadding(StringPool.Lookup(-187699808), sheet.aihd().bcyf(), 1d);
		RowCollection2 rows = sheet.aify();
		Worksheet3 book = sheet.workbook;
		CellRange6 selection = default(CellRange6);
		bool hasSelection = false;
		// The selected range's rows decide, together with azki, whether outlined rows are laid
		// out.
		if (book.oqp())
		{
			hasSelection = true;
			selection = book.oqn().bnke();
		}
		System.Collections.Hashtable rowIndex = null;
		// With more than 1024 merged ranges, each cell's merge lookup uses a per-row table instead
		// of scanning every range.
		if (sheet.aiff.Count > 1024)
		{
			rowIndex = BuildRowRangeIndex(sheet, startRow, endRow, startColumn, endColumn);
		}
		// One slot per column from startColumn up to the smaller of endColumn and the last column
		// entry, plus a final slot for every later column. With startColumn 2, endColumn 10 and
		// last entry at 6, the length is 6: slots 0..4 cover columns 2..6 and slot 5 covers the
		// rest.
		int[] columnHeights = null;
		if (sheet.aihl().Count > 0)
		{
			int lastColumn = sheet.aihl().GetEntryAt(sheet.aihl().Count - 1).aarf();
			if (startColumn > lastColumn)
			{
				columnHeights = new int[1];
			}
			else if (endColumn > lastColumn)
			{
				columnHeights = new int[(lastColumn - startColumn) + 2];
			}
			else
			{
				columnHeights = new int[(endColumn - startColumn) + 2];
			}
			ArrayHelper.Fill(columnHeights, 0, columnHeights.Length, defaultHeight);
		}
		else
		{
			columnHeights = new int[] { defaultHeight };
		}
		if (sheet.aihl().GetDefaultColumn() != null && sheet.aihl().GetDefaultColumn().aarn())
		{
			ColumnInfo2 defaultColumn = sheet.aihl().GetDefaultColumn();
			if (defaultColumn.aarn())
			{
				// The catch-all last slot takes the default column's font height when aarn is set
				// on it.
				columnHeights[columnHeights.Length - 1] = SpreadsheetHelpers.MeasureTextHeight(defaultColumn.aarq().bmkp());
			}
		}
		foreach (ColumnInfo2 item in sheet.aihl())
		{
			// An entry's column can never exceed the last entry's column, so item.aarf() -
			// startColumn always falls inside the array sized above.
			if ((item.aarf() >= startColumn) && (item.aarf() <= endColumn))
			{
				int columnHeight = defaultHeight;
				if (item.aarn())
				{
					columnHeight = SpreadsheetHelpers.MeasureTextHeight(item.aarq().bmkp());
				}
				columnHeights[item.aarf() - startColumn] = columnHeight;
			}
		}
		// With azjy and aigw, the tallest column height becomes the row default. With azjx, or a
		// layout of every row from 0, that height is also converted through msw, multiplied by 20,
		// rounded and stored on the sheet.
		if (options.azjy && sheet.aigw())
		{
			int maxHeight = -1;
			for (int i = 0; i < columnHeights.Length; i++)
			{
				if (columnHeights[i] > maxHeight)
				{
					maxHeight = columnHeights[i];
				}
			}
			if (maxHeight == -1)
			{
				maxHeight = defaultHeight;
			}
			defaultHeight = maxHeight;
			if (options.azjx || (options.azjy && (startRow == 0) && (endRow >= 65535)))
			{
				double standardHeight = UnitConverter3.msw((double) maxHeight, (double) (int) DateConverter3.bbyz());
				sheet.aifr((int) (standardHeight * 20.0 + 0.5));
			}
		}
		// Starts empty on each call; DistributeMergedHeights later marks here every row that lies
		// under a merged range.
		options.azjt = new System.Collections.Hashtable();
		RenderContext3 renderContext = new RenderContext3();
		renderContext.aymu(sheet.workbook.opi().apni().bsns());
		CellItem rowCursor = rows.bigc.tyd(startRow, endRow, false);
		ValueBuffer previousRow = null;
		// Two value buffers are reused for every cell. cellValue and nextValue point at whichever
		// buffer Extract last filled, and the swap after a look-ahead keeps the current value from
		// being overwritten.
		BorderInfo borderInfo = new BorderInfo();
		int rowNumber = -1;
		int cellIndex = 0;
		CellValue2 cellBuffer = new CellValue2();
		CellValue2 cellValue = cellBuffer;
		CellValue2 nextBuffer = new CellValue2();
		CellValue2 nextValue = nextBuffer;
		CellFormat7 nextFormat = null;
		int nextIndex = 0;
		int styleIndex = -1;
		int nextStyleIndex = -1;
		int fullRowCount = sheet.workbook.oph().apos() ? 16384 : 256;
		// Edge bits of the borders word: 8 is a solid top and 4 a heavy top; 2 is a solid bottom
		// and 1 a heavy bottom. Shifting left by 2 moves one row's bottom bits into the next row's
		// top bits. The initial right shift lets a first row at row 0 get the default top bits
		// back: 12 >> 2 = 3, then 3 << 2 = 12.
		int defaultBorders = DefinedNameCollection2.GetBorderFlags(sheet.aihd().bcxz());
		int borders = defaultBorders;
		borders >>= 2;

		while (rowCursor.IsReady())
		{
			ValueBuffer row = rowCursor.tzd();
			BorderInfo info = row.GetBit(borderInfo, 15);
			// A gap in row numbers resets the chain. The previous row is dropped, and the top bits
			// are rebuilt from the defaults, or cleared when the row's Count() equals
			// fullRowCount. If the default has no heavy top but does have a heavy bottom, the
			// unstored row above is taken to supply it, so both top bits are set.
			if (info.andf != (rowNumber + 1))
			{
				rowNumber = info.andf;
				previousRow = null;
				if (defaultBorders != 0)
				{
					if (row.Count() == fullRowCount)
					{
						borders = 0;
					}
					else
					{
						borders = defaultBorders;
						borders &= 12;
						if ((defaultBorders & 4) == 0 && rowNumber > 0 && (defaultBorders & 1) != 0)
						{
							borders |= 12;
						}
					}
				}
				else
				{
					borders = 0;
				}
			}
			else
			{
				rowNumber++;
				borders <<= 2;
			}
			// A row is laid out when it is not outlined, or when azki is off and the row lies
			// outside the selected rows. It must also have azkh off or be hidden.
			if (!info.IsOutlined() || (!options.azki() && (!hasSelection || (rowNumber < selection.bhlw) || (rowNumber > selection.bhlx))))
			{
				if (!options.azkh() || info.IsHidden())
				{
					// When azki is off, the outlined bit is cleared and written back to byte 0 of
					// the row.
					if (info.IsOutlined() && !options.azki())
					{
						info.SetOutlined(false);
						row.SetByte(0, info.andg);
					}
					if (rowIndex != null)
					{
						// Rows arrive in ascending order, so the entry for the row just passed is
						// dropped from the table as the walk moves on.
						rowIndex.Remove(rowNumber - 1);
					}
					int height = defaultHeight;
					// An emphasized row carries its own style. Its font height replaces the column
					// defaults, and it is cached unless bmkt is set on the format.
					int rowStyle = info.IsEmphasized() ? info.andi : -1;
					bool useColumnHeights = true;
					CellFormat7 format = null;
					if (rowStyle > -1)
					{
						useColumnHeights = false;
						format = sheet.aihd().bcwk(rowStyle);
						if (heightCache[rowStyle] != null)
						{
							height = (int) heightCache[rowStyle];
						}
						else
						{
							height = SpreadsheetHelpers.MeasureTextHeight(format.bmkp());
							if (!format.bmkt())
							{
								heightCache[rowStyle] = height;
							}
						}
						borders = MergeBorderFlags(format, borders);
					}
					int cellHeight = 0;
					Cursor cellCursor = row.ResolveRange(startColumn, endColumn, false);
					// Tracks the last column handled. It starts before startColumn, so the first
					// gap and the trailing gap both count from there.
					int column = startColumn - 1;
					if (cellCursor != null)
					{
						bool readNext = true;
						format = null;
						while (true)
						{
							if (readNext)
							{
								cellIndex = cellCursor.ackx();
								if (cellIndex < 0)
								{
									break;
								}
								cellValue = row.Extract(cellIndex, cellBuffer, 7);
							}
							// Empty columns between the last cell and this one add their column
							// heights. With startColumn 2, previous column 3 and this cell in
							// column 7, slots 2..4 (columns 4..6) are checked.
							if (useColumnHeights && (cellValue.aktq > (column + 1)))
							{
								int columnHeight = MaxInRange(columnHeights, (column + 1) - startColumn, cellValue.aktq - 1 - startColumn);
								if (height < columnHeight)
								{
									height = columnHeight;
								}
							}
							column = cellValue.aktq;
							object merged = null;
							if (rowIndex == null)
							{
								merged = FindMergedRange(sheet, rowNumber, column);
							}
							else
							{
								merged = FindMergedRangeIndexed(sheet, rowIndex, rowNumber, column);
							}
							if (merged != null)
							{
								CellRange6 range = (CellRange6) merged;
								// Only the top-left cell of a single-row merge is measured here;
								// every other cell under a merge is skipped. Multi-row merges are
								// handled afterwards by DistributeMergedHeights.
								if ((range.bhlw != range.bhlx) || (rowNumber != range.bhlw) || (column != range.bhly))
								{
									readNext = true;
									continue;
								}
							}
							// When a look-ahead cell was carried over, its format and style index
							// were already set by the swap below.
							if (readNext)
							{
								styleIndex = CellEditor.tom(sheet, rowStyle, cellValue);
								format = sheet.aihd().bcwk(styleIndex);
								borders = MergeBorderFlags(format, borders);
							}
							else
							{
								readNext = true;
							}
							bool measured = false;
							// Only cells whose format has bmku set or a nonzero rotation, whose
							// kind is CellKind3.HtmlText and whose akty flag is off are measured
							// at their actual width; other cells use the per-style cache below.
							if (format.bmku() || (format.bmkq() != 0))
							{
								if ((cellValue.akuf() == CellKind3.HtmlText) && !cellValue.akty())
								{
									measured = true;
									int availableWidth = sheet.aigt(column);
									if (merged != null)
									{
										// A merged cell also gets the widths of the rest of the
										// merged columns.
										availableWidth += sheet.aies.qtw(column + 1, ((CellRange6) merged).bhlz);
									}
									// For CenterAcross, the width grows across following columns.
									// Gap columns are added while their style is also
									// CenterAcross. A following cell is added only when its akts
									// is 0 and it is CenterAcross. The first cell that stops the
									// span is kept as a look-ahead, with readNext false.
									if (format.bmkr() == Alignment8.CenterAcross)
									{
										column++;
										bool cursorEnded = false;
										while (true)
										{
											nextIndex = cellCursor.ackx();
											if (nextIndex < 0)
											{
												cursorEnded = true;
												break;
											}
											nextValue = row.Extract(nextIndex, nextBuffer, 7);
											if (nextValue.aktq > column)
											{
												int spanStart = column;
												for (; column < nextValue.aktq; column++)
												{
													CellFormat7 gapFormat = sheet.aihd().bcwk(CellEditor.tom(sheet, rowStyle, column));
													borders = MergeBorderFlags(gapFormat, borders);
													if (gapFormat.bmkr() != Alignment8.CenterAcross)
													{
														break;
													}
												}
												if (column < nextValue.aktq)
												{
													if (column > spanStart)
													{
														availableWidth += sheet.aies.qtw(spanStart, column - 1);
													}
													nextStyleIndex = CellEditor.tom(sheet, rowStyle, nextValue);
													nextFormat = sheet.aihd().bcwk(nextStyleIndex);
													borders = MergeBorderFlags(nextFormat, borders);
													break;
												}
												availableWidth += sheet.aies.qtw(spanStart, column - 1);
											}
											nextStyleIndex = CellEditor.tom(sheet, rowStyle, nextValue);
											nextFormat = sheet.aihd().bcwk(nextStyleIndex);
											borders = MergeBorderFlags(nextFormat, borders);
											if ((nextValue.akts != 0) || (nextFormat.bmkr() != Alignment8.CenterAcross))
											{
												break;
											}
											availableWidth += sheet.aies.qtv(nextValue.aktq);
											column = nextValue.aktq + 1;
										}
										// If the cursor ran out there is no pending cell, so the
										// span may continue through endColumn and then past it
										// using a tail cursor.
										readNext = cursorEnded;
										if (readNext)
										{
											if (column <= endColumn)
											{
												int spanStart = column;
												for (; column <= endColumn; column++)
												{
													CellFormat7 gapFormat = sheet.aihd().bcwk(CellEditor.tom(sheet, rowStyle, column));
													borders = MergeBorderFlags(gapFormat, borders);
													if (gapFormat.bmkr() != Alignment8.CenterAcross)
													{
														break;
													}
												}
												availableWidth += sheet.aies.qtw(spanStart, column - 1);
											}
											if (column > endColumn)
											{
												// A cursor from the column after endColumn to the
												// row's end (-1) finds cells beyond the laid-out
												// window that still belong to the centered span.
												Cursor tailCursor = row.ResolveRange(endColumn + 1, -1, false);
												nextIndex = -1;
												if (tailCursor != null)
												{
													while (true)
													{
														nextIndex = tailCursor.ackx();
														if (nextIndex < 0)
														{
															break;
														}
														nextValue = row.Extract(nextIndex, nextBuffer, 7);
														if (nextValue.aktq > column)
														{
															int spanStart = column;
															for (; column < nextValue.aktq; column++)
															{
																CellFormat7 gapFormat = sheet.aihd().bcwk(CellEditor.tom(sheet, rowStyle, column));
																borders = MergeBorderFlags(gapFormat, borders);
																if (gapFormat.bmkr() != Alignment8.CenterAcross)
																{
																	break;
																}
															}
															if (column < nextValue.aktq)
															{
																if (column <= spanStart)
																{
																	break;
																}
																availableWidth += sheet.aies.qtw(spanStart, column - 1);
																break;
															}
															availableWidth += sheet.aies.qtw(spanStart, column - 1);
														}
														nextStyleIndex = CellEditor.tom(sheet, rowStyle, nextValue);
														nextFormat = sheet.aihd().bcwk(nextStyleIndex);
														borders = MergeBorderFlags(nextFormat, borders);
														if ((nextValue.akts != 0) || (nextFormat.bmkr() != Alignment8.CenterAcross))
														{
															break;
														}
														availableWidth += sheet.aies.qtv(nextValue.aktq);
														column = nextValue.aktq + 1;
													}
												}
												// With no further cell at all, the row style or the
												// column entries and the default style decide
												// whether centering runs to the sheet's last column.
												if (nextIndex < 0)
												{
													bool extendsToEnd = false;
													if (rowStyle > -1)
													{
														if (sheet.aihd().bcwk(rowStyle).bmkr() == Alignment8.CenterAcross)
														{
															extendsToEnd = true;
														}
													}
													else
													{
														int count = sheet.aihl().Count;
														extendsToEnd = sheet.aihd().bcxz().bmkr() == Alignment8.CenterAcross;
														if (count > 0)
														{
															nextIndex = sheet.aihl().FindColumnIndex(column);
															if (nextIndex < 0)
															{
																// A negative result is turned into the position
																// where the column would be inserted, e.g. -3
																// becomes 2.
																nextIndex = -nextIndex - 1;
															}
															for (; nextIndex < count; nextIndex++)
															{
																ColumnInfo2 columnInfo = sheet.aihl().GetEntryAt(nextIndex);
																if (columnInfo.aarf() > column)
																{
																	if (!extendsToEnd)
																	{
																		break;
																	}
																	availableWidth += sheet.aies.qtw(column, columnInfo.aarf() - 1);
																}
																CellFormat7 columnFormat = sheet.aihd().bcwk(columnInfo.aark());
																borders = MergeBorderFlags(columnFormat, borders);
																if (columnFormat.bmkr() != Alignment8.CenterAcross)
																{
																	extendsToEnd = false;
																	break;
																}
																availableWidth += columnInfo.aarf(true);
															}
														}
													}
													if (extendsToEnd)
													{
														int restWidth = sheet.aies.qtw(column, 16383);
														// A negative width total for the remaining columns
														// is treated as unlimited width.
														if (restWidth < 0)
														{
															availableWidth = int.MaxValue;
														}
														else
														{
															availableWidth += restWidth;
														}
													}
												}
											}
										}
									}
									// Indentation narrows the width only if some width is left.
									// Indent width 9 at level 2 takes 18 from 64, leaving 46; a
									// width of 15 is left unchanged.
									if (format.bmkm() != 0)
									{
										int indent = indentWidth * format.bmkm();
										if (availableWidth > indent)
										{
											availableWidth -= indent;
										}
									}
									// The last argument records whether the value still sits in
									// the primary buffer, compared by reference.
									CellEditor editor = new CellEditor(rowCursor.tze(), cellIndex, cellValue, (object) cellValue == (object) cellBuffer);
									renderContext.aymu((ITextAppender) new er(sheet, editor.GetRow(), cellValue.aktq, format, styleIndex < 0 || styleIndex == 15));
									System.Collections.ArrayList list = editor.tom(renderContext, format);
									if (merged != null)
									{
										CellRange6 singleRow = (CellRange6) merged;
										// For the top-left cell of a single-row merge with azkg at
										// 0, the runs are cut at the first newline and every later
										// run is dropped. "ab\ncd" is measured as "ab".
										if ((singleRow.bhlw == singleRow.bhlx) && (rowNumber == singleRow.bhlw) && (column == singleRow.bhly) && (options.azkg() == 0))
										{
											for (int j = 0; j < list.Count; j++)
											{
												TextRun2 run = (TextRun2) list[j];
												int lineEnd = run.bggv.IndexOf('\n');
												if (lineEnd != -1)
												{
													run.bggv = run.bggv.Substring(0, lineEnd);
													for (int k = list.Count - 1; k > j; k--)
													{
														list.RemoveAt(k);
													}
													break;
												}
											}
										}
									}
									cellHeight = MeasureRowHeight(editor, format, list, availableWidth, UnitConverter3.msv(), options);
									// Promotes the look-ahead cell to current and swaps the
									// buffers, so the next Extract into nextBuffer cannot
									// overwrite the cell now current.
									if (!readNext)
									{
										cellValue = nextValue;
										nextValue = cellBuffer;
										cellBuffer = nextBuffer;
										nextBuffer = nextValue;
										cellIndex = nextIndex;
										format = nextFormat;
										styleIndex = nextStyleIndex;
									}
								}
							}
							if (!measured)
							{
								// Unmeasured cells share one height per style, measured once at
								// unlimited width and then cached.
								if (heightCache[styleIndex] != null)
								{
									cellHeight = (int) heightCache[styleIndex];
								}
								else
								{
									CellEditor plainEditor = new CellEditor(rowCursor.tze(), cellIndex, cellValue, (object) cellValue == (object) cellBuffer);
									cellHeight = MeasureRowHeight(plainEditor, format, plainEditor.GetRichRuns(), int.MaxValue, UnitConverter3.msv(), options);
									heightCache[styleIndex] = cellHeight;
								}
							}
							if (cellHeight > height)
							{
								height = cellHeight;
							}
						}
					}
					// Columns after the last cell, through endColumn, add their column heights. A
					// row with no cells checks the whole range.
					if (useColumnHeights && (endColumn >= (column + 1)))
					{
						int columnHeight = MaxInRange(columnHeights, (column + 1) - startColumn, endColumn - startColumn);
						if (height < columnHeight)
						{
							height = columnHeight;
						}
					}
					if (previousRow != null)
					{
						// The previous row gains one pixel when this row has a solid top edge. It
						// also does when, together, the previous row lacks bit 32 in byte 1, this
						// row is outlined, the two rows are adjacent and this row has a solid
						// bottom. Its justified flag guards against adding the pixel twice.
						if (((borders & 8) != 0) || (((previousRow.GetByte(1) & 32) == 0) && info.IsOutlined() && ((previousRow.Capacity() + 1) == row.Capacity()) && ((borders & 2) != 0)))
						{
							byte previousFlags = previousRow.GetByte(1);
							if (!BorderInfo.ReadJustified(previousFlags))
							{
								previousRow.SetByte(1, BorderInfo.WriteJustified(previousFlags, true));
								// Rounds the stored twips to pixels, adds one and converts back:
								// 300 twips at 15 per pixel becomes 20 + 1 = 21 pixels, or 315
								// twips.
								int previousHeight = (int) ((((int) (previousRow.Size() / twipsPerPixel + 0.5)) + 1) * twipsPerPixel + 0.5);
								if (previousHeight > (options.azkj() * 20.0))
								{
									previousHeight = (int) (options.azkj() * 20.0);
								}
								previousRow.RemoveAt2(previousHeight);
								row.Count2();
							}
						}
					}
					// Line flags are rebuilt from scratch, and each edge adds one pixel: a heavy
					// top sets the wrapped flag and a solid bottom sets the justified flag.
					byte rowFlags = BorderInfo.ClearLineFlags(row.GetByte(1));
					if ((borders & 4) != 0)
					{
						rowFlags = BorderInfo.WriteWrapped(rowFlags, true);
						height++;
					}
					if ((borders & 2) != 0)
					{
						rowFlags = BorderInfo.WriteJustified(rowFlags, true);
						height++;
					}
					row.SetByte(1, rowFlags);
					// Twips rounded, capped at azkj times 20. 22 pixels at 15 twips each is 330,
					// cut to 300 when azkj is 15.
					int rowHeight = (int) (height * twipsPerPixel + 0.5);
					if (rowHeight > (options.azkj() * 20.0))
					{
						rowHeight = (int) (options.azkj() * 20.0);
					}
					row.RemoveAt2(rowHeight);
					if (options.azjy && ((options.azkg() == 0) || (options.azjt[row.Capacity()] == null)))
					{
						Row.SetBitFalse(row, options.azkb);
					}
					else if (height == defaultHeight)
					{
						Row.SetBitFalse(row, false);
					}
					previousRow = row;
				}
			}
		}
		// When the last row laid out has no solid bottom but the default top is solid, that row
		// gets the justified flag and one extra pixel. This is skipped on the sheet's final row,
		// 1048575 or 65535 depending on apos.
		if (((borders & 2) == 0) && ((defaultBorders & 8) != 0) && (rowNumber > -1) && (previousRow != null))
		{
			if (rowNumber < (sheet.workbook.oph().apos() ? 1048575 : 65535))
			{
				previousRow.SetByte(1, BorderInfo.WriteJustified(previousRow.GetByte(1), true));
				int lastHeight = (int) ((((int) (previousRow.Size() / twipsPerPixel + 0.5)) + 1) * twipsPerPixel + 0.5);
				if (lastHeight > (options.azkj() * 20.0))
				{
					lastHeight = (int) (options.azkj() * 20.0);
				}
				previousRow.RemoveAt2(lastHeight);
			}
		}
		DistributeMergedHeights(sheet, startRow, endRow, startColumn, endColumn, options);
	}

	/// <summary>
	/// Skipped entirely when azjs is 0. For each merged range whose top-left cell lies in the
	/// window, the top-left cell is measured at the merged width. That result is compared with the
	/// summed pixel heights of the rows the range covers. Rows with no object are counted at aigv.
	/// </summary>
	private static void DistributeMergedHeights(Worksheet2 sheet, int startRow, int endRow, int startColumn, int endColumn, LayoutOptions options)
	{
		if (options.azjs == 0)
		{
			return;
		}
		RenderContext3 renderContext = new RenderContext3();
		for (int i = 0; i < sheet.aiff.Count; i++)
		{
			CellRange6 range = sheet.aiff[i];
			if ((range.bhlw >= startRow) && (range.bhlw <= endRow) && (range.bhly >= startColumn) && (range.bhly <= endColumn))
			{
				CellEditor cell = sheet.aifr(range.bhlw, range.bhly, true);
				if (cell != null)
				{
					for (int m = range.bhlw; m <= range.bhlx; m++)
					{
						// Marks every covered row for the azjt check that LayoutRows makes on
						// later calls.
						options.azjt[m] = LocaleConstants.TrueValue;
					}
					int mergedWidth = sheet.aies.qtw(range.bhly, range.bhlz);
					int storedFormat = cell.GetStoredFormat();
					CellFormat7 format = cell.GetCellStyle();
					renderContext.aymu((ITextAppender) new er(sheet, cell.GetRow(), cell.GetColumn(), format, storedFormat < 0 || storedFormat == 15));
					int requiredHeight = MeasureRowHeight(cell, format, cell.tom(renderContext, format), mergedWidth, UnitConverter3.msv(), options);
					int currentHeight = 0;
					Row[] mergedRows = new Row[range.bhlx - range.bhlw + 1];
					for (int m = range.bhlw; m <= range.bhlx; m++)
					{
						Row mergedRow = sheet.aigi(m);
						if (mergedRow != null)
						{
							currentHeight += UnitConverter3.msv(mergedRow.GetHeight(), DateConverter3.bbyz());
							mergedRows[m - range.bhlw] = mergedRow;
						}
						else
						{
							currentHeight += sheet.aigv();
						}
					}
					ElementKind6 mode = options.azjs;
					// When the rows are already taller than needed, First and Last only call
					// SetFormula(false) on the first or last row, and Distributed on every row.
					// Missing rows are reached through the row collection's indexer.
					if (currentHeight > requiredHeight)
					{
						if ((mode == ElementKind6.First) || (mode == ElementKind6.Last))
						{
							int target = mode == ElementKind6.First ? 0 : (mergedRows.Length - 1);
							Row targetRow = mergedRows[target];
							if (targetRow == null)
							{
								sheet.aify()[range.bhlw + target].SetFormula(false);
							}
							else
							{
								targetRow.SetFormula(false);
							}
						}
						else if (mode == ElementKind6.Distributed)
						{
							for (int m = 0; m < mergedRows.Length; m++)
							{
								Row mergedRow = mergedRows[m];
								if (mergedRow == null)
								{
									sheet.aify()[range.bhlw + m].SetFormula(false);
								}
								else
								{
									mergedRow.SetFormula(false);
								}
							}
						}
					}
					else
					{
						// Otherwise the shortfall goes to the first or last row, or is split
						// evenly with rounding. Needing 60 pixels with 40 across three rows gives
						// (int)(20/3 + 0.5) = 7 each, 21 in total. An exact match adds 0.
						double extraHeight = requiredHeight - currentHeight;
						if ((mode == ElementKind6.First) || (mode == ElementKind6.Last))
						{
							int target = mode == ElementKind6.First ? 0 : (mergedRows.Length - 1);
							Row targetRow = mergedRows[target];
							if (targetRow == null)
							{
								sheet.aigr(range.bhlw + target, sheet.aigu() + UnitConverter3.msw(extraHeight, DateConverter3.bbyz()));
							}
							else
							{
								targetRow.SetHeight(targetRow.GetHeight() + UnitConverter3.msw(extraHeight, DateConverter3.bbyz()));
							}
						}
						else if (mode == ElementKind6.Distributed)
						{
							int share = (int) (extraHeight / (range.bhlx - range.bhlw + 1) + 0.5);
							for (int m = 0; m < mergedRows.Length; m++)
							{
								Row mergedRow = mergedRows[m];
								if (mergedRow == null)
								{
									sheet.aigr(range.bhlw + m, sheet.aigu() + UnitConverter3.msw((double) share, DateConverter3.bbyz()));
								}
								else
								{
									mergedRow.SetHeight(mergedRow.GetHeight() + UnitConverter3.msw((double) share, DateConverter3.bbyz()));
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Largest value over start..end, clipped to the array. If no slot falls in range, for instance
	/// start 8 in a length-6 array, it returns the last slot, which holds the height for columns
	/// past the last entry.
	/// </summary>
	private static int MaxInRange(int[] values, int start, int end)
	{
		int max = -1;
		for (int i = start; (i < values.Length) && (i <= end); i++)
		{
			if (values[i] > max)
			{
				max = values[i];
			}
		}
		if (max == -1)
		{
			max = values[values.Length - 1];
		}
		return max;
	}

	/// <summary>
	/// True when the column entries run without gaps from column 0 and each has aarn set. If they
	/// stop before lastColumn, the default column info must exist and have aarn set. An empty
	/// collection therefore depends only on the default unless lastColumn is -1.
	/// </summary>
	private static bool AllColumnsCustom(ColumnInfoCollection columns, int lastColumn)
	{
		ColumnInfo2 column = null;
		int index = -1;
		foreach (ColumnInfo2 item in columns)
		{
			column = item;
			if (column.aarf() != (index + 1))
			{
				return false;
			}
			if (!column.aarn())
			{
				return false;
			}
			index++;
		}
		if (index != lastColumn)
		{
			ColumnInfo2 defaultColumn = columns.DefaultColumnInfo;
			if ((defaultColumn == null) || !defaultColumn.aarn())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// ORs the format's top and bottom border weights into the edge bits: top heavy gives 12, top
	/// solid 8, bottom heavy 3, bottom solid 2. An existing solid edge can still be upgraded to
	/// heavy. Flags 8 with a heavy top and a solid bottom become 14. The flags are returned
	/// unchanged when all four bits are already set or bmjt is null.
	/// </summary>
	private static int MergeBorderFlags(CellFormat7 format, int flags)
	{
		if (((flags & 15) == 15) || (format.bmjt() == null))
		{
			return flags;
		}
		BorderSet4 borderSet = format.bmju();
		if ((flags & 8) == 0)
		{
			BorderStyle2 topStyle = borderSet[BorderSide.TopBorder].uwb();
			if (BorderInfo.IsHeavyStyle(topStyle))
			{
				flags |= 12;
			}
			else if (BorderInfo.IsSolidStyle(topStyle))
			{
				flags |= 8;
			}
		}
		else if (((flags & 4) == 0) && BorderInfo.IsHeavyStyle(borderSet[BorderSide.TopBorder].uwb()))
		{
			flags |= 4;
		}
		if ((flags & 2) == 0)
		{
			BorderStyle2 bottomStyle = borderSet[BorderSide.BottomBorder].uwb();
			if (BorderInfo.IsHeavyStyle(bottomStyle))
			{
				flags |= 3;
			}
			else if (BorderInfo.IsSolidStyle(bottomStyle))
			{
				flags |= 2;
			}
		}
		else if (((flags & 1) == 0) && BorderInfo.IsHeavyStyle(borderSet[BorderSide.BottomBorder].uwb()))
		{
			flags |= 1;
		}
		return flags;
	}
}
