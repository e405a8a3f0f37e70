/*
 * Lays styles onto a grid of cell formats in layout.amnk, and onto a band grid in
 * layout.RowOffsets, by merging a CellFormat7 built by CellStyleFactory into chosen cells. Each
 * write follows one pattern. CreateSelection turns the stored value into a CellFormat7, and
 * CellFormatMerger.MergeWithFlags takes it with a BorderOptions flag set and the cell's previous
 * index. Its return value goes to borderIndexes (or bandIndex), and layout.Outline.bbws of the
 * edited format goes back into the grid slot. The three Apply...Borders sequences pick cells by
 * position and by the text of columnLabels and rowLabels; each merge starts from what earlier
 * passes stored, so pass order decides the result. The ResolveBorderConflicts methods then
 * reconcile facing borders of neighbouring cells from those stored indexes.
 */
using System;

internal sealed partial class BorderPainter3
{
	/// <summary>
	/// Runs the first full styling sequence. Each helper call reads the formats and indexes left by
	/// the calls before it, so moving a call changes what a later merge starts from. Band sides and
	/// corner passes come first, then row and column passes and the label-driven passes. The
	/// per-level column borders come last, so they are merged after the general data and span
	/// styles.
	/// </summary>
	private void ApplyPrimaryBorders()
	{
		int tailColumn, column;
		int firstColumn;
		int[] indices;
		int targetRow;
		string tailLabel, label;
		CellFormat7 rowLinkFormat;
		bool rowsClear;
		CellFormat7 tailFormat;
		// One triple-column style is handed to both band sides, so the left and right sides start
		// from the same format.
		CellFormat7 headerFormat = CellStyleFactory.CreateTripleColumns(context);
		ApplyLeftHeaderBorder(headerFormat);
		ApplyRightHeaderBorder(headerFormat);
		CellFormat7 cell;
		CellFormat7 tailColumns;
		int firstRow;
		CellFormat7 singleColumn;
		CellFormat7 conditionalColumns;
		BorderOptions tailOptions;
		CellFormat7 tailCell;
		CellFormat7 zeroRow = CellStyleFactory.CreateZeroRowBlock(context);
		ApplyColumnFormulas(zeroRow);
		CellFormat7 visibleHost = CellStyleFactory.CreateVisibleHost(context);
		ApplyCornerFormulas(visibleHost);
		CellFormat7 triColumns = CellStyleFactory.CreateVisibleTriColumns(context);
		ApplyLastRowEdgeAbove(triColumns);
		CellFormat7 singleVisible = CellStyleFactory.CreateVisibleSingleColumn(context);
		ApplyFirstColumn(singleVisible);
		// Columns from firstColumn onward are the labelled columns; columnLabels is looked up by
		// the offset from this start, so offset 0 is the first labelled column.
		firstColumn = layout.amlk - layout.Top;
		CellFormat7 greyHost;
		BorderOptions options;
		// With at least two trailing levels, row 1 of each column whose label has the column
		// prefix and whose first parsed index is 1 gets the grey host style with an empty option
		// set.
		if (trailingCount >= 2)
		{
			greyHost = CellStyleFactory.CreateGreyBorderHost(context);
			targetRow = 1;
			for (column = firstColumn; column < columnCount; column++)
			{
				label = (string)columnLabels[(object)(column - firstColumn)];
				// The && order keeps null labels away from StartsWith and unmatched labels away
				// from Substring(14). The text after the first 14 characters is split on '+' and
				// handed to ParseIndices, and only its first element is tested.
				if (label != null && label.StartsWith(StringPool.Lookup(-188061115)) && ParseIndices(label.Substring(14).Split('+'))[0] == 1)
				{
					options = new BorderOptions();
					cell = CreateSelection(layout.amnk[targetRow, column]);
					// The cell's current index goes in and the returned one replaces it, so later
					// passes on this cell start from this merge.
					borderIndexes[targetRow, column] = CellFormatMerger.MergeWithFlags(cell, greyHost, options, 22, borderIndexes[targetRow, column]);
					layout.amnk[targetRow, column] = layout.Outline.bbws(cell);
				}
			}
		}
		CellFormat7 centeredColumns = CellStyleFactory.CreateCenteredVisibleColumns(context);
		tailColumns = CellStyleFactory.CreateVisibleColumnsWithTail(context);
		// The centred style fills the first slot and one tail style fills both later slots.
		ApplyRangeFormulas(centeredColumns, tailColumns, tailColumns);
		CellFormat7 pairedTail = CellStyleFactory.CreatePairedColumnsTail(context);
		ApplyHeaderFormulas(pairedTail);
		CellFormat7 centeredHost = CellStyleFactory.CreateCenteredHost(context);
		ApplyFooterBorder(centeredHost);
		rowLinkFormat = CellStyleFactory.CreateColumnsWithTailAlt(context);
		PropagateRowLinks(rowLinkFormat, rowLinkFormat, rowLinkFormat);
		// firstRow is DataLeft less amle; for example 7 - 4 gives row 3. firstColumn is recomputed
		// from the same fields used above.
		firstRow = layout.DataLeft - layout.amle;
		firstColumn = layout.amlk - layout.Top;
		singleColumn = CellStyleFactory.CreateSingleColumn(context);
		// Two column-long borders start at firstRow, one in the first labelled column and one in
		// column 0. Both pass ignoreTotals true, so they run to rowCount - 1 without trimming.
		ApplyCellBorder(singleColumn, firstRow, firstColumn, true);
		ApplyCellBorder(singleColumn, firstRow, 0, true);
		CellFormat7 whiteHeader = CellStyleFactory.CreateWhiteHeaderHost(context);
		CellFormat7 triAlt = CellStyleFactory.CreateVisibleTriColumnsAlt(context);
		CellFormat7 triAlt2 = CellStyleFactory.CreateVisibleTriColumnsAlt2(context);
		PropagateColumnLinks(whiteHeader, triAlt, triAlt2);
		// rowsClear is true only when no item in layout.RowFields() reports brxd(); an empty list
		// also gives true. It picks the variants of the next two styles and gates the edge pass
		// below.
		rowsClear = AllSpansClear(layout.RowFields());
		CellFormat7 conditionalVisible = CellStyleFactory.CreateConditionalVisibleColumns(context, rowsClear);
		conditionalColumns = CellStyleFactory.CreateConditionalColumns(context, rowsClear);
		ApplyRowLinks(conditionalVisible, conditionalColumns, conditionalColumns);
		CellFormat7 zeroRowCell;
		// The zero-row edge pass runs only when every row field reported clear.
		if (rowsClear)
		{
			zeroRowCell = CellStyleFactory.BuildZeroRowCell(context);
			ApplyEdgeFormulas(zeroRowCell);
		}
		CellFormat7 centered = CellStyleFactory.CreateCentered(context);
		// Only the data rows of labelled columns with the column prefix receive this centred
		// style.
		ApplyToAllCells(centered);
		CellFormat7 doubleColumns = CellStyleFactory.CreateVisibleDoubleColumns(context);
		ApplyColumnBlockStyles(doubleColumns);
		CellFormat7 leftAligned = CellStyleFactory.CreateLeftAlignedTriColumns(context);
		ApplyRowStyles(leftAligned);
		CellFormat7 rotatedHost = CellStyleFactory.CreateRotatedVisibleHost(context);
		// Passing false makes ApplyBorderToSpanRows match the second span prefix.
		ApplyBorderToSpanRows(rotatedHost, false);
		// Per-level borders for each column label with the prefix. A first index other than
		// trailingCount draws a border from that row index down to the last row. A first index
		// equal to trailingCount styles just that one cell. Example with trailingCount 3: first
		// index 1 borders rows 1 to rowCount - 1, while first index 3 touches only row 3.
		if (trailingCount > 1)
		{
			tailFormat = CellStyleFactory.CreateSingleColumnAlt(context);
			firstColumn = layout.amlk - layout.Top;
			for (tailColumn = firstColumn; tailColumn < columnCount; tailColumn++)
			{
				tailLabel = (string)columnLabels[(object)(tailColumn - firstColumn)];
				if (tailLabel != null)
				{
					if (tailLabel.StartsWith(StringPool.Lookup(-188061115)))
					{
						indices = ParseIndices(tailLabel.Substring(14).Split('+'));
						if (indices[0] != trailingCount)
						{
							ApplyCellBorder(tailFormat, indices[0], tailColumn, true);
						}
						else
						{
							// Sets kxs as ApplyCellBorder does, but stops at the row named by the
							// index instead of running to the last row.
							tailOptions = new BorderOptions();
							tailOptions.kxs = true;
							tailCell = CreateSelection(layout.amnk[indices[0], tailColumn]);
							borderIndexes[indices[0], tailColumn] = CellFormatMerger.MergeWithFlags(tailCell, tailFormat, tailOptions, DefaultLimit, borderIndexes[indices[0], tailColumn]);
							layout.amnk[indices[0], tailColumn] = layout.Outline.bbws(tailCell);
						}
					}
					else if (tailLabel == StringPool.Lookup(-188061180))
					{
						ApplyCellBorder(tailFormat, 1, tailColumn, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the second styling sequence. It parallels ApplyPrimaryBorders with its own style set,
	/// except that a whole header row is highlighted instead of only index-1 columns. The closing
	/// per-level pass handles index levels on rows 1 to 3.
	/// </summary>
	private void ApplySecondaryBorders()
	{
		int column;
		CellFormat7 cell;
		int rowIndex, columnIndex, firstColumn;
		int[] indices;
		CellFormat7 singleColumn;
		string label;
		CellFormat7 tripleBorder;
		CellFormat7 pairedAlt2;
		CellFormat7 conditionalGrid;
		CellFormat7 singleRowCell;
		CellFormat7 singleRowText;
		CellFormat7 tripleAlt = CellStyleFactory.CreateTripleColumnsAlt(context);
		ApplyLeftHeaderBorder(tripleAlt);
		ApplyRightHeaderBorder(tripleAlt);
		CellFormat7 targetCell;
		int dataRow;
		CellFormat7 threeRowGrid;
		bool rowsClear;
		BorderOptions secondOptions;
		BorderOptions thirdOptions;
		BorderOptions secondLinkOptions;
		BorderOptions thirdLinkOptions;
		CellFormat7 visibleHostAlt = CellStyleFactory.CreateVisibleHostAlt(context);
		ApplyCornerFormulas(visibleHostAlt);
		CellFormat7 tripleVisible = CellStyleFactory.CreateTripleColumnsVisible(context);
		ApplyLastRowEdgeAbove(tripleVisible);
		CellFormat7 singleVisible = CellStyleFactory.CreateSingleColumnVisible(context);
		ApplyFirstColumn(singleVisible);
		CellFormat7 yellowBlack = CellStyleFactory.CreateYellowBlackHost(context);
		firstColumn = layout.amlk - layout.Top;
		// The highlighted row is row 0 with no trailing levels and row 1 otherwise; a negative
		// trailingCount also leaves row 0.
		rowIndex = 0;
		if (trailingCount > 0)
		{
			rowIndex = 1;
		}
		BorderOptions options;
		// Every column from firstColumn is styled here whatever its label, unlike the grey pass in
		// ApplyPrimaryBorders.
		for (columnIndex = firstColumn; columnIndex < columnCount; columnIndex++)
		{
			options = new BorderOptions();
			targetCell = CreateSelection(layout.amnk[rowIndex, columnIndex]);
			borderIndexes[rowIndex, columnIndex] = CellFormatMerger.MergeWithFlags(targetCell, yellowBlack, options, 22, borderIndexes[rowIndex, columnIndex]);
			layout.amnk[rowIndex, columnIndex] = layout.Outline.bbws(targetCell);
		}
		tripleBorder = CellStyleFactory.CreateTripleColumnsBorder(context);
		ApplyRangeFormulas(tripleBorder, tripleBorder, tripleBorder);
		CellFormat7 pairedAlt = CellStyleFactory.CreatePairedColumnsAlt(context);
		ApplyHeaderFormulas(pairedAlt);
		CellFormat7 centeredTitle = CellStyleFactory.CreateCenteredTitleHost(context);
		ApplyFooterBorder(centeredTitle);
		pairedAlt2 = CellStyleFactory.CreatePairedColumnsAlt2(context);
		PropagateRowLinks(pairedAlt2, pairedAlt2, pairedAlt2);
		// dataRow is DataLeft less amle; the same value is stored again in rowIndex further down
		// for the level borders.
		dataRow = layout.DataLeft - layout.amle;
		firstColumn = layout.amlk - layout.Top;
		singleColumn = CellStyleFactory.CreateSingleColumnAlt2(context);
		ApplyCellBorder(singleColumn, dataRow, firstColumn, true);
		ApplyCellBorder(singleColumn, dataRow, 0, true);
		CellFormat7 yellowColumns = CellStyleFactory.CreateYellowColumns(context);
		threeRowGrid = CellStyleFactory.BuildThreeRowGrid(context);
		// The three-row grid style fills both the second and third slots.
		PropagateColumnLinks(yellowColumns, threeRowGrid, threeRowGrid);
		rowsClear = AllSpansClear(layout.RowFields());
		conditionalGrid = CellStyleFactory.BuildConditionalGrid(context, rowsClear);
		ApplyRowLinks(conditionalGrid, conditionalGrid, conditionalGrid);
		CellFormat7 zeroRowCell;
		if (rowsClear)
		{
			zeroRowCell = CellStyleFactory.BuildZeroRowCell(context);
			ApplyEdgeFormulas(zeroRowCell);
		}
		CellFormat7 centered = CellStyleFactory.CreateCentered(context);
		ApplyToAllCells(centered);
		CellFormat7 highlighted = CellStyleFactory.BuildHighlightedGrid(context);
		ApplyColumnBlockStyles(highlighted);
		CellFormat7 centeredGrid = CellStyleFactory.BuildCenteredGrid(context);
		ApplyRowStyles(centeredGrid);
		// The inner test on trailingCount repeats the outer one. The indices[1] and indices[2]
		// checks below are guarded by trailingCount >= 3 and trailingCount >= 4, and by the
		// number of levels the label lists.
		if (trailingCount > 1)
		{
			singleColumn = CellStyleFactory.CreateSingleColumnAlt2(context);
			singleRowCell = CellStyleFactory.BuildSingleRowCell(context);
			singleRowText = CellStyleFactory.BuildSingleRowTextCell(context);
			// rowIndex now holds the first data row, not the highlighted row chosen earlier. The
			// index-2 and index-3 branches draw their column-long borders from here.
			rowIndex = layout.DataLeft - layout.amle;
			if (trailingCount > 1)
			{
				firstColumn = layout.amlk - layout.Top;
				for (column = firstColumn; column < columnCount; column++)
				{
					label = (string)columnLabels[(object)(column - firstColumn)];
					if (label != null)
					{
						if (label.StartsWith(StringPool.Lookup(-188061115)))
						{
							indices = ParseIndices(label.Substring(14).Split('+'));
							// A level-1 column gets the column-long border from row 1.
							if (indices[0] == 1)
							{
								ApplyCellBorder(singleColumn, 1, column, true);
							}
							cell = null;
							// A second index of 2 styles only row 2, with kxs set. indices.Length
							// is tested before indices[1] is read.
							if (trailingCount >= 3 && indices.Length > 1 && indices[1] == 2)
							{
								secondOptions = new BorderOptions();
								secondOptions.kxs = true;
								cell = CreateSelection(layout.amnk[2, column]);
								borderIndexes[2, column] = CellFormatMerger.MergeWithFlags(cell, singleRowCell, secondOptions, DefaultLimit, borderIndexes[2, column]);
								layout.amnk[2, column] = layout.Outline.bbws(cell);
							}
							if (trailingCount >= 4)
							{
								// Row 3 is styled when the third index is 3 or the second index is
								// 3; each read is guarded by a length test.
								if ((indices.Length > 2 && indices[2] == 3) || (indices.Length > 1 && indices[1] == 3))
								{
									thirdOptions = new BorderOptions();
									thirdOptions.kxs = true;
									cell = CreateSelection(layout.amnk[3, column]);
									borderIndexes[3, column] = CellFormatMerger.MergeWithFlags(cell, singleRowText, thirdOptions, DefaultLimit, borderIndexes[3, column]);
									layout.amnk[3, column] = layout.Outline.bbws(cell);
								}
							}
							// A first index of 2 styles row 2, then runs ApplyCellBorder from the
							// first data row down. Example with trailingCount 3 and indices {2}:
							// row 1 is skipped, the second-level test fails on length, and
							// trailingCount is below 4. This branch then styles row 2 plus rows
							// dataRow to rowCount - 1.
							if (trailingCount >= 3 && indices[0] == 2)
							{
								secondLinkOptions = new BorderOptions();
								secondLinkOptions.kxs = true;
								cell = CreateSelection(layout.amnk[2, column]);
								borderIndexes[2, column] = CellFormatMerger.MergeWithFlags(cell, singleRowCell, secondLinkOptions, DefaultLimit, borderIndexes[2, column]);
								layout.amnk[2, column] = layout.Outline.bbws(cell);
								ApplyCellBorder(singleRowCell, rowIndex, column, true);
							}
							// Same as the branch above one level deeper, with the text cell style
							// on row 3.
							if (trailingCount >= 4 && indices[0] == 3)
							{
								thirdLinkOptions = new BorderOptions();
								thirdLinkOptions.kxs = true;
								cell = CreateSelection(layout.amnk[3, column]);
								borderIndexes[3, column] = CellFormatMerger.MergeWithFlags(cell, singleRowText, thirdLinkOptions, DefaultLimit, borderIndexes[3, column]);
								layout.amnk[3, column] = layout.Outline.bbws(cell);
								ApplyCellBorder(singleRowText, rowIndex, column, true);
							}
						}
						else if (label == StringPool.Lookup(-188061180))
						{
							ApplyCellBorder(singleColumn, 1, column, true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Third sequence. It lays a base over the whole grid and band area, then layers corner, row,
	/// column, link and span passes. It ends with ApplyOuterEdge, which re-styles level-1 columns
	/// from row 1 down.
	/// </summary>
	private void ApplyTertiaryBorders()
	{
		CellFormat7 paddedGrid, alternateRow, leftAligned, conditionalSplit;
		bool rowsClear;
		CellFormat7 twoRowGrid = CellStyleFactory.BuildTwoRowGrid(context);
		// Runs first, so every later merge in this method starts from the index this base pass
		// stored for the cell.
		ApplyAllBorders(twoRowGrid);
		CellFormat7 wideHeader = CellStyleFactory.BuildWideHeaderCell(context);
		ApplyLeftHeaderBorder(wideHeader);
		CellFormat7 splitCell = CellStyleFactory.BuildSplitCell(context);
		ApplyCornerFormulas(splitCell);
		CellFormat7 threeRowBlock = CellStyleFactory.CreateThreeRowBlock(context);
		ApplyColumnFormulas(threeRowBlock);
		CellFormat7 fourRowBlock = CellStyleFactory.CreateFourRowBlock(context);
		ApplyRowFormulas(fourRowBlock);
		CellFormat7 fourRowGrid = CellStyleFactory.BuildFourRowGrid(context);
		ApplyLastRowEdgeAbove(fourRowGrid);
		CellFormat7 flaggedGrid = CellStyleFactory.BuildFlaggedGrid(context);
		ApplyFirstColumn(flaggedGrid);
		paddedGrid = CellStyleFactory.BuildPaddedGrid(context);
		ApplyRangeFormulas(paddedGrid, paddedGrid, paddedGrid);
		CellFormat7 alternateGrid = CellStyleFactory.BuildAlternateGrid(context);
		ApplyHeaderFormulas(alternateGrid);
		alternateRow = CellStyleFactory.BuildAlternateRowCell(context);
		PropagateRowLinks(alternateRow, alternateRow, alternateRow);
		leftAligned = CellStyleFactory.BuildLeftAlignedGrid(context);
		PropagateColumnLinks(leftAligned, leftAligned, leftAligned);
		rowsClear = AllSpansClear(layout.RowFields());
		conditionalSplit = CellStyleFactory.BuildConditionalSplit(context, rowsClear);
		ApplyRowLinks(conditionalSplit, conditionalSplit, conditionalSplit);
		CellFormat7 zeroRowCell;
		if (rowsClear)
		{
			zeroRowCell = CellStyleFactory.BuildZeroRowCell(context);
			ApplyEdgeFormulas(zeroRowCell);
		}
		CellFormat7 fiveRowCell = CellStyleFactory.BuildFiveRowCell(context);
		// ApplyLastRowEdge does nothing unless leadingCount exceeds 1.
		ApplyLastRowEdge(fiveRowCell);
		CellFormat7 reversedGrid = CellStyleFactory.BuildReversedGrid(context);
		ApplyColumnBlockStyles(reversedGrid);
		CellFormat7 borderedGrid = CellStyleFactory.BuildBorderedGrid(context);
		ApplyRowStyles(borderedGrid);
		CellFormat7 singleRowBlock = CellStyleFactory.CreateSingleRowBlock(context);
		ApplyOuterEdge(singleRowBlock);
	}

	/// <summary>
	/// Gives both band sides the outlined grid style; nothing happens when hasExtraBands is false.
	/// </summary>
	private void ApplyHeaderBorders2()
	{
		CellFormat7 outlinedGrid = CellStyleFactory.BuildOutlinedGrid(context);
		ApplyLeftHeaderBorder(outlinedGrid);
		ApplyRightHeaderBorder(outlinedGrid);
	}

	/// <summary>
	/// Draws the column-long kxs border from row 1 in each column whose label has the prefix and
	/// whose first parsed index is 1; it needs more than one trailing level.
	/// </summary>
	private void ApplyOuterEdge(CellFormat7 format)
	{
		if (trailingCount > 1)
		{
			int firstColumn = layout.amlk - layout.Top;
			for (int column = firstColumn; column < columnCount; column++)
			{
				string label = (string)columnLabels[(object)(column - firstColumn)];
				if (label != null)
				{
					if (label.StartsWith(StringPool.Lookup(-188061115)) && ParseIndices(label.Substring(14).Split('+'))[0] == 1)
					{
						ApplyCellBorder(format, 1, column, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Styles row 0 across every column with kxq and kxr set. The vertical flags come from the
	/// column's place between 0 and columnCount - 1. With columnCount 0 the loop does not run.
	/// </summary>
	private void ApplyTopRowEdge(CellFormat7 format)
	{
		int column = 0;
		while (column < columnCount)
		{
			BorderOptions options = new BorderOptions();
			SetVerticalFlags(options, column, 0, columnCount - 1);
			options.kxq = true;
			options.kxr = true;
			CellFormat7 cell = CreateSelection(layout.amnk[0, column]);
			borderIndexes[0, column] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[0, column]);
			layout.amnk[0, column] = layout.Outline.bbws(cell);
			column++;
		}
	}

	/// <summary>
	/// Sets all four option flags on a single cell, row 0 in the last column. columnCount must be
	/// at least 1, or the index -1 throws IndexOutOfRangeException.
	/// </summary>
	private void ApplyBottomRightCorner(CellFormat7 format)
	{
		BorderOptions options = new BorderOptions();
		options.kxq = true;
		options.kxr = true;
		options.kxs = true;
		options.kxt = true;
		CellFormat7 cell = CreateSelection(layout.amnk[0, columnCount - 1]);
		borderIndexes[0, columnCount - 1] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[0, columnCount - 1]);
		layout.amnk[0, columnCount - 1] = layout.Outline.bbws(cell);
	}

	/// <summary>
	/// For each data row whose label has the row prefix and whose last parsed index equals
	/// leadingCount, styles column amlk - 1 - Top. Example with leadingCount 2: indices {1,2}
	/// qualifies and {1} does not.
	/// </summary>
	private void ApplyLastColumnEdge(CellFormat7 format)
	{
		if (leadingCount > 0)
		{
			int lastColumn = layout.amlk - 1 - layout.Top;
			int firstRow = layout.DataLeft - layout.amle;
			for (int row = firstRow; row < rowCount; row++)
			{
				string label = (string)rowLabels[(object)(row - firstRow)];
				if (label != null && label.StartsWith(StringPool.Lookup(-188060775)))
				{
					// Row labels drop 11 leading characters, not 14 as column labels do, before
					// the split on '+'.
					int[] indices = ParseIndices(label.Substring(11).Split('+'));
					if (indices[indices.Length - 1] == leadingCount)
					{
						BorderOptions options = new BorderOptions();
						CellFormat7 cell = CreateSelection(layout.amnk[row, lastColumn]);
						borderIndexes[row, lastColumn] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[row, lastColumn]);
						layout.amnk[row, lastColumn] = layout.Outline.bbws(cell);
					}
				}
			}
		}
	}

	/// <summary>
	/// With more than one leading level, styles every column of each data row whose label has the
	/// row prefix and first index 1, with kxq set.
	/// </summary>
	private void ApplyLastRowEdge(CellFormat7 format)
	{
		if (leadingCount > 1)
		{
			int firstRow = layout.DataLeft - layout.amle;
			for (int row = firstRow; row < rowCount; row++)
			{
				string label = (string)rowLabels[(object)(row - firstRow)];
				if (label != null)
				{
					if (label.StartsWith(StringPool.Lookup(-188060775)) && ParseIndices(label.Substring(11).Split('+'))[0] == 1)
					{
						for (int column = 0; column < columnCount; column++)
						{
							BorderOptions options = new BorderOptions();
							options.kxq = true;
							CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
							borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[row, column]);
							layout.amnk[row, column] = layout.Outline.bbws(cell);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the data rows of columns whose label has the column prefix are styled; other rows and
	/// columns keep their format.
	/// </summary>
	private void ApplyToAllCells(CellFormat7 format)
	{
		int column, row;
		int firstColumn = layout.amlk - layout.Top;
		string label;
		CellFormat7 cell;
		int firstRow = layout.DataLeft - layout.amle;
		for (column = firstColumn; column < columnCount; column++)
		{
			label = (string)columnLabels[(object)(column - firstColumn)];
			if (label != null && label.StartsWith(StringPool.Lookup(-188061115)))
			{
				for (row = firstRow; row < rowCount; row++)
				{
					BorderOptions options = new BorderOptions();
					cell = CreateSelection(layout.amnk[row, column]);
					borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[row, column]);
					layout.amnk[row, column] = layout.Outline.bbws(cell);
				}
			}
		}
	}

	/// <summary>
	/// Styles each data cell whose row label is null, or neither starts with the first span prefix
	/// nor equals the second. &amp;&amp; binds tighter than ||, so a null label ends the test
	/// before StartsWith. The rowLabels lookup repeats for every column.
	/// </summary>
	private void ApplyToNonHeaderCells(CellFormat7 format)
	{
		int firstColumn = layout.amlk - layout.Top;
		int firstRow = layout.DataLeft - layout.amle;
		for (int column = firstColumn; column < columnCount; column++)
		{
			for (int row = firstRow; row < rowCount; row++)
			{
				string label = (string)rowLabels[(object)(row - firstRow)];
				if (label == null || !label.StartsWith(StringPool.Lookup(-188061077)) && !(label == StringPool.Lookup(-188060787)))
				{
					BorderOptions options = new BorderOptions();
					CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
					borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[row, column]);
					layout.amnk[row, column] = layout.Outline.bbws(cell);
				}
			}
		}
	}

	/// <summary>
	/// Merges format with kxs set into one column, rows startRow through lastRow inclusive. With
	/// ignoreTotals false and layout.ampe() true, lastRow is pulled in by spanOffset on the Row
	/// axis when leadingCount exceeds 1, and by 1 on any other axis. Example: rowCount 10 on
	/// another axis styles rows startRow to 8. A startRow past lastRow styles nothing.
	/// </summary>
	private void ApplyCellBorder(CellFormat7 format, int startRow, int column, bool ignoreTotals)
	{
		int lastRow = rowCount - 1;
		if (!ignoreTotals)
		{
			if (layout.ampe())
			{
				if (axis == LayoutMode.Row)
				{
					if (leadingCount > 1)
					{
						lastRow -= spanOffset;
					}
				}
				else
				{
					lastRow--;
				}
			}
		}
		for (int row = startRow; row <= lastRow; row++)
		{
			BorderOptions options = new BorderOptions();
			options.kxs = true;
			CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
			borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[row, column]);
			layout.amnk[row, column] = layout.Outline.bbws(cell);
		}
	}

	/// <summary>
	/// Returns false at the first item whose brxd() is true; an empty store returns true.
	/// </summary>
	private bool AllSpansClear(CacheItemStore items)
	{
		for (int index = 0; index < items.cbmm(); index++)
		{
			if (items[index].brxd())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Gives the row ResolveBorderConflicts pairs with row, or -1 for none. When bandCount equals
	/// the spacing s it is row - 1. Otherwise fill mode 0 links rows inside a block of s (block * s
	/// + row % s - 1 equals row - 1) and cuts the link at each block start. Other modes link to the
	/// row s earlier and cut the first block. Example s = 3: mode 0 maps 4 to 3 and 3 to -1; other
	/// modes map 5 to 2 and 2 to -1.
	/// </summary>
	private int GetPreviousRowIndex(int row)
	{
		if (bandCount == layout.GetSpacing())
		{
			return row - 1;
		}
		int previous = 0;
		// A spacing of 0 reaches the % here and throws DivideByZeroException unless bandCount is
		// also 0.
		bool hasRemainder = row % layout.GetSpacing() != 0;
		int block = row / layout.GetSpacing();
		if ((int)layout.GetFillMode() == 0)
		{
			if (hasRemainder)
			{
				previous = block * layout.GetSpacing() + row % layout.GetSpacing() - 1;
			}
			else
			{
				previous = -1;
			}
		}
		else if (block == 0)
		{
			previous = -1;
		}
		else
		{
			previous = row - layout.GetSpacing();
		}
		return previous;
	}

	/// <summary>
	/// Reconciles facing borders between neighbouring cells. When a cell's flagged side has a
	/// higher channel value in indexes than the neighbour's facing side, that side is copied onto
	/// the neighbour's facing side and bmjl is called with it. Vertical pairs come from
	/// GetPreviousRowIndex. Example: top channel 5 against the upper cell's bottom channel 3 copies
	/// the top border onto the upper cell's bottom.
	/// </summary>
	private void ResolveBorderConflicts(int[,] formats, int[,] indexes, int rows, int columns)
	{
		CellFormat7 neighbour;
		int column;
		int row;
		int columnIndex;
		CellFormat7 current = null;
		neighbour = null;
		int rowIndex;
		int previousRow = -1;
		// Row 0 has no row above, and rows that map to -1 are skipped whole.
		for (rowIndex = 1; rowIndex < rows; rowIndex++)
		{
			previousRow = GetPreviousRowIndex(rowIndex);
			if (previousRow != -1)
			{
				for (column = 0; column < columns; column++)
				{
					current = CreateSelection(formats[rowIndex, column]);
					if (current.bmjm(BorderFlags3.TopBorder))
					{
						if (CellFormatMerger.GetBorderChannel(indexes[rowIndex, column], BorderSide.TopBorder) > CellFormatMerger.GetBorderChannel(indexes[previousRow, column], BorderSide.BottomBorder))
						{
							neighbour = CreateSelection(formats[previousRow, column]);
							neighbour.bmju()[BorderSide.BottomBorder].uvw(current.bmju()[BorderSide.TopBorder]);
							neighbour.bmjl(BorderFlags3.BottomBorder);
							formats[previousRow, column] = layout.Outline.bbws(neighbour);
						}
					}
					// The upper cell is re-read so this check sees any border just copied. The
					// test is strict and indexes is only read, so at most one of the two copies
					// happens per pair, and equal channels leave both sides unchanged.
					current = CreateSelection(formats[previousRow, column]);
					if (current.bmjm(BorderFlags3.BottomBorder) && CellFormatMerger.GetBorderChannel(indexes[previousRow, column], BorderSide.BottomBorder) > CellFormatMerger.GetBorderChannel(indexes[rowIndex, column], BorderSide.TopBorder))
					{
						neighbour = CreateSelection(formats[rowIndex, column]);
						neighbour.bmju()[BorderSide.TopBorder].uvw(current.bmju()[BorderSide.BottomBorder]);
						neighbour.bmjl(BorderFlags3.TopBorder);
						formats[rowIndex, column] = layout.Outline.bbws(neighbour);
					}
				}
			}
		}
		// Horizontal pass: the same rule between each cell and its left neighbour, column 0 having
		// none.
		for (row = 0; row < rows; row++)
		{
			for (columnIndex = 1; columnIndex < columns; columnIndex++)
			{
				current = CreateSelection(formats[row, columnIndex]);
				if (current.bmjm(BorderFlags3.LeftBorder) && CellFormatMerger.GetBorderChannel(indexes[row, columnIndex], BorderSide.LeftBorder) > CellFormatMerger.GetBorderChannel(indexes[row, columnIndex - 1], BorderSide.RightBorder))
				{
					neighbour = CreateSelection(formats[row, columnIndex - 1]);
					neighbour.bmju()[BorderSide.RightBorder].uvw(current.bmju()[BorderSide.LeftBorder]);
					neighbour.bmjl(BorderFlags3.RightBorder);
					formats[row, columnIndex - 1] = layout.Outline.bbws(neighbour);
				}
				current = CreateSelection(formats[row, columnIndex - 1]);
				if (current.bmjm(BorderFlags3.RightBorder) && CellFormatMerger.GetBorderChannel(indexes[row, columnIndex - 1], BorderSide.RightBorder) > CellFormatMerger.GetBorderChannel(indexes[row, columnIndex], BorderSide.LeftBorder))
				{
					neighbour = CreateSelection(formats[row, columnIndex]);
					neighbour.bmju()[BorderSide.LeftBorder].uvw(current.bmju()[BorderSide.RightBorder]);
					neighbour.bmjl(BorderFlags3.LeftBorder);
					formats[row, columnIndex] = layout.Outline.bbws(neighbour);
				}
			}
		}
	}

	/// <summary>
	/// Same reconciliation as ResolveBorderConflicts, except that every row pairs with row - 1
	/// whatever the spacing or fill mode.
	/// </summary>
	private void ResolveBorderConflictsOrdered(int[,] formats, int[,] indexes, int rows, int columns)
	{
		CellFormat7 neighbour;
		int row, column, rowIndex, columnIndex;
		CellFormat7 current = null;
		neighbour = null;
		for (row = 1; row < rows; row++)
		{
			for (column = 0; column < columns; column++)
			{
				current = CreateSelection(formats[row, column]);
				if (current.bmjm(BorderFlags3.TopBorder))
				{
					if (CellFormatMerger.GetBorderChannel(indexes[row, column], BorderSide.TopBorder) > CellFormatMerger.GetBorderChannel(indexes[row - 1, column], BorderSide.BottomBorder))
					{
						neighbour = CreateSelection(formats[row - 1, column]);
						neighbour.bmju()[BorderSide.BottomBorder].uvw(current.bmju()[BorderSide.TopBorder]);
						neighbour.bmjl(BorderFlags3.BottomBorder);
						formats[row - 1, column] = layout.Outline.bbws(neighbour);
					}
				}
				current = CreateSelection(formats[row - 1, column]);
				if (current.bmjm(BorderFlags3.BottomBorder))
				{
					if (CellFormatMerger.GetBorderChannel(indexes[row - 1, column], BorderSide.BottomBorder) > CellFormatMerger.GetBorderChannel(indexes[row, column], BorderSide.TopBorder))
					{
						neighbour = CreateSelection(formats[row, column]);
						neighbour.bmju()[BorderSide.TopBorder].uvw(current.bmju()[BorderSide.BottomBorder]);
						neighbour.bmjl(BorderFlags3.TopBorder);
						formats[row, column] = layout.Outline.bbws(neighbour);
					}
				}
			}
		}
		for (rowIndex = 0; rowIndex < rows; rowIndex++)
		{
			for (columnIndex = 1; columnIndex < columns; columnIndex++)
			{
				current = CreateSelection(formats[rowIndex, columnIndex]);
				if (current.bmjm(BorderFlags3.LeftBorder) && CellFormatMerger.GetBorderChannel(indexes[rowIndex, columnIndex], BorderSide.LeftBorder) > CellFormatMerger.GetBorderChannel(indexes[rowIndex, columnIndex - 1], BorderSide.RightBorder))
				{
					neighbour = CreateSelection(formats[rowIndex, columnIndex - 1]);
					neighbour.bmju()[BorderSide.RightBorder].uvw(current.bmju()[BorderSide.LeftBorder]);
					neighbour.bmjl(BorderFlags3.RightBorder);
					formats[rowIndex, columnIndex - 1] = layout.Outline.bbws(neighbour);
				}
				current = CreateSelection(formats[rowIndex, columnIndex - 1]);
				if (current.bmjm(BorderFlags3.RightBorder) && CellFormatMerger.GetBorderChannel(indexes[rowIndex, columnIndex - 1], BorderSide.RightBorder) > CellFormatMerger.GetBorderChannel(indexes[rowIndex, columnIndex], BorderSide.LeftBorder))
				{
					neighbour = CreateSelection(formats[rowIndex, columnIndex]);
					neighbour.bmju()[BorderSide.LeftBorder].uvw(current.bmju()[BorderSide.RightBorder]);
					neighbour.bmjl(BorderFlags3.LeftBorder);
					formats[rowIndex, columnIndex] = layout.Outline.bbws(neighbour);
				}
			}
		}
	}

	/// <summary>
	/// In each column whose label starts with the prefix chosen by primary, draws kxs and kxt
	/// borders down rows 1 to DataLeft - 1 - amle. Row 0 is left out, and the horizontal flags use
	/// 1 and lastRow as bounds. A lastRow below 1 draws nothing.
	/// </summary>
	private void ApplyBorderToSpanRows(CellFormat7 format, bool primary)
	{
		int column, row;
		BorderOptions options;
		int lastRow = layout.DataLeft - 1 - layout.amle;
		int firstColumn = layout.amlk - layout.Top;
		for (column = firstColumn; column < columnCount; column++)
		{
			string label = (string)columnLabels[(object)(column - firstColumn)];
			string prefix = StringPool.Lookup(-188061143);
			if (!primary)
			{
				prefix = StringPool.Lookup(-188061104);
			}
			if (label != null && label.StartsWith(prefix))
			{
				for (row = 1; row <= lastRow; row++)
				{
					options = new BorderOptions();
					SetHorizontalFlags(options, row, 1, lastRow);
					options.kxs = true;
					options.kxt = true;
					CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
					borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[row, column]);
					layout.amnk[row, column] = layout.Outline.bbws(cell);
				}
			}
		}
	}

	/// <summary>
	/// Row-wise counterpart of ApplyBorderToSpanRows. In each data row whose label starts with the
	/// chosen prefix, styles columns 0 to amlk - 1 - Top with kxq and kxr, passing the fixed value
	/// 19 instead of DefaultLimit.
	/// </summary>
	private void ApplyBorderToSpanColumns(CellFormat7 format, bool primary)
	{
		int row, column;
		BorderOptions options;
		int lastColumn = layout.amlk - 1 - layout.Top;
		int firstRow = layout.DataLeft - layout.amle;
		for (row = firstRow; row < rowCount; row++)
		{
			string label = (string)rowLabels[(object)(row - firstRow)];
			string prefix = StringPool.Lookup(-188061077);
			if (!primary)
			{
				prefix = StringPool.Lookup(-188060787);
			}
			if (label != null && label.StartsWith(prefix))
			{
				for (column = 0; column <= lastColumn; column++)
				{
					options = new BorderOptions();
					SetVerticalFlags(options, column, 0, lastColumn);
					options.kxq = true;
					options.kxr = true;
					CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
					borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, 19, borderIndexes[row, column]);
					layout.amnk[row, column] = layout.Outline.bbws(cell);
				}
			}
		}
	}

	/// <summary>
	/// Same shape as ApplyBorderToSpanColumns, but it matches one fixed prefix.
	/// </summary>
	private void ApplyLeftSpanEdges(CellFormat7 format)
	{
		int row, column;
		BorderOptions options;
		int lastColumn = layout.amlk - 1 - layout.Top;
		int firstRow = layout.DataLeft - layout.amle;
		for (row = firstRow; row < rowCount; row++)
		{
			string label = (string)rowLabels[(object)(row - firstRow)];
			if (label != null && label.StartsWith(StringPool.Lookup(-187869779)))
			{
				for (column = 0; column <= lastColumn; column++)
				{
					options = new BorderOptions();
					SetVerticalFlags(options, column, 0, lastColumn);
					options.kxq = true;
					options.kxr = true;
					CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
					borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, 19, borderIndexes[row, column]);
					layout.amnk[row, column] = layout.Outline.bbws(cell);
				}
			}
		}
	}

	/// <summary>
	/// Styles row 0 across the labelled columns, with vertical flags bounded by firstColumn and the
	/// last column; it is skipped when there are no trailing levels.
	/// </summary>
	private void ApplyFirstColumn(CellFormat7 format)
	{
		if (trailingCount > 0)
		{
			int firstColumn = layout.amlk - layout.Top;
			int row = 0;
			for (int column = firstColumn; column < columnCount; column++)
			{
				BorderOptions options = new BorderOptions();
				SetVerticalFlags(options, column, firstColumn, columnCount - 1);
				options.kxq = true;
				options.kxr = true;
				CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
				borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, 22, borderIndexes[row, column]);
				layout.amnk[row, column] = layout.Outline.bbws(cell);
			}
		}
	}

	/// <summary>
	/// Styles every row from 0 to DataLeft - 1 - amle across the labelled columns.
	/// </summary>
	private void ApplyFirstRowMirror(CellFormat7 format)
	{
		if (trailingCount > 0)
		{
			int column;
			int row;
			BorderOptions options;
			int firstColumn = layout.amlk - layout.Top;
			int lastRow = layout.DataLeft - 1 - layout.amle;
			for (row = 0; row <= lastRow; row++)
			{
				for (column = firstColumn; column < columnCount; column++)
				{
					options = new BorderOptions();
					SetVerticalFlags(options, column, firstColumn, columnCount - 1);
					options.kxq = true;
					options.kxr = true;
					CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
					// The prior index is read from lastRow for every row, so each row's new index
					// is built from lastRow's stored index rather than its own.
					borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, 22, borderIndexes[lastRow, column]);
					layout.amnk[row, column] = layout.Outline.bbws(cell);
				}
			}
		}
	}

	/// <summary>
	/// When leading levels exist, styles the block of rows above DataLeft - amle and columns 0 to
	/// amlk - 1 - Top. It returns early when that row range is empty.
	/// </summary>
	private void ApplyLastRowEdgeAbove(CellFormat7 format)
	{
		if (leadingCount > 0)
		{
			int column;
			int row;
			BorderOptions options;
			int lastRow;
			int lastColumn = layout.amlk - 1 - layout.Top;
			lastRow = layout.DataLeft - 1 - layout.amle;
			if (lastRow < 0)
			{
				return;
			}
			for (row = 0; row <= lastRow; row++)
			{
				for (column = 0; column <= lastColumn; column++)
				{
					options = new BorderOptions();
					SetVerticalFlags(options, column, 0, lastColumn);
					options.kxq = true;
					options.kxr = true;
					CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
					// As in ApplyFirstRowMirror, the prior index for every row comes from lastRow
					// in the same column.
					borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, 22, borderIndexes[lastRow, column]);
					layout.amnk[row, column] = layout.Outline.bbws(cell);
				}
			}
		}
	}

	/// <summary>
	/// With more than one leading level, styles data rows whose label has the row prefix and first
	/// index 1, with all four flags set. Only column 0 is styled unless the label lists one index
	/// and its offset is not in bfce; then columns 0 to amlk - 1 - Top are styled. lastRow is
	/// trimmed the same way as ApplyCellBorder with ignoreTotals false.
	/// </summary>
	private void ApplyOuterColumns(CellFormat7 format)
	{
		if (leadingCount > 1)
		{
			int row;
			int column, lastRow;
			BorderOptions options;
			int[] indices;
			int firstRow = layout.DataLeft - layout.amle;
			lastRow = rowCount - 1;
			if (layout.ampe())
			{
				if (axis == LayoutMode.Row)
				{
					if (leadingCount > 1)
					{
						lastRow -= spanOffset;
					}
				}
				else
				{
					lastRow--;
				}
			}
			for (row = firstRow; row <= lastRow; row++)
			{
				string label = (string)rowLabels[(object)(row - firstRow)];
				if (label != null && label.StartsWith(StringPool.Lookup(-188060775)))
				{
					indices = ParseIndices(label.Substring(11).Split('+'));
					// indices is checked for null and emptiness before indices[0] is read.
					if (indices != null && indices.Length != 0 && indices[0] == 1)
					{
						options = new BorderOptions();
						options.kxr = true;
						options.kxs = true;
						options.kxt = true;
						options.kxq = true;
						int startColumn = 0;
						int endColumn = 0;
						if (indices.Length == 1 && !bfce.Contains((object)(row - firstRow)))
						{
							endColumn = layout.amlk - 1 - layout.Top;
						}
						for (column = startColumn; column <= endColumn; column++)
						{
							CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
							borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, DefaultLimit, borderIndexes[row, column]);
							layout.amnk[row, column] = layout.Outline.bbws(cell);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Styles the row at trailingCount (row 0 when trailingCount is not positive) in each labelled
	/// column whose label has neither span prefix used by ApplyBorderToSpanRows, so the two passes
	/// cover different columns. A null label counts as having no prefix.
	/// </summary>
	private void ApplyFooterBorder(CellFormat7 format)
	{
		int firstColumn = layout.amlk - layout.Top;
		int row = 0;
		if (trailingCount > 0)
		{
			row = trailingCount;
		}
		for (int column = firstColumn; column < columnCount; column++)
		{
			string label = (string)columnLabels[(object)(column - firstColumn)];
			if (label == null || !label.StartsWith(StringPool.Lookup(-188061143)) && !label.StartsWith(StringPool.Lookup(-188061104)))
			{
				BorderOptions options = new BorderOptions();
				CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
				borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, 24, borderIndexes[row, column]);
				layout.amnk[row, column] = layout.Outline.bbws(cell);
			}
		}
	}

	/// <summary>
	/// Base pass: merges format into every grid cell, with both flag sets taken from the cell's
	/// position. When hasExtraBands is set, it also merges into each band's two side cells, tracked
	/// in bandIndex.
	/// </summary>
	private void ApplyAllBorders(CellFormat7 format)
	{
		int band, side, row, column;
		BorderOptions bandOptions, options;
		if (hasExtraBands)
		{
			for (band = 0; band < bandCount; band++)
			{
				side = 0;
				while (side < 2)
				{
					bandOptions = new BorderOptions();
					SetHorizontalFlags(bandOptions, band, 0, bandCount - 1);
					SetVerticalFlags(bandOptions, side, 0, 1);
					CellFormat7 bandCell = CreateSelection(layout.RowOffsets[band, side]);
					bandIndex[band, side] = CellFormatMerger.MergeWithFlags(bandCell, format, bandOptions, 0, bandIndex[band, side]);
					layout.RowOffsets[band, side] = layout.Outline.bbws(bandCell);
					side++;
				}
			}
		}
		for (row = 0; row < rowCount; row++)
		{
			for (column = 0; column < columnCount; column++)
			{
				options = new BorderOptions();
				SetHorizontalFlags(options, row, 0, rowCount - 1);
				SetVerticalFlags(options, column, 0, columnCount - 1);
				CellFormat7 cell = CreateSelection(layout.amnk[row, column]);
				borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cell, format, options, 0, borderIndexes[row, column]);
				layout.amnk[row, column] = layout.Outline.bbws(cell);
			}
		}
	}

	/// <summary>
	/// Styles side 0 of every band with kxs and kxt. The horizontal flags use
	/// layout.PageFields().cbmm() - 1 as the last position, while the loop runs over bandCount.
	/// </summary>
	private void ApplyLeftHeaderBorder(CellFormat7 format)
	{
		if (hasExtraBands)
		{
			int band = 0;
			while (band < bandCount)
			{
				BorderOptions options = new BorderOptions();
				options.kxs = true;
				options.kxt = true;
				SetHorizontalFlags(options, band, 0, layout.PageFields().cbmm() - 1);
				CellFormat7 cell = CreateSelection(layout.RowOffsets[band, 0]);
				bandIndex[band, 0] = CellFormatMerger.MergeWithFlags(cell, format, options, 1, bandIndex[band, 0]);
				layout.RowOffsets[band, 0] = layout.Outline.bbws(cell);
				band++;
			}
		}
	}

	/// <summary>
	/// Counterpart for side 1 of each band, passing a different fixed merge value.
	/// </summary>
	private void ApplyRightHeaderBorder(CellFormat7 format)
	{
		if (hasExtraBands)
		{
			int band = 0;
			while (band < bandCount)
			{
				BorderOptions options = new BorderOptions();
				options.kxs = true;
				options.kxt = true;
				SetHorizontalFlags(options, band, 0, layout.PageFields().cbmm() - 1);
				CellFormat7 cell = CreateSelection(layout.RowOffsets[band, 1]);
				bandIndex[band, 1] = CellFormatMerger.MergeWithFlags(cell, format, options, 2, bandIndex[band, 1]);
				layout.RowOffsets[band, 1] = layout.Outline.bbws(cell);
				band++;
			}
		}
	}

	/// <summary>
	/// When frozenRowsEnd is set, stripes the labelled columns in their data rows: firstCount
	/// columns take firstFormat, then secondCount columns take secondFormat, repeating. Example 2
	/// and 1: offsets 0 and 1 take firstFormat, 2 takes secondFormat, and 3 starts over. A null
	/// format skips its stripe, and two zero counts make the % throw DivideByZeroException.
	/// </summary>
	private void ApplyStripedBorders(CellFormat7 firstFormat, CellFormat7 secondFormat, int firstCount, int secondCount)
	{
		if (frozenRowsEnd)
		{
			int column, row, secondRow, firstRow, position;
			BorderOptions firstOptions;
			int secondPosition;
			BorderOptions secondOptions;
			int firstColumn;
			CellFormat7 firstCell;
			CellFormat7 secondCell;
			int period = firstCount + secondCount;
			firstColumn = layout.amlk - layout.Top;
			firstRow = layout.DataLeft - layout.amle;
			for (column = firstColumn; column < columnCount; column++)
			{
				// Column offsets are never negative here, so position lies in 0 to period - 1.
				position = (column - firstColumn) % period;
				if (position >= 0)
				{
					if (position < firstCount && firstFormat != null)
					{
						firstOptions = new BorderOptions();
						// One options object serves the whole column. Its vertical flags come from
						// the column's place in the stripe, and SetHorizontalFlags is called again
						// on the same object for each row.
						SetVerticalFlags(firstOptions, position, 0, firstCount - 1);
						for (row = firstRow; row < rowCount; row++)
						{
							SetHorizontalFlags(firstOptions, row, firstRow, rowCount - 1);
							firstCell = CreateSelection(layout.amnk[row, column]);
							borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(firstCell, firstFormat, firstOptions, 3, borderIndexes[row, column]);
							layout.amnk[row, column] = layout.Outline.bbws(firstCell);
						}
					}
				}
				// secondPosition is negative for first-stripe columns, so a column gets at most
				// one of the two stripes.
				secondPosition = position - firstCount;
				if (secondPosition >= 0 && secondPosition < secondCount && secondFormat != null)
				{
					secondOptions = new BorderOptions();
					SetVerticalFlags(secondOptions, secondPosition, 0, secondCount - 1);
					for (secondRow = firstRow; secondRow < rowCount; secondRow++)
					{
						SetHorizontalFlags(secondOptions, secondRow, firstRow, rowCount - 1);
						secondCell = CreateSelection(layout.amnk[secondRow, column]);
						borderIndexes[secondRow, column] = CellFormatMerger.MergeWithFlags(secondCell, secondFormat, secondOptions, 4, borderIndexes[secondRow, column]);
						layout.amnk[secondRow, column] = layout.Outline.bbws(secondCell);
					}
				}
			}
		}
	}

	/// <summary>
	/// Row-wise counterpart gated by frozenColumnsEnd: data rows alternate between stripes of
	/// firstCount and secondCount rows, each styled across every column from 0.
	/// </summary>
	private void ApplyStripedBordersColumns(CellFormat7 firstFormat, CellFormat7 secondFormat, int firstCount, int secondCount)
	{
		if (frozenColumnsEnd)
		{
			int row, column, secondColumn, firstColumn, position;
			BorderOptions firstOptions;
			int secondPosition;
			BorderOptions secondOptions;
			int firstRow;
			CellFormat7 firstCell;
			CellFormat7 secondCell;
			int period = firstCount + secondCount;
			firstColumn = 0;
			firstRow = layout.DataLeft - layout.amle;
			for (row = firstRow; row < rowCount; row++)
			{
				position = (row - firstRow) % period;
				if (position >= 0)
				{
					if (position < firstCount && firstFormat != null)
					{
						firstOptions = new BorderOptions();
						SetHorizontalFlags(firstOptions, position, 0, firstCount - 1);
						for (column = firstColumn; column < columnCount; column++)
						{
							SetVerticalFlags(firstOptions, column, firstColumn, columnCount - 1);
							firstCell = CreateSelection(layout.amnk[row, column]);
							borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(firstCell, firstFormat, firstOptions, 5, borderIndexes[row, column]);
							layout.amnk[row, column] = layout.Outline.bbws(firstCell);
						}
					}
				}
				secondPosition = position - firstCount;
				if (secondPosition >= 0 && secondPosition < secondCount && secondFormat != null)
				{
					secondOptions = new BorderOptions();
					SetHorizontalFlags(secondOptions, secondPosition, 0, secondCount - 1);
					for (secondColumn = firstColumn; secondColumn < columnCount; secondColumn++)
					{
						SetVerticalFlags(secondOptions, secondColumn, firstColumn, columnCount - 1);
						secondCell = CreateSelection(layout.amnk[row, secondColumn]);
						borderIndexes[row, secondColumn] = CellFormatMerger.MergeWithFlags(secondCell, secondFormat, secondOptions, 6, borderIndexes[row, secondColumn]);
						layout.amnk[row, secondColumn] = layout.Outline.bbws(secondCell);
					}
				}
			}
		}
	}
}
