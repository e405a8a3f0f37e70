/*
 * Each of the six methods paints one table look onto a grid of cell formats. It first builds
 * formats with CellStyleFactory from this.context and hands them to the class's region helpers in
 * a fixed order. It then walks columnLabels and rowLabels to add borders that depend on the label
 * text. Labels are matched against strings from StringPool. When a label matches a prefix, a fixed
 * number of leading characters is cut off, the rest is split on '+', and ParseIndices turns the
 * pieces into indices that pick the cells. Every direct cell update reads the current format from
 * layout.amnk through CreateSelection, merges the new style with CellFormatMerger.MergeWithFlags
 * using the cell's previous borderIndexes entry, stores the returned index, and writes the merged
 * format back through layout.Outline.bbws. Because each step starts from what earlier steps left,
 * the order of the calls is the order in which the styles are layered.
 */
using System;
using System.Collections;

internal sealed partial class BorderPainter3
{
	/// <summary>
	/// Applies the region styles in order, then runs up to four passes driven by labels. The first
	/// pass paints alternating column spans that start at index 1. The second styles rows whose
	/// index list starts at 1 or ends at leadingCount. The third paints column spans that start at
	/// index 2. The last styles single cells chosen by odd-numbered levels.
	/// </summary>
	private void ApplyBorderFrame()
	{
		CellFormat7 left = CellStyleFactory.CreateTripleCellRowAltTwo(this.context);
		this.ApplyAllBorders(left);
		CellFormat7 left2 = CellStyleFactory.CreateSingleCellPlain(this.context);
		this.ApplyLeftHeaderBorder(left2);
		CellFormat7 left3 = CellStyleFactory.CreateDualCellRowPlain(this.context);
		this.ApplyRowFormulas(left3);
		CellFormat7 left4 = CellStyleFactory.CreateCenteredDualCellRow(this.context);
		this.ApplyCornerFormulas(left4);
		CellFormat7 left5 = CellStyleFactory.CreateCenteredQuadCellRow(this.context);
		this.ApplyLastRowEdgeAbove(left5);
		CellFormat7 left6 = CellStyleFactory.CreateCenteredDualCellRowAlt(this.context);
		this.ApplyFirstColumn(left6);
		CellFormat7 format = CellStyleFactory.BuildCenteredGridWithColumns(this.context);
		// The same format goes into all three slots of ApplyRangeFormulas.
		this.ApplyRangeFormulas(format, format, format);
		CellFormat7 left7 = CellStyleFactory.CreateTitledGridSize11(this.context);
		this.ApplyOuterColumns(left7);
		CellFormat7 format2 = CellStyleFactory.CreateSingleColumnGrid(this.context);
		CellFormat7 format3 = CellStyleFactory.CreatePlainSingleColumnGrid(this.context);
		// format3 fills both the second and the third slot.
		this.PropagateColumnLinks(format2, format3, format3);
		CellFormat7 left8 = CellStyleFactory.CreateCentered(this.context);
		this.ApplyToAllCells(left8);
		CellFormat7 left9 = CellStyleFactory.CreateHighlighted(this.context);
		this.ApplyToNonHeaderCells(left9);
		CellFormat7 left10 = CellStyleFactory.CreateHighlighted(this.context);
		this.ApplyLastColumnEdge(left10);
		CellFormat7 left11 = CellStyleFactory.CreateTwoRowGrid(this.context);
		this.ApplyColumnBlockStyles(left11);
		CellFormat7 left12 = CellStyleFactory.CreatePlainThreeColumnGrid(this.context);
		this.ApplyRowStyles(left12);
		CellFormat7 left13 = CellStyleFactory.CreateTitledThreeColumnGrid(this.context);
		this.ApplyBorderToSpanRows(left13, false);
		// firstRow is the grid row that lines up with rowLabels[0], so a row label is read as
		// rowLabels[k - firstRow].
		int firstRow = this.layout.DataLeft - this.layout.amle;
		if (this.trailingCount >= 2)
		{
			// num is the grid column that lines up with columnLabels[0]. i walks the grid columns,
			// and num2 marks the column where the current span stops.
			int num = this.layout.amlk - this.layout.Top;
			int i = num;
			int num2 = num;
			// flag starts true, so the first qualifying column opens a painted span. After a
			// painted span, the next qualifying column only sets flag back to true and is not
			// painted, so painted spans alternate.
			bool flag = true;
			while (i < this.columnCount)
			{
				string text = (string)this.columnLabels[i - num];
				// A column qualifies when its label starts with the pooled prefix and the first
				// index, read from the text after the first 14 characters, is 1. A remainder such
				// as "1+3" splits into "1" and "3" before it reaches ParseIndices.
				if (text != null && text.StartsWith(StringPool.Lookup(-188061115)) && this.ParseIndices(text.Substring(14).Split(new char[]
				{
					'+'
				}))[0] == 1)
				{
					if (!flag)
					{
						flag = true;
					}
					else
					{
						flag = false;
						num2 = i + 1;
						// Searches forward for the end of the span. That is the next column whose
						// label equals another pooled label, or that qualifies again with first
						// index 1. Null labels never end the span.
						while (num2 < this.columnCount)
						{
							text = (string)this.columnLabels[num2 - num];
							if (text != null && (text == StringPool.Lookup(-188061180) || (text.StartsWith(StringPool.Lookup(-188061115)) && this.ParseIndices(text.Substring(14).Split(new char[]
							{
								'+'
							}))[0] == 1)))
							{
								break;
							}
							num2++;
						}
						// If no end is found, num2 becomes the last column. The loop below stops
						// before num2, so that column stays unpainted. Example: with columnCount
						// 10 and a span opening at 6, columns 6, 7 and 8 are painted.
						if (num2 == this.columnCount)
						{
							num2 = this.columnCount - 1;
						}
						// Row 1 of every span column gets left14. Data cells get left15 under
						// columns whose own label carries the prefix, and left16 under all other
						// columns.
						CellFormat7 left14 = CellStyleFactory.CreateWhiteBorderedGrid(this.context);
						CellFormat7 left15 = CellStyleFactory.CreateWhiteCenteredBorderedGrid(this.context);
						CellFormat7 left16 = CellStyleFactory.CreateWhiteBorderedGridFlagged(this.context);
						CellFormat7 left17 = null;
						for (int j = i; j < num2; j++)
						{
							BorderOptions options = new BorderOptions();
							CellFormat7 left18 = this.CreateSelection(this.layout.amnk[1, j]);
							this.borderIndexes[1, j] = CellFormatMerger.MergeWithFlags(left18, left14, options, 3, this.borderIndexes[1, j]);
							this.layout.amnk[1, j] = this.layout.Outline.bbws(left18);
							firstRow = this.layout.DataLeft - this.layout.amle;
							text = (string)this.columnLabels[j - num];
							if (text != null && text.StartsWith(StringPool.Lookup(-188061115)))
							{
								left17 = left15;
							}
							else
							{
								left17 = left16;
							}
							// Every data row from firstRow up to rowCount is styled, except rows
							// whose label equals one pooled label. Rows with a null label are
							// styled too.
							for (int k = firstRow; k < this.rowCount; k++)
							{
								text = (string)this.rowLabels[k - firstRow];
								if (text == null || !(text == StringPool.Lookup(-187869779)))
								{
									CellFormat7 left19 = this.CreateSelection(this.layout.amnk[k, j]);
									this.borderIndexes[k, j] = CellFormatMerger.MergeWithFlags(left19, left17, options, 3, this.borderIndexes[k, j]);
									this.layout.amnk[k, j] = this.layout.Outline.bbws(left19);
								}
							}
						}
					}
				}
				// Scanning resumes just past num2. After a span, that is the column after its end,
				// so the end column itself is never tested as a new start. Otherwise num2 still
				// equals i, and this simply moves on one column.
				num2++;
				i = num2;
			}
		}
		// Row pass: a row takes part when its label starts with another pooled prefix. The text
		// after its first 11 characters is split on '+' and parsed into indices.
		firstRow = this.layout.DataLeft - this.layout.amle;
		for (int l = firstRow; l < this.rowCount; l++)
		{
			string text;
			if ((text = (string)this.rowLabels[l - firstRow]) != null && text.StartsWith(StringPool.Lookup(-188060775)))
			{
				int[] array = this.ParseIndices(text.Substring(11).Split(new char[]
				{
					'+'
				}));
				// When the first index is 1, every column of the row, starting at 0, gets left20
				// with kxq set.
				if (array[0] == 1)
				{
					CellFormat7 left20 = CellStyleFactory.CreateSingleRowGridBasic(this.context);
					for (int m = 0; m < this.columnCount; m++)
					{
						BorderOptions val = new BorderOptions();
						val.kxq = true;
						CellFormat7 left21 = this.CreateSelection(this.layout.amnk[l, m]);
						this.borderIndexes[l, m] = CellFormatMerger.MergeWithFlags(left21, left20, val, BorderPainter3.DefaultLimit, this.borderIndexes[l, m]);
						this.layout.amnk[l, m] = this.layout.Outline.bbws(left21);
					}
				}
				// When the last index equals leadingCount, only the columns from num onward get
				// left22. Each merge uses SetVerticalFlags with the column and the first and last
				// column bounds, sets kxr and passes a limit of 0. A single-index list {1} with
				// leadingCount 1 meets both conditions.
				if (array[array.Length - 1] == this.leadingCount)
				{
					CellFormat7 left22 = CellStyleFactory.CreateTwoRowGridAlt(this.context);
					for (int n = this.layout.amlk - this.layout.Top; n < this.columnCount; n++)
					{
						BorderOptions options2 = new BorderOptions();
						this.SetVerticalFlags(options2, n, this.layout.amlk - this.layout.Top, this.columnCount - 1);
						options2.kxr = true;
						CellFormat7 left23 = this.CreateSelection(this.layout.amnk[l, n]);
						this.borderIndexes[l, n] = CellFormatMerger.MergeWithFlags(left23, left22, options2, 0, this.borderIndexes[l, n]);
						this.layout.amnk[l, n] = this.layout.Outline.bbws(left23);
					}
				}
			}
		}
		// This pass needs at least three trailing levels. Any labelled column whose first or
		// second index is 2 opens a span; no alternation is applied here.
		if (this.trailingCount >= 3)
		{
			int num4 = this.layout.amlk - this.layout.Top;
			int num5 = num4;
			int num6 = num4;
			while (num5 < this.columnCount)
			{
				string text;
				if ((text = (string)this.columnLabels[num5 - num4]) != null && text.StartsWith(StringPool.Lookup(-188061115)))
				{
					int[] array = this.ParseIndices(text.Substring(14).Split(new char[]
					{
						'+'
					}));
					// The Length check keeps single-index labels from reading array[1].
					if (array[0] == 2 || (array.Length >= 2 && array[1] == 2))
					{
						num6 = num5 + 1;
						// The span ends at the next column that equals a third pooled label, or
						// whose first or second index is again 2. The search ends with the same
						// clamp to the last column.
						while (num6 < this.columnCount)
						{
							text = (string)this.columnLabels[num6 - num4];
							if (text != null)
							{
								if (text == StringPool.Lookup(-188061166))
								{
									break;
								}
								if (text.StartsWith(StringPool.Lookup(-188061115)))
								{
									array = this.ParseIndices(text.Substring(14).Split(new char[]
									{
										'+'
									}));
									if (array[0] == 2 || (array.Length >= 2 && array[1] == 2))
									{
										break;
									}
								}
							}
							num6++;
						}
						if (num6 == this.columnCount)
						{
							num6 = this.columnCount - 1;
						}
						CellFormat7 left24 = CellStyleFactory.CreateThreeColumnGrid(this.context);
						// Each span column gets left24 in row 2 and in every data row, including
						// rows skipped by the first pass. All these merges set kxs and pass
						// DefaultLimit.
						for (int num7 = num5; num7 < num6; num7++)
						{
							BorderOptions options3 = new BorderOptions();
							options3.kxs = true;
							// This merge reads and writes the format at row 2 and stores the
							// result index at row 2.
							CellFormat7 left25 = this.CreateSelection(this.layout.amnk[2, num7]);
							this.borderIndexes[2, num7] = CellFormatMerger.MergeWithFlags(left25, left24, options3, BorderPainter3.DefaultLimit, this.borderIndexes[2, num7]);
							this.layout.amnk[2, num7] = this.layout.Outline.bbws(left25);
							firstRow = this.layout.DataLeft - this.layout.amle;
							for (int num8 = firstRow; num8 < this.rowCount; num8++)
							{
								CellFormat7 left26 = this.CreateSelection(this.layout.amnk[num8, num7]);
								this.borderIndexes[num8, num7] = CellFormatMerger.MergeWithFlags(left26, left24, options3, BorderPainter3.DefaultLimit, this.borderIndexes[num8, num7]);
								this.layout.amnk[num8, num7] = this.layout.Outline.bbws(left26);
							}
						}
					}
				}
				// Resumes past the span end, exactly as in the first pass.
				num6++;
				num5 = num6;
			}
		}
		if (this.leadingCount >= 3)
		{
			// arrayList holds the first (leadingCount - 1) / 2 odd numbers. For example,
			// leadingCount 5 gives {1, 3} and leadingCount 4 gives {1}.
			int num9 = (this.leadingCount - 1) / 2;
			ArrayList arrayList = new ArrayList();
			int num10 = -1;
			for (int num11 = 0; num11 < num9; num11++)
			{
				num10 += 2;
				arrayList.Add(num10);
			}
			for (int num12 = firstRow; num12 < this.rowCount; num12++)
			{
				string text;
				if ((text = (string)this.rowLabels[num12 - firstRow]) != null && text.StartsWith(StringPool.Lookup(-188060775)))
				{
					int[] array = this.ParseIndices(text.Substring(11).Split(new char[]
					{
						'+'
					}));
					bool flag2 = false;
					// Each index in a row's list maps to grid column index - 1. That cell is
					// styled when index - 1 is 0 or is in arrayList. With leadingCount 5, indices
					// 1, 2 and 4 qualify (columns 0, 1 and 3), while 3 and 5 do not.
					for (int num13 = 0; num13 < array.Length; num13++)
					{
						// flag2 is cleared for every index, so a match on one index does not carry
						// over to the next.
						flag2 = false;
						if (array[num13] - 1 == 0)
						{
							flag2 = true;
						}
						if (arrayList.Contains(array[num13] - 1))
						{
							flag2 = true;
						}
						if (flag2)
						{
							CellFormat7 left27 = CellStyleFactory.CreateThreeColumnPlainGrid(this.context);
							BorderOptions options4 = new BorderOptions();
							options4.kxs = true;
							CellFormat7 left28 = this.CreateSelection(this.layout.amnk[num12, array[num13] - 1]);
							this.borderIndexes[num12, array[num13] - 1] = CellFormatMerger.MergeWithFlags(left28, left27, options4, BorderPainter3.DefaultLimit, this.borderIndexes[num12, array[num13] - 1]);
							this.layout.amnk[num12, array[num13] - 1] = this.layout.Outline.bbws(left28);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Follows the same plan as ApplyBorderFrame, with its own factory formats and some extra
	/// region helpers. Its column pass also marks the first data row of every scanned column
	/// through ApplyCellBorder. Its row pass handles only lists whose first index is 1.
	/// </summary>
	private void ApplyInnerBorders()
	{
		CellFormat7 left = CellStyleFactory.CreateFourColumnGridCenter(this.context);
		this.ApplyAllBorders(left);
		CellFormat7 left2 = CellStyleFactory.CreateFourColumnSingleGrid(this.context);
		this.ApplyLeftHeaderBorder(left2);
		CellFormat7 left3 = CellStyleFactory.CreateFourRowBlock(this.context);
		this.ApplyRowFormulas(left3);
		CellFormat7 left4 = CellStyleFactory.CreateFourRowGridWithBorder(this.context);
		this.ApplyCornerFormulas(left4);
		CellFormat7 left5 = CellStyleFactory.CreateEightColumnGridBorder(this.context);
		this.ApplyLastRowEdgeAbove(left5);
		CellFormat7 left6 = CellStyleFactory.CreateFourColumnTitleGrid(this.context);
		this.ApplyFirstColumn(left6);
		CellFormat7 left7 = CellStyleFactory.CreateCenteredFourColumnGrid(this.context);
		CellFormat7 left8 = left7;
		CellFormat7 format = left7;
		this.ApplyRangeFormulas(left7, left8, format);
		CellFormat7 left9 = CellStyleFactory.CreateVisibleGridSimple(this.context);
		// ApplyRowLinks gets a format only in its second slot; the other two are null.
		this.ApplyRowLinks(null, left9, null);
		CellFormat7 left10 = CellStyleFactory.CreateYellowFillGrid(this.context);
		this.ApplyOuterColumns(left10);
		CellFormat7 format2 = CellStyleFactory.CreateYellowTitledGrid(this.context);
		CellFormat7 format3 = CellStyleFactory.CreateFiveColumnGrid(this.context);
		this.PropagateColumnLinks(format2, format3, null);
		CellFormat7 left11 = CellStyleFactory.CreateEightColumnPlainGrid(this.context);
		this.ApplyHeaderFormulas(left11);
		CellFormat7 left12 = CellStyleFactory.CreateIndexedBlock(this.context);
		this.ApplyLeftSpanEdges(left12);
		CellFormat7 left13 = CellStyleFactory.CreateYellowEightColumnGrid(this.context);
		this.ApplyColumnBlockStyles(left13);
		CellFormat7 left14 = CellStyleFactory.CreateThreeColumnBasicGrid(this.context);
		this.ApplyRowStyles(left14);
		CellFormat7 left15 = CellStyleFactory.CreateVisibleGrid(this.context);
		this.ApplyBorderToSpanRows(left15, false);
		int firstRow = this.layout.DataLeft - this.layout.amle;
		if (this.trailingCount >= 2)
		{
			int num = this.layout.amlk - this.layout.Top;
			int i = num;
			int num2 = num;
			// flag starts false here. The first qualifying column only gets a boundary mark and
			// sets flag, so painted spans open at alternate qualifying columns, starting with the
			// second one the scan reaches.
			bool flag = false;
			// Every column from num onward gets exactly one ApplyCellBorder call with left16 on
			// firstRow. The last argument is true only for columns whose first index is 1, both
			// the skipped ones and the span openers.
			CellFormat7 left16 = CellStyleFactory.CreateThreeColumnGridOne(this.context);
			while (i < this.columnCount)
			{
				string text;
				if ((text = (string)this.columnLabels[i - num]) != null && text.StartsWith(StringPool.Lookup(-188061115)))
				{
					if (this.ParseIndices(text.Substring(14).Split(new char[]
					{
						'+'
					}))[0] != 1)
					{
						// Prefixed labels whose first index is not 1 get a plain mark, not a span.
						this.ApplyCellBorder(left16, firstRow, i, false);
					}
					else if (!flag)
					{
						this.ApplyCellBorder(left16, firstRow, i, true);
						flag = true;
					}
					else
					{
						flag = false;
						num2 = i + 1;
						while (num2 < this.columnCount)
						{
							text = (string)this.columnLabels[num2 - num];
							if (text != null && (text == StringPool.Lookup(-188061180) || (text.StartsWith(StringPool.Lookup(-188061115)) && this.ParseIndices(text.Substring(14).Split(new char[]
							{
								'+'
							}))[0] == 1)))
							{
								break;
							}
							num2++;
						}
						if (num2 == this.columnCount)
						{
							num2 = this.columnCount - 1;
						}
						CellFormat7 left17 = CellStyleFactory.CreateGrayBorderGrid(this.context);
						CellFormat7 left18 = CellStyleFactory.CreateRightAlignedGrayGrid(this.context);
						CellFormat7 right = null;
						for (int j = i; j < num2; j++)
						{
							if (j == i)
							{
								this.ApplyCellBorder(left16, firstRow, j, true);
							}
							else
							{
								this.ApplyCellBorder(left16, firstRow, j, false);
							}
							BorderOptions options = new BorderOptions();
							// Row 1 of each span column takes the gray format left17.
							CellFormat7 left19 = this.CreateSelection(this.layout.amnk[1, j]);
							this.borderIndexes[1, j] = CellFormatMerger.MergeWithFlags(left19, left17, options, 3, this.borderIndexes[1, j]);
							this.layout.amnk[1, j] = this.layout.Outline.bbws(left19);
							text = (string)this.columnLabels[j - num];
							// Data cells take the right-aligned gray format under columns whose
							// label carries the prefix, and left17 elsewhere.
							if (text != null && text.StartsWith(StringPool.Lookup(-188061115)))
							{
								right = left18;
							}
							else
							{
								right = left17;
							}
							firstRow = this.layout.DataLeft - this.layout.amle;
							for (int k = firstRow; k < this.rowCount; k++)
							{
								text = (string)this.rowLabels[k - firstRow];
								// Two pooled row labels are skipped here, one more than in
								// ApplyBorderFrame.
								if (text == null || (!(text == StringPool.Lookup(-187869779)) && !(text == StringPool.Lookup(-188060952))))
								{
									CellFormat7 left20 = this.CreateSelection(this.layout.amnk[k, j]);
									this.borderIndexes[k, j] = CellFormatMerger.MergeWithFlags(left20, right, options, 3, this.borderIndexes[k, j]);
									this.layout.amnk[k, j] = this.layout.Outline.bbws(left20);
								}
							}
						}
						// The span's end column gets the plain mark. The scan then steps past it,
						// so it is marked only once.
						this.ApplyCellBorder(left16, firstRow, num2, false);
					}
				}
				else
				{
					this.ApplyCellBorder(left16, firstRow, i, false);
				}
				num2++;
				i = num2;
			}
		}
		// firstRow holds the same offset computed above. Only rows whose first index is 1 are
		// handled, and they get left21 with kxq in every column.
		for (int l = firstRow; l < this.rowCount; l++)
		{
			string text = (string)this.rowLabels[l - firstRow];
			if (text != null && text.StartsWith(StringPool.Lookup(-188060775)) && this.ParseIndices(text.Substring(11).Split(new char[]
			{
				'+'
			}))[0] == 1)
			{
				CellFormat7 left21 = CellStyleFactory.CreateFiveColumnPlainGrid(this.context);
				for (int m = 0; m < this.columnCount; m++)
				{
					BorderOptions val = new BorderOptions();
					val.kxq = true;
					CellFormat7 left22 = this.CreateSelection(this.layout.amnk[l, m]);
					this.borderIndexes[l, m] = CellFormatMerger.MergeWithFlags(left22, left21, val, BorderPainter3.DefaultLimit, this.borderIndexes[l, m]);
					this.layout.amnk[l, m] = this.layout.Outline.bbws(left22);
				}
			}
		}
	}

	/// <summary>
	/// Styles the header area. It marks chosen columns in the top header row, applies range, footer
	/// and link styles, and adds a row above the data when there are several leading levels. It
	/// then applies keyed Thin, Medium and Thick borders by level before the final row and
	/// column-block styles.
	/// </summary>
	private void ApplyHeaderBorders()
	{
		CellFormat7 left = CellStyleFactory.CreateFourColumnGridFull(this.context);
		this.ApplyLeftHeaderBorder(left);
		CellFormat7 left2 = CellStyleFactory.CreateDelegatedGrid(this.context);
		this.ApplyRightHeaderBorder(left2);
		CellFormat7 left3 = CellStyleFactory.CreateVisibleGridBasic(this.context);
		this.ApplyCornerFormulas(left3);
		CellFormat7 left4 = CellStyleFactory.CreateSingleFramedRow(this.context);
		this.ApplyLastRowEdgeAbove(left4);
		CellFormat7 left5 = CellStyleFactory.CreateFramedBlock2(this.context);
		this.ApplyFirstColumn(left5);
		CellFormat7 left6 = CellStyleFactory.CreateFourColumnGridTwo(this.context);
		CellFormat7 left7 = left6;
		CellFormat7 format = left6;
		this.PropagateRowLinks(left6, left7, format);
		CellFormat7 left8 = CellStyleFactory.CreateRotatedTitledGrid(this.context);
		// The header row is 0, or 1 when trailingCount is positive.
		int num = this.layout.amlk - this.layout.Top;
		int num2 = 0;
		if (this.trailingCount > 0)
		{
			num2 = 1;
		}
		for (int i = num; i < this.columnCount; i++)
		{
			// A column is marked when its label carries the prefix with first index 1, or equals
			// either of two pooled labels. Null labels are never marked.
			bool flag = false;
			string text = (string)this.columnLabels[i - num];
			if (text != null)
			{
				if (text.StartsWith(StringPool.Lookup(-188061115)))
				{
					if (this.ParseIndices(text.Substring(14).Split(new char[]
					{
						'+'
					}))[0] == 1)
					{
						flag = true;
					}
				}
				else if (text == StringPool.Lookup(-188061180))
				{
					flag = true;
				}
				else if (text == StringPool.Lookup(-188061104))
				{
					flag = true;
				}
			}
			if (flag)
			{
				BorderOptions options = new BorderOptions();
				CellFormat7 left9 = this.CreateSelection(this.layout.amnk[num2, i]);
				this.borderIndexes[num2, i] = CellFormatMerger.MergeWithFlags(left9, left8, options, 22, this.borderIndexes[num2, i]);
				this.layout.amnk[num2, i] = this.layout.Outline.bbws(left9);
			}
		}
		CellFormat7 left10 = CellStyleFactory.CreateCenteredTwoRowGrid(this.context);
		CellFormat7 format2 = CellStyleFactory.CreateFramedTripleStack(this.context);
		CellFormat7 format3 = format2;
		this.ApplyRangeFormulas(left10, format2, format3);
		CellFormat7 left11 = CellStyleFactory.CreateWhiteBorderedBlock(this.context);
		this.ApplyFooterBorder(left11);
		CellFormat7 left12 = CellStyleFactory.CreateTippedBlock(this.context);
		this.ApplyRowLinks(left12, null, null);
		// With more than one leading level, the row just above the first data row gets left13. It
		// starts one column left of the first labelled column and has kxr set.
		if (this.leadingCount > 1)
		{
			num = this.layout.amlk - 1 - this.layout.Top;
			num2 = this.layout.DataLeft - this.layout.amle - 1;
			CellFormat7 left13 = CellStyleFactory.CreatePlainRow(this.context);
			for (int j = num; j < this.columnCount; j++)
			{
				BorderOptions options2 = new BorderOptions();
				options2.kxr = true;
				CellFormat7 left14 = this.CreateSelection(this.layout.amnk[num2, j]);
				this.borderIndexes[num2, j] = CellFormatMerger.MergeWithFlags(left14, left13, options2, 22, this.borderIndexes[num2, j]);
				this.layout.amnk[num2, j] = this.layout.Outline.bbws(left14);
			}
		}
		CellFormat7 left15 = CellStyleFactory.CreateHighlighted(this.context);
		this.ApplyToNonHeaderCells(left15);
		CellFormat7 left16 = CellStyleFactory.CreateHighlighted(this.context);
		this.ApplyLastColumnEdge(left16);
		CellFormat7 left17 = CellStyleFactory.CreateOffsetFramedPair(this.context);
		this.PropagateColumnLinks(left17, null, null);
		CellFormat7 format4 = CellStyleFactory.CreateUnconditionalPair(this.context);
		this.PropagateSpanLinks(null, format4, format4);
		// num was moved one column left inside the block above, so it is reset before the keyed
		// borders.
		num = this.layout.amlk - this.layout.Top;
		int firstRow = this.layout.DataLeft - this.layout.amle;
		// The three keyed formats differ only in BorderStyle2. Thin marks the corner cell at
		// firstRow and num. Medium marks row 1 under columns whose first index is 1. Thick marks
		// row 2 under columns whose first or second index is 2, and one label can trigger both
		// Medium and Thick.
		CellFormat7 left18 = CellStyleFactory.CreateKeyedRow(this.context, BorderStyle2.Thin);
		CellFormat7 left19 = CellStyleFactory.CreateKeyedRow(this.context, BorderStyle2.Medium);
		CellFormat7 left20 = CellStyleFactory.CreateKeyedRow(this.context, BorderStyle2.Thick);
		this.ApplyCellBorder(left18, firstRow, num, true);
		if (this.trailingCount > 1)
		{
			for (int k = num; k < this.columnCount; k++)
			{
				string text2 = (string)this.columnLabels[k - num];
				if (text2 != null && text2.StartsWith(StringPool.Lookup(-188061115)))
				{
					int[] array = this.ParseIndices(text2.Substring(14).Split(new char[]
					{
						'+'
					}));
					if (array[0] == 1)
					{
						this.ApplyCellBorder(left19, 1, k, true);
					}
					if (array[0] == 2 || (array.Length >= 2 && array[1] == 2))
					{
						this.ApplyCellBorder(left20, 2, k, true);
					}
				}
			}
		}
		CellFormat7 left21 = CellStyleFactory.CreateAlternateFramedPair(this.context);
		this.ApplyRowStyles(left21);
		CellFormat7 left22 = CellStyleFactory.CreateTippedTripleStack(this.context);
		this.ApplyColumnBlockStyles(left22);
	}

	/// <summary>
	/// Applies the footer look. The region helpers run first, then the whole header row is merged,
	/// then the link, span and block styles follow. Row 1 is marked last by label kind.
	/// </summary>
	private void ApplyFooterBorders()
	{
		CellFormat7 left = CellStyleFactory.CreateGreyFramedTriple(this.context);
		this.ApplyAllBorders(left);
		CellFormat7 left2 = CellStyleFactory.CreateBlackFramedTriple(this.context);
		this.ApplyLeftHeaderBorder(left2);
		// The same black format serves the left and the right header border.
		this.ApplyRightHeaderBorder(left2);
		CellFormat7 left3 = CellStyleFactory.CreateGreyFramedStack(this.context);
		this.ApplyRowFormulas(left3);
		CellFormat7 left4 = CellStyleFactory.CreateGreyFramedPair(this.context);
		this.ApplyCornerFormulas(left4);
		CellFormat7 left5 = CellStyleFactory.CreateOffsetPlainPair(this.context);
		this.ApplyLastRowEdgeAbove(left5);
		CellFormat7 left6 = CellStyleFactory.CreateGreyTippedMarked(this.context);
		this.ApplyFirstColumn(left6);
		CellFormat7 left7 = CellStyleFactory.CreateOliveTippedBlock(this.context);
		int num = this.layout.amlk - this.layout.Top;
		int num2 = 0;
		if (this.trailingCount > 0)
		{
			num2 = 1;
		}
		// Unlike ApplyHeaderBorders, every column from num in the header row gets left7, whatever
		// its label.
		for (int i = num; i < this.columnCount; i++)
		{
			BorderOptions options = new BorderOptions();
			CellFormat7 left8 = this.CreateSelection(this.layout.amnk[num2, i]);
			this.borderIndexes[num2, i] = CellFormatMerger.MergeWithFlags(left8, left7, options, 22, this.borderIndexes[num2, i]);
			this.layout.amnk[num2, i] = this.layout.Outline.bbws(left8);
		}
		CellFormat7 format = CellStyleFactory.CreateFramedPairShifted(this.context);
		this.PropagateRowLinks(format, format, format);
		CellFormat7 format2 = CellStyleFactory.CreateBlackPlainRow(this.context);
		this.ApplyBorderToSpanRows(format2, true);
		CellFormat7 format3 = CellStyleFactory.CreateQuadRow(this.context);
		this.ApplyRowLinks(format3, format3, format3);
		CellFormat7 left9 = CellStyleFactory.CreateMarkedTippedBlock(this.context);
		CellFormat7 format4 = CellStyleFactory.CreateBlackTripleStack(this.context);
		this.PropagateColumnLinks(left9, format4, format4);
		// Edge formulas are applied only when AllSpansClear returns true for layout.RowFields().
		if (this.AllSpansClear(this.layout.RowFields()))
		{
			CellFormat7 left10 = CellStyleFactory.BuildZeroRowCell(this.context);
			this.ApplyEdgeFormulas(left10);
		}
		CellFormat7 left11 = CellStyleFactory.CreateFramedPairPlain(this.context);
		this.ApplyHeaderFormulas(left11);
		CellFormat7 left12 = CellStyleFactory.CreateMaroonTippedPair(this.context);
		this.ApplyColumnBlockStyles(left12);
		CellFormat7 left13 = CellStyleFactory.CreateMaroonFramedPair(this.context);
		this.ApplyRowStyles(left13);
		// Row 1 gets the maroon format under columns whose first index is 1 and under one pooled
		// label. It gets the black format under another pooled label.
		if (this.trailingCount > 1)
		{
			CellFormat7 left14 = CellStyleFactory.CreateMaroonPlainRow(this.context);
			CellFormat7 left15 = CellStyleFactory.CreateBlackPlainSingle(this.context);
			num = this.layout.amlk - this.layout.Top;
			for (int j = num; j < this.columnCount; j++)
			{
				string text = (string)this.columnLabels[j - num];
				if (text != null)
				{
					if (text.StartsWith(StringPool.Lookup(-188061115)))
					{
						if (this.ParseIndices(text.Substring(14).Split(new char[]
						{
							'+'
						}))[0] == 1)
						{
							this.ApplyCellBorder(left14, 1, j, true);
						}
					}
					else if (text == StringPool.Lookup(-188061104))
					{
						this.ApplyCellBorder(left14, 1, j, true);
					}
					else if (text == StringPool.Lookup(-188061180))
					{
						this.ApplyCellBorder(left15, 1, j, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the summary look in a fixed order. Some formats depend on whether AllSpansClear
	/// holds for the row fields. The method ends with label-driven marks on row 1, on the column
	/// left of the data, and on cells where row and column levels both differ from 1.
	/// </summary>
	private void ApplySummaryBorders()
	{
		CellFormat7 left = CellStyleFactory.CreateExtendedTripleStack(this.context);
		this.ApplyLeftHeaderBorder(left);
		this.ApplyRightHeaderBorder(left);
		CellFormat7 left2 = CellStyleFactory.CreateSixTippedBlock(this.context);
		this.ApplyCornerFormulas(left2);
		CellFormat7 left3 = CellStyleFactory.CreateWhiteTippedTriple(this.context);
		this.ApplyLastRowEdgeAbove(left3);
		CellFormat7 left4 = CellStyleFactory.CreateSecondTippedBlock(this.context);
		this.ApplyFirstColumn(left4);
		// With two or more trailing levels, row 1 gets left5 in every column from num onward.
		// Columns labelled with either of two pooled labels are skipped; null labels are included.
		if (this.trailingCount >= 2)
		{
			CellFormat7 left5 = CellStyleFactory.CreateSilverMarkedBlock(this.context);
			int num = this.layout.amlk - this.layout.Top;
			int num2 = 1;
			for (int i = num; i < this.columnCount; i++)
			{
				string label = (string)this.columnLabels[i - num];
				if (label == null || (!(label == StringPool.Lookup(-188061180)) && !(label == StringPool.Lookup(-188061104))))
				{
					BorderOptions options = new BorderOptions();
					CellFormat7 left6 = this.CreateSelection(this.layout.amnk[num2, i]);
					this.borderIndexes[num2, i] = CellFormatMerger.MergeWithFlags(left6, left5, options, 22, this.borderIndexes[num2, i]);
					this.layout.amnk[num2, i] = this.layout.Outline.bbws(left6);
				}
			}
		}
		CellFormat7 left7 = CellStyleFactory.CreateZeroTippedRow(this.context);
		this.ApplyRangeFormulas(left7, left7, left7);
		CellFormat7 left8 = CellStyleFactory.CreateWhiteMarkedBlock(this.context);
		this.ApplyFooterBorder(left8);
		CellFormat7 left9 = CellStyleFactory.CreateSilverTippedRow(this.context);
		CellFormat7 left10 = CellStyleFactory.CreateTooltipTripleRow(this.context);
		CellFormat7 format = CellStyleFactory.CreateTripleRow(this.context);
		this.PropagateColumnLinks(left9, left10, format);
		// The result is computed once and reused for two conditional formats and for the
		// edge-formula step below.
		bool flag = this.AllSpansClear(this.layout.RowFields());
		CellFormat7 left11 = CellStyleFactory.CreateConditionalTooltipRows(this.context, flag);
		CellFormat7 left12 = CellStyleFactory.CreateConditionalRows(this.context, flag);
		this.ApplyRowLinks(left11, left11, left12);
		CellFormat7 left13 = CellStyleFactory.CreateCentered(this.context);
		this.ApplyToAllCells(left13);
		CellFormat7 left14 = CellStyleFactory.CreateTooltipTripleRowAlt(this.context);
		this.ApplyColumnBlockStyles(left14);
		CellFormat7 left15 = CellStyleFactory.CreateDoubleRow(this.context);
		this.ApplyBorderToSpanColumns(left15, false);
		CellFormat7 left16 = CellStyleFactory.CreateCenteredDoubleRow(this.context);
		this.ApplyRowStyles(left16);
		CellFormat7 left17 = CellStyleFactory.CreateCenteredTooltip(this.context);
		this.ApplyBorderToSpanRows(left17, false);
		CellFormat7 left18 = CellStyleFactory.CreateSingleRow(this.context);
		// The first data row at column 0 is marked only when there is more than one leading level.
		if (this.leadingCount > 1)
		{
			this.ApplyCellBorder(left18, this.layout.DataLeft - this.layout.amle, 0, true);
		}
		if (this.trailingCount > 1)
		{
			int firstColumn = this.layout.amlk - this.layout.Top;
			for (int j = firstColumn; j < this.columnCount; j++)
			{
				string text = (string)this.columnLabels[j - firstColumn];
				if (text != null)
				{
					if (text.StartsWith(StringPool.Lookup(-188061115)))
					{
						if (this.ParseIndices(text.Substring(14).Split(new char[]
						{
							'+'
						}))[0] == 1)
						{
							this.ApplyCellBorder(left18, 1, j, true);
						}
					}
					else if (text == StringPool.Lookup(-188061180))
					{
						this.ApplyCellBorder(left18, 1, j, true);
					}
				}
			}
		}
		CellFormat7 left19 = CellStyleFactory.CreateTripleRowAlt(this.context);
		this.ApplyHeaderFormulas(left19);
		if (flag)
		{
			CellFormat7 left20 = CellStyleFactory.BuildZeroRowCell(this.context);
			this.ApplyEdgeFormulas(left20);
		}
		CellFormat7 left21 = CellStyleFactory.CreateSingleRowAlt(this.context);
		this.ApplyLastRowEdge(left21);
		int firstRow = this.layout.DataLeft - this.layout.amle;
		for (int k = firstRow; k < this.rowCount; k++)
		{
			string text2;
			if ((text2 = (string)this.rowLabels[k - firstRow]) != null && text2.StartsWith(StringPool.Lookup(-188060775)))
			{
				int[] array = this.ParseIndices(text2.Substring(11).Split(new char[]
				{
					'+'
				}));
				// A row qualifies when its index list starts at 1 and ends at leadingCount, with
				// leadingCount above 1, as in 1+2+3 with leadingCount 3. It then gets left22 with
				// kxs in the column just left of num.
				if (array[0] == 1 && this.leadingCount > 1 && array[array.Length - 1] == this.leadingCount)
				{
					CellFormat7 left22 = CellStyleFactory.CreateSingleRowPlain(this.context);
					int num3 = this.layout.amlk - 1 - this.layout.Top;
					BorderOptions options2 = new BorderOptions();
					options2.kxs = true;
					CellFormat7 left23 = this.CreateSelection(this.layout.amnk[k, num3]);
					this.borderIndexes[k, num3] = CellFormatMerger.MergeWithFlags(left23, left22, options2, BorderPainter3.DefaultLimit, this.borderIndexes[k, num3]);
					this.layout.amnk[k, num3] = this.layout.Outline.bbws(left23);
				}
			}
		}
		// Needs more than two levels on both axes. Rows and columns are matched by other pooled
		// prefixes. The text after 11 characters (rows) or 14 characters (columns) is read with
		// int.Parse, which throws FormatException if that text is not an integer. Cells where both
		// values differ from 1 get left24.
		if (this.leadingCount > 2 && this.trailingCount > 2)
		{
			firstRow = this.layout.DataLeft - this.layout.amle;
			int num3 = this.layout.amlk - this.layout.Top;
			CellFormat7 left24 = CellStyleFactory.CreateSingleRowBlack(this.context);
			for (int l = firstRow; l < this.rowCount; l++)
			{
				string text2 = (string)this.rowLabels[l - firstRow];
				if (text2 != null && text2.StartsWith(StringPool.Lookup(-188061077)))
				{
					if (int.Parse(text2.Substring(11)) != 1)
					{
						for (int m = num3; m < this.columnCount; m++)
						{
							string text = (string)this.columnLabels[m - num3];
							if (text != null)
							{
								if (text.StartsWith(StringPool.Lookup(-188061143)))
								{
									if (int.Parse(text.Substring(14)) != 1)
									{
										BorderOptions options3 = new BorderOptions();
										options3.kxs = true;
										CellFormat7 left25 = this.CreateSelection(this.layout.amnk[l, m]);
										this.borderIndexes[l, m] = CellFormatMerger.MergeWithFlags(left25, left24, options3, BorderPainter3.DefaultLimit, this.borderIndexes[l, m]);
										this.layout.amnk[l, m] = this.layout.Outline.bbws(left25);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the total look: corner marks on the first data row, then range, span, link, header
	/// and block styles. When there are several trailing levels, each labelled column is marked in
	/// header rows 1 to 3 by its indices, in dark-red shades.
	/// </summary>
	private void ApplyTotalBorders()
	{
		CellFormat7 left = CellStyleFactory.CreateQuadRow2(this.context);
		this.ApplyLeftHeaderBorder(left);
		this.ApplyRightHeaderBorder(left);
		int firstRow = this.layout.DataLeft - this.layout.amle;
		int num = this.layout.amlk - this.layout.Top;
		CellFormat7 format = CellStyleFactory.CreateSingleRowThree(this.context);
		// The same format marks the first data row both at column num and at column 0.
		this.ApplyCellBorder(format, firstRow, num, true);
		this.ApplyCellBorder(format, firstRow, 0, true);
		CellFormat7 left2 = CellStyleFactory.CreateDarkRedQuadRow(this.context);
		this.ApplyLastRowEdgeAbove(left2);
		CellFormat7 left3 = CellStyleFactory.CreateLeftAlignedDarkRedRows(this.context);
		// left3 switches to the black variant when there is exactly one trailing level.
		if (this.trailingCount == 1)
		{
			left3 = CellStyleFactory.CreateLeftAlignedBlackRows(this.context);
		}
		CellFormat7 format2 = CellStyleFactory.CreateConditionalTripleRow(this.context);
		this.ApplyRangeFormulas(left3, format2, format2);
		CellFormat7 left4 = CellStyleFactory.CreateLeftAlignedBlackItem(this.context);
		this.ApplyBorderToSpanRows(left4, true);
		CellFormat7 format3 = CellStyleFactory.CreateDoubleRowAlt(this.context);
		this.PropagateRowLinks(format3, format3, format3);
		CellFormat7 left5 = CellStyleFactory.CreateCenteredEightRows(this.context);
		CellFormat7 format4 = CellStyleFactory.CreateTripleRowBordered(this.context);
		this.PropagateColumnLinks(left5, format4, format4);
		// flag feeds both the conditional row format and the later edge-formula step.
		bool flag = this.AllSpansClear(this.layout.RowFields());
		CellFormat7 left6 = CellStyleFactory.CreateConditionalDoubleRows(this.context, flag);
		this.ApplyRowLinks(left6, left6, left6);
		CellFormat7 left7 = CellStyleFactory.CreatePairedColumns(this.context);
		this.ApplyHeaderFormulas(left7);
		CellFormat7 left8 = CellStyleFactory.CreateCentered(this.context);
		this.ApplyToAllCells(left8);
		CellFormat7 left9 = CellStyleFactory.CreateDarkRedTripleRow(this.context);
		this.ApplyColumnBlockStyles(left9);
		CellFormat7 left10 = CellStyleFactory.CreateDarkRedLeftRow(this.context);
		this.ApplyRowStyles(left10);
		CellFormat7 left11 = CellStyleFactory.CreateDarkRedTooltipRow(this.context);
		this.ApplyHeaderRowStyles(left11);
		if (flag)
		{
			CellFormat7 left12 = CellStyleFactory.BuildZeroRowCell(this.context);
			this.ApplyEdgeFormulas(left12);
		}
		if (this.trailingCount > 1)
		{
			CellFormat7 left13 = CellStyleFactory.CreateSingleRowDarkRed(this.context);
			CellFormat7 left14 = CellStyleFactory.CreateSingleRowDarkRedAlt(this.context);
			CellFormat7 left15 = CellStyleFactory.CreateSingleRowDarkRedPlain(this.context);
			int num2 = this.layout.DataLeft - this.layout.amle;
			if (this.trailingCount > 1)
			{
				int firstColumn = this.layout.amlk - this.layout.Top;
				for (int i = firstColumn; i < this.columnCount; i++)
				{
					string text = (string)this.columnLabels[i - firstColumn];
					if (text != null)
					{
						if (text.StartsWith(StringPool.Lookup(-188061115)))
						{
							// Indices choose header rows by level. For example, the list 1+2+3
							// with trailingCount 4 marks row 1 with left13, merges left14 into row
							// 2 and merges left15 into row 3.
							int[] array = this.ParseIndices(text.Substring(14).Split(new char[]
							{
								'+'
							}));
							if (array[0] == 1)
							{
								this.ApplyCellBorder(left13, 1, i, true);
							}
							// The second index is only read when it exists.
							if (this.trailingCount >= 3 && array.Length >= 2 && array[1] == 2)
							{
								BorderOptions options = new BorderOptions();
								options.kxs = true;
								CellFormat7 left16 = this.CreateSelection(this.layout.amnk[2, i]);
								this.borderIndexes[2, i] = CellFormatMerger.MergeWithFlags(left16, left14, options, BorderPainter3.DefaultLimit, this.borderIndexes[2, i]);
								this.layout.amnk[2, i] = this.layout.Outline.bbws(left16);
							}
							if (this.trailingCount >= 4)
							{
								// The second and third indices are only read when they exist.
								if ((array.Length >= 3 && array[2] == 3) || (array.Length >= 2 && array[1] == 3))
								{
									BorderOptions options2 = new BorderOptions();
									options2.kxs = true;
									CellFormat7 left17 = this.CreateSelection(this.layout.amnk[3, i]);
									this.borderIndexes[3, i] = CellFormatMerger.MergeWithFlags(left17, left15, options2, BorderPainter3.DefaultLimit, this.borderIndexes[3, i]);
									this.layout.amnk[3, i] = this.layout.Outline.bbws(left17);
								}
							}
							// A first index of 2 or 3 also merges into row 2 or row 3 and marks
							// the first data row, num2, with the matching format.
							if (this.trailingCount >= 3 && array[0] == 2)
							{
								BorderOptions options3 = new BorderOptions();
								options3.kxs = true;
								CellFormat7 left18 = this.CreateSelection(this.layout.amnk[2, i]);
								this.borderIndexes[2, i] = CellFormatMerger.MergeWithFlags(left18, left14, options3, BorderPainter3.DefaultLimit, this.borderIndexes[2, i]);
								this.layout.amnk[2, i] = this.layout.Outline.bbws(left18);
								this.ApplyCellBorder(left14, num2, i, true);
							}
							if (this.trailingCount >= 4 && array[0] == 3)
							{
								BorderOptions options4 = new BorderOptions();
								options4.kxs = true;
								CellFormat7 left19 = this.CreateSelection(this.layout.amnk[3, i]);
								this.borderIndexes[3, i] = CellFormatMerger.MergeWithFlags(left19, left15, options4, BorderPainter3.DefaultLimit, this.borderIndexes[3, i]);
								this.layout.amnk[3, i] = this.layout.Outline.bbws(left19);
								this.ApplyCellBorder(left15, num2, i, true);
							}
						}
						else if (text == StringPool.Lookup(-188061180))
						{
							this.ApplyCellBorder(left13, 1, i, true);
						}
					}
				}
			}
		}
	}
}
