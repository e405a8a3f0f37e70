/*
 * Builds merged cell ranges and applies cell formats for the grid region bounded by the fields of
 * layout, working on the shared cells collection. MergeCells walks two bands of cells. In each
 * band it groups a non-empty cell with the empty cells that follow it into one range, and it can
 * extend a lone value across empty neighbours on the other axis; TouchesMergeRegion and
 * IsBlankRange act as stop conditions. HasOverlap and RemoveOverlaps test and clear the existing
 * merges in cells.aiff that fall in the rendering bounds or in offsetTable.ExtendedRange.
 * ApplyRange turns a header source into {row, column} pairs through ResolveTargets and its
 * collectors, then merges the source format into each target cell with CopyFormat.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// GridMerges
/// </summary>
internal sealed partial class BorderPainter3
{
	#region Private Method
	/// <summary>
	/// Cell merging
	/// </summary>
	private void MergeCells()
	{
		// Run state shared by both passes: indexStart is the first row of the open run, mergeCount
		// is its length, and style comes from GetStyleCopy on the start cell. When the run is
		// closed, style is centred and applied to the range.
		CellEditor cell = null;
		CellFormat7 style = null;
		int indexStart = -1;
		bool hasValue;
		int mergeCount;
		DataRow2 col;
		bool needMerge;
		int releatedWidth;
		bool needReset;
		//Merge the cells horizontally
		for (int y = layout.Top; y < layout.amlk; y++)
		{
			// Each column starts with no open run. indexStart and style keep stale values until
			// the next non-empty cell replaces them, and hasValue keeps the empty-cell branch from
			// using them before then.
			mergeCount = 1;
			hasValue = false;
			for (int x = layout.DataLeft; x <= layout.Right; x++)
			{
				// The first index is the row: GetRow on this cell is compared with indexStart +
				// mergeCount below, so the inner loop walks rows DataLeft..Right for the fixed
				// column y.
				cell = cells[x, y];
				if (!string.IsNullOrEmpty(cell.GetDisplayText()))
				{
					hasValue = true;
					//If the pre cell content is different from current cell
					if (mergeCount > 1)
					{
						//mergeRange
						cells.aigy(indexStart, y, mergeCount, 1);
						var resRange = cells.aifr(indexStart, y, mergeCount, 1);
						if (style != null)
						{
							// The style object is changed in place (centred both ways, bmkn(true))
							// before it is applied, and is then replaced by the style of the new
							// start cell.
							style.bmjm(Alignment8.Center);
							style.bmjl(Alignment8.Center);
							style.bmkn(true);
							resRange.armf(style);
						}
						indexStart = x;
						style = cell.GetStyleCopy();

						mergeCount = 1;
						//If indexEnd not last and next cell has value, or next cell need reset the style 
						if (indexStart + 1 <= layout.Right && !string.IsNullOrEmpty(cells[indexStart + 1, y].GetDisplayText())
							|| indexStart == layout.Right || TouchesMergeRegion(cells[indexStart + 1, y]))
						{
							// When the next row in this column holds text or lies in a merge, or
							// the cell is on row Right, the value is extended along the column
							// axis instead: releatedWidth counts this cell plus the empty cells at
							// columns y+1 onward. Example: text at (r, 2), empty at (r, 3) and (r,
							// 4), and text at (r, 5) give releatedWidth 3.
							releatedWidth = 1;
							for (int iy = y + 1; iy < layout.amlk; iy++)
							{
								if (!string.IsNullOrEmpty(cells[indexStart, iy].GetDisplayText()))
								{
									break;
								}
								releatedWidth++;
							}
							// A width of 1 means the next column already has text, so no range is
							// made.
							if (releatedWidth > 1)
							{
								//mergeRange
								cells.aigy(indexStart, y, 1, releatedWidth);
								var verticalRange = cells.aifr(indexStart, y, 1, releatedWidth);
								if (style != null)
								{
									style.bmjm(Alignment8.Center);
									style.bmjl(Alignment8.Center);
									style.bmkn(true);
									verticalRange.armf(style);
								}
							}
						}
					}
					else
					{
						//Is cell first, reset the style
						indexStart = x;
						style = cell.GetStyleCopy();
						// This is the first value in the column, or the first after a closed run.
						// needMerge turns off the column-axis extension when layout.ampt() holds,
						// the cell is not on row Right, and the row field at y - layout.Top
						// reports brvu().
						needMerge = true;
						//If cell is frozen range and need reset style, don't need to mergeCell
						if (layout.ampt() && indexStart != layout.Right && layout.RowFields()[y - layout.Top].brvu())
						{
							needMerge = false;
						}
						if (needMerge)
						{
							//If indexEnd not last and next cell has value, or next cell need reset the style 
							if ((indexStart + 1 <= layout.Right
								&& !string.IsNullOrEmpty(cells[indexStart + 1, y].GetDisplayText())) || indexStart == layout.Right || TouchesMergeRegion(cells[indexStart + 1, y]))
							{
								releatedWidth = 1;
								for (int iy = y + 1; iy < layout.amlk; iy++)
								{
									if (!string.IsNullOrEmpty(cells[indexStart, iy].GetDisplayText()))
									{
										break;
									}
									releatedWidth++;
								}
								if (releatedWidth > 1)
								{
									//mergeRange
									cells.aigy(indexStart, y, 1, releatedWidth);
									var resRange = cells.aifr(indexStart, y, 1, releatedWidth);
									if (style != null)
									{
										style.bmjm(Alignment8.Center);
										style.bmjl(Alignment8.Center);
										style.bmkn(true);
										resRange.armf(style);
									}
								}
							}
						}
					}
				}
				else
				{
					// Cell has no value
					if (hasValue && cell.GetRow() == indexStart + mergeCount)
					{
						// Only an empty cell directly after the run (row indexStart + mergeCount)
						// is counted. An empty cell inside an existing merge closes the run at its
						// current length instead of joining it, and resets the run to length 1
						// starting past this cell.
						if (TouchesMergeRegion(cell))
						{
							//mergeRange
							cells.aigy(indexStart, y, mergeCount, 1);
							var resRange = cells.aifr(indexStart, y, mergeCount, 1);
							if (style != null)
							{
								style.bmjm(Alignment8.Center);
								style.bmjl(Alignment8.Center);
								style.bmkn(true);
								resRange.armf(style);
							}
							indexStart = x + 1;
							mergeCount = 1;
						}
						else
						{
							// Example: text at row 3 followed by empty rows 4 and 5 gives
							// mergeCount 2 at row 4 and 3 at row 5, so the closed range covers
							// three rows from row 3.
							mergeCount++;
							// On row Right no later value can close the run, so it is closed here.
							if (x == layout.Right)
							{
								//mergeRange
								cells.aigy(indexStart, y, mergeCount, 1);
								var resRange = cells.aifr(indexStart, y, mergeCount, 1);
								if (style != null)
								{
									style.bmjm(Alignment8.Center);
									style.bmjl(Alignment8.Center);
									style.bmkn(true);
									resRange.armf(style);
								}
								indexStart = x;
								style = cell.GetStyleCopy();

								mergeCount = 1;
							}
						}
					}
				}
			}
		}
		// When trailingCount is above zero, the second pass starts one row below layout.amle.
		int startRow = trailingCount > 0 ? layout.amle + 1 : layout.amle;
		//Merge the cells vertically
		for (int x = layout.amlk; x <= layout.Bottom; x++)
		{
			// Second pass: for each column from layout.amlk to layout.Bottom it walks rows
			// startRow..DataLeft-1, using the same run logic as the first pass.
			mergeCount = 1;
			hasValue = false;
			for (int y = startRow; y < layout.DataLeft; y++)
			{
				// Here y is the row, so cells[y, x] keeps the row-first order of the first pass.
				cell = cells[y, x];
				if (!string.IsNullOrEmpty(cell.GetDisplayText()))
				{
					hasValue = true;
					//If the pre cell content is different from current cell
					if (mergeCount > 1)
					{
						//mergeRange
						cells.aigy(indexStart, x, mergeCount, 1);
						var resRange = cells.aifr(indexStart, x, mergeCount, 1);
						if (style != null)
						{
							style.bmjm(Alignment8.Center);
							style.bmjl(Alignment8.Center);
							style.bmkn(true);
							resRange.armf(style);
						}
						indexStart = y;
						style = cell.GetStyleCopy();

						mergeCount = 1;
						//If indexEnd not last and next cell has value, or next cell need reset the style 
						if (indexStart + 1 < layout.DataLeft && !string.IsNullOrEmpty(cells[indexStart + 1, x].GetDisplayText())
							|| TouchesMergeRegion(cells[indexStart + 1, x]))
						{
							// The column-axis extension stops at the first column that holds text
							// in this row, or at the first column for which IsBlankRange rejects
							// rows startRow..indexStart.
							releatedWidth = 1;
							for (int endCol = x + 1; endCol < layout.Bottom; endCol++)
							{
								if (!string.IsNullOrEmpty(cells[indexStart, endCol].GetDisplayText())
									|| !IsBlankRange(indexStart, startRow, x, endCol))
								{
									break;
								}
								releatedWidth++;
							}
							if (releatedWidth > 1)
							{
								//mergeRange
								cells.aigy(indexStart, x, 1, releatedWidth);
								var verticalRange = cells.aifr(indexStart, x, 1, releatedWidth);
								if (style != null)
								{
									style.bmjm(Alignment8.Center);
									style.bmjl(Alignment8.Center);
									style.bmkn(true);
									verticalRange.armf(style);
								}
							}
						}
					}
					else
					{
						//Is cell first, reset the style
						indexStart = y;
						style = cell.GetStyleCopy();
						//If indexEnd not last and next cell has value 
						if (indexStart + 1 < layout.DataLeft && !string.IsNullOrEmpty(cells[indexStart + 1, x].GetDisplayText())
							|| TouchesMergeRegion(cells[indexStart + 1, x]))
						{
							releatedWidth = 1;
							// When layout.ampg() is false the scan may reach column layout.Bottom
							// itself; otherwise it stops one column earlier.
							int endCellColumn = layout.ampg() ? layout.Bottom : layout.Bottom + 1;
							for (int dx = x + 1; dx < endCellColumn; dx++)
							{
								// colBandsCopy is indexed from layout.amlk, so column dx maps to
								// entry dx - amlk. A band that reports avfm() or avfn() ends the
								// extension before that column.
								int ix = dx - layout.amlk;
								col = colBandsCopy[ix];
								needReset = col.avfm() || col.avfn();
								if (!string.IsNullOrEmpty(cells[indexStart, dx].GetDisplayText())
									|| !IsBlankRange(indexStart, startRow, x, dx) || needReset)
								{
									break;
								}
								releatedWidth++;
							}
							if (releatedWidth > 1)
							{
								//mergeRange
								cells.aigy(indexStart, x, 1, releatedWidth);
								var resRange = cells.aifr(indexStart, x, 1, releatedWidth);
								if (style != null)
								{
									style.bmjm(Alignment8.Center);
									style.bmjl(Alignment8.Center);
									style.bmkn(true);
									resRange.armf(style);
								}
							}
						}
					}
				}
				else
				{
					// Unlike the first pass, an empty cell inside a merge ends the value run
					// entirely: hasValue is cleared, so later empty cells are ignored until a new
					// value appears.
					if (hasValue && TouchesMergeRegion(cell))
					{
						// An empty cell inside an existing merge ends the open run before itself.
						if (mergeCount > 1)
						{
							//mergeRange
							cells.aigy(indexStart, x, mergeCount, 1);
							var resRange = cells.aifr(indexStart, x, mergeCount, 1);
							if (style != null)
							{
								style.bmjm(Alignment8.Center);
								style.bmjl(Alignment8.Center);
								style.bmkn(true);
								resRange.armf(style);
							}
						}
						hasValue = false;
						mergeCount = 1;
					}
					else if (hasValue)
					{
						// No contiguity check is made here; while hasValue holds, every empty cell
						// after a value lengthens the run.
						mergeCount++;
						// DataLeft - 1 is the last row of this pass, so the open run is closed
						// here.
						if (y == layout.DataLeft - 1)
						{
							//mergeRange
							cells.aigy(indexStart, x, mergeCount, 1);
							var resRange = cells.aifr(indexStart, x, mergeCount, 1);
							if (style != null)
							{
								style.bmjm(Alignment8.Center);
								style.bmjl(Alignment8.Center);
								style.bmkn(true);
								resRange.armf(style);
							}
							indexStart = y;
							style = cell.GetStyleCopy();

							mergeCount = 1;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Whether the column can be joined to the current vertical merge
	/// </summary>
	private bool IsBlankRange(int endRow, int startRow, int curColumn, int endColumn)
	{
		// Decides whether column endColumn may join a column-axis merge spanning rows
		// startRow..endRow that starts at column curColumn. Columns beyond layout.amld are checked
		// cell by cell; columns covered by amld compare one entry of their avfe arrays.
		int index;
		// Columns past the end of layout.amld have no entry to compare, so such a column counts as
		// blank only if every cell in rows startRow..endRow is empty.
		if (endColumn - layout.amlk >= layout.amld.Count)
		{
			for (index = startRow; index <= endRow; index++)
			{
				if (!string.IsNullOrEmpty(cells[index, endColumn].GetDisplayText()))
				{
					return false;
				}
			}
			return true;
		}
		else
		{
			var curRowInfo = layout.amld[curColumn - layout.amlk].avfe;
			var endColRowInfo = layout.amld[endColumn - layout.amlk].avfe;
			var style = endColRowInfo;

			// pos is 4 for spans of 0 and 1 and 3 + span beyond that: endRow - startRow of 0 gives
			// 4, 1 gives 4, and 2 gives 5. The column joins only when both columns hold equal
			// values at that position.
			int span = endRow - startRow;
			int pos = 4 + span;
			if (span > 0)
				pos--;
			if (style[pos] == curRowInfo[pos])
				return true;
			return false;
		}
	}
	/// <summary>
	/// Whether the cell lies in a merged range inside the rendering bounds
	/// </summary>
	private bool TouchesMergeRegion(CellEditor cell)
	{
		// A null merge list means there are no merges, so false is returned.
		var merges = cells.aiff;
		if (merges != null)
		{
			for (int i = 0; i < merges.Count; i++)
			{
				CellRange6 merge = merges[i];
				//in current scope cell merge
				if (merge.bhlw >= layout.amle)
				{
					//If pos in merge bounds
					if (merge.bhlx <= layout.Right && merge.bhly >= layout.Top && merge.bhlz <= layout.Bottom)
					{
						// Only merges whose first row is at or after layout.amle and that lie
						// within the Right, Top and Bottom bounds are considered. The cell counts
						// when its row and column fall inside the merge, inclusive on all sides.
						if (cell.GetRow() >= merge.bhlw && cell.GetRow() <= merge.bhlx && cell.GetColumn() >= merge.bhly && cell.GetColumn() <= merge.bhlz)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Judge if extend frozen area has merged cell
	/// </summary>
	/// <returns></returns>
	private bool HasOverlap()
	{
		// Returns true as soon as one existing merge lies wholly inside the rendering bounds or
		// wholly inside offsetTable.ExtendedRange. Partial overlaps do not count here, unlike in
		// RemoveOverlaps.
		var merges = cells.aiff;
		CellRange6 targetRange = offsetTable.ExtendedRange;

		if (merges != null)
		{
			for (int cnt = 0; cnt < merges.Count; cnt++)
			{
				CellRange6 mergedRange = merges[cnt];
				if (mergedRange.bhlw >= layout.amle &&
						mergedRange.bhlx <= layout.Right && mergedRange.bhly >= layout.Top && mergedRange.bhlz <= layout.Bottom)
				{
					return true;
				}

				//判断导出的区域是否包含合并单元格
				if (mergedRange.bhlw >= targetRange.bhlw &&
						mergedRange.bhlx <= targetRange.bhlx && mergedRange.bhly >= targetRange.bhly && mergedRange.bhlz <= targetRange.bhlz)
				{
					return true;
				}
			}
		}

		return false;
	}
	/// <summary>
	/// Removes the merged ranges that intersect the rendering bounds or the export range
	/// </summary>
	private void RemoveOverlaps()
	{
		// Removes from the list in cells.aiff every merge that intersects the rendering bounds
		// (layout.amle, layout.Top to layout.Right, layout.Bottom) or the extended range; a
		// non-null result from RangeOps.Intersect marks an overlap.
		var merges = cells.aiff;
		var range = CellRange6.bhma(layout.amle, layout.Top, layout.Right, layout.Bottom);

		CellRange6 targetRange = offsetTable.ExtendedRange;
		if (merges != null)
		{
			for (var index = 0; index < merges.Count; index++)
			{
				CellRange6 mergedRange = merges[index];
				if (RangeOps.Intersect(mergedRange, range) != null)
				{
					merges.RemoveAt(index);
					// Stepping back after RemoveAt makes the loop revisit the index that now holds
					// the next merge, so no merge is skipped.
					index--;
				}
				else if (RangeOps.Intersect(mergedRange, targetRange) != null)
				{
					merges.RemoveAt(index);
					index--;
				}
			}
		}
	}
	/// <summary>
	/// 
	/// </summary>
	/// <param name="sourceStyle"></param>
	/// <param name="replaceStyle"></param>
	private void CopyFormat(CellFormat7 sourceStyle, CellFormat7 replaceStyle)
	{
		// Copies the attributes flagged on replaceStyle into sourceStyle, which is the object that
		// changes; unflagged attributes of sourceStyle are left as they are. Alignment attributes
		// are copied only when the alignment group flag is set, and border sides only when the
		// border group flag is set.
		var replaceFlag = replaceStyle.bmjm(BorderFlags3.AlignmentGroup);

		if (replaceFlag)
		{
			//水平对齐
			if (replaceStyle.bmjm(BorderFlags3.HorizontalAlignment))
				sourceStyle.bmkp().tij(replaceStyle.bmkp().tjc(), true,
					replaceStyle.bmkp().tjq());
			//垂直对齐
			if (replaceStyle.bmjm(BorderFlags3.VerticalAlignment))
				sourceStyle.bmkp().tit(replaceStyle.bmkp().tiz());
			//自动换行
			if (replaceStyle.bmjm(BorderFlags3.WrapText))
			{
				sourceStyle.bmkp().tiz(replaceStyle.bmkp());
				sourceStyle.bmjl(BorderFlags3.WrapText);
			}
			//缩进量
			if (replaceStyle.bmjm(BorderFlags3.Indent))
				sourceStyle.bmkp().tig(replaceStyle.bmkp().tin());
			//相对缩进量
			if (replaceStyle.bmjm(BorderFlags3.RelativeIndent))
				sourceStyle.bmkp().tip(replaceStyle.bmkp().tio());
			//方向
			if (replaceStyle.bmjm(BorderFlags3.Orientation))
				sourceStyle.bmkp().tig(replaceStyle.bmkp().tja());
			//垂直堆积文本
			if (replaceStyle.bmjm(BorderFlags3.VerticalText))
				sourceStyle.bmkp().tip(replaceStyle.bmkp().tit());
			//自动缩小
			if (replaceStyle.bmjm(BorderFlags3.ShrinkToFit))
				sourceStyle.bmkp().tit(replaceStyle.bmkp().tis());
		}
		//设置边框属性
		if (replaceStyle.bmjm(BorderFlags3.LeftBottomTopRightDiagonalBorder))
		{
			//left border
			if (replaceStyle.bmjm(BorderFlags3.LeftBorder) && replaceStyle.bmju()[BorderSide.LeftBorder].uwb() != 0)
			{
				// A side is copied only when it is flagged and its uwb() value is nonzero, so a
				// flagged side with value zero keeps the existing border.
				sourceStyle.bmju()[BorderSide.LeftBorder].uvw(
					replaceStyle.bmju()[BorderSide.LeftBorder]);
				sourceStyle.bmjl(BorderFlags3.LeftBorder);
			}
			//right border
			if (replaceStyle.bmjm(BorderFlags3.RightBorder)
					&& replaceStyle.bmju()[BorderSide.RightBorder].uwb() != 0)
			{
				sourceStyle.bmju()[BorderSide.RightBorder].uvw(
					replaceStyle.bmju()[BorderSide.RightBorder]);
				sourceStyle.bmjl(BorderFlags3.RightBorder);
			}
			//top border
			if (replaceStyle.bmjm(BorderFlags3.TopBorder) && replaceStyle.bmju()[BorderSide.TopBorder].uwb() != 0)
			{
				sourceStyle.bmju()[BorderSide.TopBorder].uvw(
					replaceStyle.bmju()[BorderSide.TopBorder]);
				sourceStyle.bmjl(BorderFlags3.TopBorder);
			}
			//bottom border
			if (replaceStyle.bmjm(BorderFlags3.BottomBorder)
					&& replaceStyle.bmju()[BorderSide.BottomBorder].uwb() != 0)
			{
				sourceStyle.bmju()[BorderSide.BottomBorder].uvw(
					replaceStyle.bmju()[BorderSide.BottomBorder]);
				sourceStyle.bmjl(BorderFlags3.BottomBorder);
			}
			// right Upper border
			if (replaceStyle.bmjm(BorderFlags3.DiagonalUp)
					&& replaceStyle.bmju()[BorderSide.DiagonalUp].uwb() != 0)
			{
				sourceStyle.bmju()[BorderSide.DiagonalUp].uvw(
					replaceStyle.bmju()[BorderSide.DiagonalUp]);
				sourceStyle.bmjl(BorderFlags3.DiagonalUp);
			}
			// right Lower border
			if (replaceStyle.bmjm(BorderFlags3.DiagonalDown)
					&& replaceStyle.bmju()[BorderSide.DiagonalDown].uwb() != 0)
			{
				sourceStyle.bmju()[BorderSide.DiagonalDown].uvw(
					replaceStyle.bmju()[BorderSide.DiagonalDown]);
				sourceStyle.bmjl(BorderFlags3.DiagonalDown);
			}
		}
		// Any of the three colour flags first turns off an active gradient on the target (bmln,
		// then bmlb(false)) before the colours below are copied.
		if (replaceStyle.bmjm(BorderFlags3.ForegroundColor | BorderFlags3.PatternColor | BorderFlags3.InteriorColor))
		{
			if (sourceStyle.bmln())
				sourceStyle.bmlb(false);
			if (replaceStyle.bmjm(BorderFlags3.ForegroundColor))
				sourceStyle.bmjm(replaceStyle.bmjs());
			if (replaceStyle.bmjm(BorderFlags3.InteriorColor))
			{
				sourceStyle.bmip.anis(replaceStyle.bmip);
				sourceStyle.bmjl(BorderFlags3.InteriorColor);
				// When only an interior colour is given and the target has no pattern, the pattern
				// is set to Solid; a flagged pattern colour is handled by the next block instead.
				if (sourceStyle.bmjs() == 0 && !replaceStyle.bmjm(BorderFlags3.PatternColor))
					sourceStyle.bmjm(BorderStyle4.Solid);
			}
			if (replaceStyle.bmjm(BorderFlags3.PatternColor))
			{
				// With no pattern or a solid one, the pattern colour of replaceStyle is written as
				// the interior colour under a solid pattern. With any other pattern it is copied
				// as the pattern colour.
				if (sourceStyle.bmjs() == 0 || sourceStyle.bmjs() == BorderStyle4.Solid)
				{
					sourceStyle.bmlb(false);
					sourceStyle.bmjm(BorderStyle4.Solid);
					sourceStyle.bmip.anis(replaceStyle.bmio);
					sourceStyle.bmjl(BorderFlags3.InteriorColor);
				}
				else
				{
					sourceStyle.bmio.anis(replaceStyle.bmio);
					sourceStyle.bmjl(BorderFlags3.PatternColor);
				}
			}
		}
		//If a grandient pattern is applied
		if (replaceStyle.bmln())
		{
			// A gradient on replaceStyle is copied whole after the colour handling above, and
			// marks both the interior and pattern colours as set.
			sourceStyle.bmlb(true);
			sourceStyle.bmkn(replaceStyle.bmlh());
			sourceStyle.bmjm(replaceStyle.bmlo());
			sourceStyle.bmjl(replaceStyle.bmka());
			sourceStyle.bmjl(BorderFlags3.InteriorColor);
			sourceStyle.bmjm(replaceStyle.bmjy());
			sourceStyle.bmjl(BorderFlags3.PatternColor);
		}
		if (replaceStyle.bmjm(BorderFlags3.ReadingOrder))
		{
			sourceStyle.bmjm(replaceStyle.bmkr());
		}
		if (replaceStyle.bmjm(BorderFlags3.IndentLevel))
		{
			sourceStyle.bmjl(replaceStyle.bmks());
		}
		//背景颜色值（索引色）
		if (replaceStyle.bmjm(BorderFlags3.BackColorValue))
		{
			sourceStyle.bmjz(replaceStyle.bmkq());
		}
		//字体颜色值（索引色）
		if (replaceStyle.bmjm(BorderFlags3.ForeColorValue))
		{
			sourceStyle.bmjo(replaceStyle.bmkm());
		}
		//字体大小
		if (replaceStyle.bmjm(BorderFlags3.FontSize))
		{
			// The size is sourceStyle.bmkm() plus replaceStyle.bmkn(), floored at zero: 11 and 2
			// give 13, while 3 and -5 give 0.
			int size = sourceStyle.bmkm() + replaceStyle.bmkn();
			size = size < 0 ? 0 : size;
			sourceStyle.bmjo(size);
		}
		//字体
		if (replaceStyle.bmjm(BorderFlags3.Font))
		{
			// The font is passed to CellLinker.njy together with the target before bmkm is copied.
			CellLinker.njy(replaceStyle.bmkz(), sourceStyle);
			sourceStyle.bmkm(replaceStyle.bmkv());
		}
		//是否为超链接文本
		if (replaceStyle.bmjm(BorderFlags3.IsHyperlink))
		{
			sourceStyle.bmkn(replaceStyle.bmkt());
		}
		//字体样式
		if (replaceStyle.bmjm(BorderFlags3.FontStyle))
		{
			sourceStyle.bmkw(replaceStyle.bmle());
		}
	}
	/// <summary>
	/// 渲染单元格
	/// </summary>
	/// <param name="cellContent"></param>
	private void ApplyRange(IHeaderSource cellContent)
	{
		// This call runs first, before any target is resolved or written.
		context.bcwg().apmv.zne();
		CellEditor cell;
		int x;
		var cellStyle = cellContent.abxi();
		int action = cellContent.abxc;
		// ResolveTargets returns int[2] pairs of {row, column}; pairs with a negative row or
		// column are skipped below.
		ArrayList locationArray = ResolveTargets(cellContent.abxe);
		for (x = 0; x < locationArray.Count; x++)
		{
			int cellRow = ((int[])locationArray[x])[0];
			int cellColumn = ((int[])locationArray[x])[1];
			if (cellRow < 0 || cellColumn < 0)
				continue;
			cell = cells.aifr(cellRow, cellColumn, false);
			if (action == 1)
			{
				// Action 1 merges the content's format into the cell's format taken by
				// GetStyleCopy and writes the result back. Action 0 replaces the format with a new
				// CellFormat7. Other action values leave the cell unchanged.
				var replaceStyle = cell.GetStyleCopy();
				if (cellStyle != null)
				{
					CopyFormat(replaceStyle, cellStyle);
					// For rows above layout.amle whose incoming format carries no IndentLevel
					// flag, the value of arwn() from the context chain is applied; each link in
					// the chain is checked for null first.
					if (cellRow < layout.amle && !cellStyle.bmjm(BorderFlags3.IndentLevel) && context.bcwg().apni() != null
						&& context.bcwg().apni().bsle != null && context.bcwg().apni().bsle.bmfj() != null)
						replaceStyle.bmjl(context.bcwg().apni().bsle.bmfj().arwn());
				}
				// When layout.ampx() holds, rows above DataLeft are centred with bmjm, and those
				// below amle from column amlk onward also get bmjl centring and bmkn(true). Rows
				// from DataLeft in columns before amlk get all three. These changes are written
				// even when cellStyle is null.
				if (layout.ampx())
				{
					if (cell.GetRow() < layout.DataLeft)
					{
						replaceStyle.bmjm(Alignment8.Center);

						if (cell.GetRow() > layout.amle && cell.GetColumn() >= layout.amlk)
						{
							replaceStyle.bmjl(Alignment8.Center);
							replaceStyle.bmkn(true);
						}
					}
					else if (cell.GetColumn() < layout.amlk)
					{
						replaceStyle.bmjm(Alignment8.Center);
						replaceStyle.bmjl(Alignment8.Center);
						replaceStyle.bmkn(true);
					}
				}
				cell.WriteFormat(replaceStyle, true);
			}
			else if (action == 0)
			{
				cell.ApplyStyleInternal(new CellFormat7(context));
			}
		}
	}

	/// <summary>
	/// Get cell position
	/// </summary>
	private int FindIndex(int endFrozen, int freezeBound, LayoutMode cellType)
	{
		// Returns the entry of columnHeaders (for LayoutMode.Row) or of colBands (for any other
		// mode) just before the first entry after endFrozen whose avfg() is at most freezeBound.
		// Example: if endFrozen is 2 and entry 5 is the first such entry, the result is 4.
		List<DataRow2> render = null;
		if (cellType == LayoutMode.Row)
		{
			render = columnHeaders;
		}
		else
		{
			render = colBands;
		}

		for (int pos = endFrozen + 1; pos < render.Count; pos++)
		{
			if (render[pos].avfg() <= freezeBound)
			{
				return pos - 1;
			}
		}
		// If no entry matches, or endFrozen is at or past the end, the last index is returned.
		return render.Count - 1;
	}
	/// <summary>
	/// 获取选中的个数通过计算内部设置是否行隐藏以及是否被过滤
	/// </summary>
	/// <param name="filter"></param>
	/// <param name="end"></param>
	/// <returns></returns>
	private int CountVisible(CacheItemStore filter, int end)
	{
		int selectedCount = 0;
		for (int index = 0; index < end; index++)
		{
			ColumnInfo5 row = filter[index];
			// Counts entries before end that report both brxn() and brxd(), or that report brvo()
			// while layout.amlt and layout.ColumnsVisible both hold; && binds tighter than ||
			// here.
			if (row.brxn() && row.brxd()
					|| row.brvo() && layout.amlt && layout.ColumnsVisible)
			{
				selectedCount++;
			}

		}
		return selectedCount;
	}
	/// <summary>
	/// Calculate the merge area list
	/// </summary>
	/// <param name="cellLocation"></param>
	/// <returns></returns>
	internal ArrayList ResolveTargets(DrawState cellLocation)
	{
		// Each result entry is an int[2] of {row, column} used by ApplyRange. The alignment of
		// cellLocation picks the region first; the strikethrough, underline, shadow and italic
		// states then choose among the collectors. The final branch appends the results of both
		// CollectTargets and CollectCells.
		ArrayList cellPos = new ArrayList();
		if (cellLocation.GetAlignment() == Alignment.Data)
		{
			if (cellLocation.IsFrozen())
			{
				// byte.MaxValue in Offset selects a single fixed cell instead of the inclusive
				// Offset..Thickness range.
				if (cellLocation.Offset == byte.MaxValue)
				{
					cellPos.Add(new int[] { layout.amle, layout.Bottom });
				}
				else
				{
					for (int y = cellLocation.Offset; y <= cellLocation.Thickness; y++)
					{
						// Frozen data columns are counted from layout.amlk + trailingCount, so
						// Offset 0 and Thickness 2 give three cells in row amle.
						cellPos.Add(new int[] { layout.amle, layout.amlk + trailingCount + y });
					}
				}
			}
			else
			{
				for (int x = layout.amlk + trailingCount; x <= layout.Bottom; x++)
				{
					cellPos.Add(new int[] { layout.amle, x });
				}
			}
		}
		else if (cellLocation.GetAlignment() == Alignment.Column)
		{
			if (cellLocation.GetKind() == LayoutMode.Row)
			{
				int freezeRowCount = 0;
				if (cellLocation.GetKind() == LayoutMode.Row)
				{
					freezeRowCount = CountVisible(layout.RowFields(), (int)cellLocation.Kind);
				}
				else if (cellLocation.GetKind() == LayoutMode.Column)
				{
					freezeRowCount = CountVisible(layout.ColumnFields(), (int)cellLocation.Kind);
				}
				// The count of visible fields before Kind is subtracted from its position.
				// Example: Top 0, Kind 3 and one counted field give column 2, which is added only
				// if it is below layout.amlk.
				if (layout.Top + cellLocation.Kind - freezeRowCount < layout.amlk)
				{
					cellPos.Add(new int[] { layout.DataLeft - 1, layout.Top + cellLocation.Kind - freezeRowCount });
				}
			}
			else if (cellLocation.GetKind() == LayoutMode.Column)
			{
				cellPos.Add(new int[] { layout.amle, layout.amlk + cellLocation.Kind });
			}
			else if (cellLocation.GetKind() == LayoutMode.RowHeader)
			{
				cellPos.Add(new int[] { layout.amle - 1 - bandCount + cellLocation.Kind, layout.Top });
			}
		}
		else if (cellLocation.GetAlignment() == Alignment.ColumnHeader)
		{
			if (cellLocation.IsFrozen())
			{
				// rowList collects columns and colList collects rows; the pairs built below are
				// {colList entry, rowList entry}, that is, {row, column}.
				ArrayList rowList = new ArrayList();
				ArrayList colList = new ArrayList();
				if (cellLocation.Offset == byte.MaxValue)
				{
					rowList.Add(layout.amlk - 1);
				}
				else
				{
					for (int x = cellLocation.Offset; x <= cellLocation.Thickness; x++)
					{
						rowList.Add(layout.Top + x);
					}
				}
				if (cellLocation.Weight == byte.MaxValue)
				{
					colList.Add(layout.DataLeft - 2);
				}
				else
				{
					for (int y = cellLocation.Weight; y <= cellLocation.Spacing; y++)
					{
						colList.Add(layout.amle + y);
					}
				}

				for (int y = 0; y < colList.Count; y++)
				{
					for (int x = 0; x < rowList.Count; x++)
					{
						cellPos.Add(new int[] { (int)colList[y], (int)rowList[x] });
					}
				}
			}
			else
			{
				// When not frozen, the whole block of rows amle..DataLeft-2 by columns Top..amlk-1
				// is targeted.
				for (int y = layout.amle; y <= layout.DataLeft - 2; y++)
				{
					for (int x = layout.Top; x <= layout.amlk - 1; x++)
					{
						cellPos.Add(new int[] { y, x });
					}
				}
			}
		}
		else if (cellLocation.GetAlignment() == Alignment.RowHeaderTitle)
		{
			// The bandCount rows ending at amle-2 are covered in the first two columns, followed
			// by the full block amle..Right by Top..Bottom.
			if (bandCount > 0)
			{
				for (int y = layout.amle - 1 - bandCount; y < layout.amle - 1; y++)
				{
					for (int x = layout.Top; x <= layout.Top + 1; x++)
					{
						cellPos.Add(new int[] { y, x });
					}
				}
			}
			for (int y = layout.amle; y <= layout.Right; y++)
			{
				for (int x = layout.Top; x <= layout.Bottom; x++)
				{
					cellPos.Add(new int[] { y, x });
				}
			}
		}
		else if (cellLocation.IsStrikethrough() || cellLocation.IsUnderlined())
		{
			if (cellLocation.IsUnderlined() && cellLocation.IsStrikethrough())
			{
				CollectBothAxes(cellLocation.Commands, cellPos, cellLocation, true, true);
			}
			else if (cellLocation.IsUnderlined())
			{
				if (cellLocation.IsShadowed())
				{
					// A dirty location with no commands, or with a single command whose ktw()
					// equals 65534, targets all of row Right across columns Top..Bottom and
					// returns at once.
					if (cellLocation.IsDirty && (cellLocation.Commands.Count == 0
						|| cellLocation.Commands.Count == 1 && cellLocation.Commands[0].ktw() == 65534))
					{
						for (int x = layout.Top; x <= layout.Bottom; x++)
						{
							cellPos.Add(new int[] { layout.Right, x });
						}
						return cellPos;
					}
					CollectBothAxes(cellLocation.Commands, cellPos, cellLocation, true, false);
				}
				else if (cellLocation.IsItalic())
				{
					CollectOneAxis(cellLocation.Commands, cellPos, cellLocation, true);
				}
				else
				{
					// When layout.amlk equals layout.Bottom, nothing is targeted.
					if (layout.amlk == layout.Bottom)
					{
						return cellPos;
					}
					for (int x = layout.Top; x <= layout.Bottom; x++)
					{
						cellPos.Add(new int[] { layout.Right, x });
					}
				}
			}
			else if (cellLocation.IsStrikethrough())
			{
				if (cellLocation.IsShadowed())
				{
					if (cellLocation.IsDirty && (cellLocation.Commands.Count == 0
						|| cellLocation.Commands.Count == 1 && cellLocation.Commands[0].ktw() == 65534))
					{
						// The strikethrough counterpart targets column Bottom across rows
						// amle..Right.
						for (int y = layout.amle; y <= layout.Right; y++)
						{
							cellPos.Add(new int[] { y, layout.Bottom });
						}
						return cellPos;
					}
					CollectBothAxes(cellLocation.Commands, cellPos, cellLocation, false, true);
				}
				else if (cellLocation.IsItalic())
				{
					CollectOneAxis(cellLocation.Commands, cellPos, cellLocation, false);
				}
				else
				{
					for (int y = layout.amle; y <= layout.Right; y++)
					{
						cellPos.Add(new int[] { y, layout.Bottom });
					}
				}
			}
		}
		else if (cellLocation.IsShadowed())
		{
			CollectCells(cellLocation.Commands, cellPos, cellLocation.IsDirty);
		}
		else if (cellLocation.IsItalic())
		{
			CollectTargets(cellLocation.Commands, cellPos, cellLocation);
		}
		else
		{
			// Both collectors append to the same list, so the targets from CollectTargets come
			// first.
			CollectTargets(cellLocation.Commands, cellPos, cellLocation);
			CollectCells(cellLocation.Commands, cellPos, cellLocation.IsDirty);
		}
		return cellPos;
	}
	/// <summary>
	/// Get cell position to merge
	/// </summary>
	/// <param name="cellTableInfo"></param>
	/// <param name="cellPos"></param>
	/// <param name="cellLocation"></param>
	private void CollectTargets(CellList cellTableInfo, ArrayList cellPos, DrawState cellLocation)
	{
		// Splits the commands into row, column and hidden-field lists and turns them into {row,
		// column} pairs offset from layout.DataLeft, layout.Top, layout.amle and layout.amlk. When
		// both row and column entries are present, only the hidden-field cells are added.
		ArrayList colValList = new ArrayList();
		ArrayList rowValList = new ArrayList();
		ArrayList rowHiddenList = new ArrayList();
		int curColumn;
		SplitByAxis(cellTableInfo, rowValList, colValList, rowHiddenList);

		if (rowHiddenList.Count == 0
			&& rowValList.Count == 0
			&& colValList.Count == 0)
		{
			// With no split entries, a location of kind DataRows and Kind 0 that has no commands
			// picks one cell from the freeze counts. Only trailingCount with spanOffset 1 gives
			// {DataLeft, Top}; only leadingCount with spanOffset 1 gives {amle, amlk}; neither
			// gives {amle, Top}. Any other case with nonzero spanOffset gives row amle across
			// columns amlk..Bottom.
			if (cellTableInfo.Count == 0
				&& cellLocation.GetKind() == LayoutMode.DataRows
				&& cellLocation.Kind == 0)
			{
				//只有冻结列，没有冻结行
				if (leadingCount == 0 && trailingCount > 0 && spanOffset == 1)
				{
					cellPos.Add(new int[] { layout.DataLeft, layout.Top });
					return;
				}
				//只有冻结行，没有冻结列
				else if (trailingCount == 0 && leadingCount > 0 && spanOffset == 1)
				{
					cellPos.Add(new int[] { layout.amle, layout.amlk });
					return;
				}
				// 无冻结
				else if (trailingCount == 0 && leadingCount == 0)
				{
					cellPos.Add(new int[] { layout.amle, layout.Top });
					return;
				}
				else
				{
					if (spanOffset != 0)
					{
						for (curColumn = layout.amlk; curColumn <= layout.Bottom; curColumn++)
						{
							cellPos.Add(new int[] { layout.amle, curColumn });
						}
					}
				}
			}
			return;
		}
		if (rowHiddenList.Count > 0)
		{
			for (int i = 0; i < rowHiddenList.Count; i++)
			{
				CellValue4 hiddenRow = (CellValue4)rowHiddenList[i];
				int fieldIndex = hiddenRow.ktw();
				// Entries whose ktw() is -2, or whose ktz() is false, add no cell. The others map
				// through brxg() to a row counted back from amle past bandCount, in column Top +
				// 1.
				if (fieldIndex != -2 && hiddenRow.ktz())
				{
					int position = layout.AllFields()[fieldIndex].brxg();
					cellPos.Add(new int[] { layout.amle - 1 - bandCount + position, layout.Top + 1 });
				}
			}
		}
		if (rowValList.Count > 0 && colValList.Count > 0)
		{
			return;
		}
		if (rowValList.Count > 0)
		{
			int curPos;
			int startColumn;
			// ResolveTracks gives row offsets from DataLeft; an empty result ends the method.
			ArrayList chosedRowList = ResolveTracks(rowValList, LayoutMode.Row, cellLocation.IsDirty);
			if (chosedRowList.Count == 0)
			{
				return;
			}
			CellValue4 lastRow = (CellValue4)rowValList[rowValList.Count - 1];
			// The last entry decides the start field: -2 means the anchor, and any other value is
			// mapped by AllFields() to its position with brxg(). CountVisibleBefore then turns
			// that position into a column offset from layout.Top.
			curPos = (short)lastRow.ktw();
			startColumn = 0;
			if (curPos == -2)
			{
				startColumn = anchor;
			}
			else
			{
				startColumn = layout.AllFields()[curPos].brxg();
			}
			curColumn = CountVisibleBefore(startColumn);

			ArrayList chooseColumnList = new ArrayList();
			// When ktv() of the last entry is not 1 and the start field does not report brvu(),
			// the columns run from curColumn to amlk - Top - 1, or to the Offset..Thickness window
			// after curColumn when frozen.
			if (lastRow.ktv() != 1 && !layout.RowFields()[startColumn].brvu())
			{
				if (cellLocation.IsFrozen())
				{
					if (cellLocation.Offset == byte.MaxValue)
					{
						chooseColumnList.Add(layout.amlk - 1 - layout.Top);
					}
					else
					{
						for (curPos = curColumn + cellLocation.Offset; curPos <= (curColumn + cellLocation.Thickness); curPos++)
						{
							chooseColumnList.Add(curPos);
						}
					}
				}
				else
				{
					for (curPos = curColumn; curPos < layout.amlk - layout.Top; curPos++)
					{
						chooseColumnList.Add(curPos);
					}
				}
			}
			else if (startColumn != leadingCount - 1 && layout.RowFields()[startColumn].brxd())
			{
				// For a field reporting brxd() that is not at leadingCount - 1, a frozen location
				// either remaps each row through FindIndex (Weight and Offset both 255), widens
				// the columns by Offset..Thickness (Weight 255 only), or widens each row by
				// Weight..Spacing. Example: row offset 4 with Weight 0 and Spacing 2 becomes rows
				// 4, 5 and 6.
				if (cellLocation.IsFrozen())
				{
					if (cellLocation.Weight == 255)
					{
						if (cellLocation.Offset == 255)
						{
							ArrayList chooseRowListNew = new ArrayList();
							for (int i = 0; i < chosedRowList.Count; i++)
							{
								chooseRowListNew.Add(FindIndex((int)chosedRowList[i], startColumn, LayoutMode.Row));
							}
							chosedRowList = chooseRowListNew;
							chooseColumnList.Add(curColumn);
						}
						else
						{
							for (int i = curColumn + cellLocation.Offset; i <= curColumn + cellLocation.Thickness; i++)
							{
								chooseColumnList.Add(i);
							}
						}
					}
					else
					{
						ArrayList cullPos = new ArrayList();
						for (int i = 0; i < chosedRowList.Count; i++)
						{
							for (int j = cellLocation.Weight; j <= cellLocation.Spacing; j++)
							{
								cullPos.Add((int)chosedRowList[i] + j);
							}
						}
						chosedRowList = cullPos;
						chooseColumnList.Add(curColumn);
					}
				}
				else
				{
					chooseColumnList.Add(curColumn);
				}
			}
			else
			{
				chooseColumnList.Add(curColumn);
			}
			// Every chosen row is paired with every chosen column, giving chosedRowList.Count
			// times chooseColumnList.Count targets.
			for (int chooseRow = 0; chooseRow < chosedRowList.Count; chooseRow++)
			{
				for (int chooseColumn = 0; chooseColumn < chooseColumnList.Count; chooseColumn++)
				{
					cellPos.Add(new int[] { layout.DataLeft + (int)chosedRowList[chooseRow], layout.Top + (int)chooseColumnList[chooseColumn] });
				}
			}
		}
		if (colValList.Count > 0)
		{
			int curPos;
			int startColumn;
			// This mirrors the row selection with the axes swapped: chooseRow holds column offsets
			// from layout.amlk, and chooseRowList holds row offsets from layout.amle.
			ArrayList chooseRow = ResolveTracks(colValList, LayoutMode.Column, cellLocation.IsDirty);

			if (chooseRow.Count == 0)
			{
				return;
			}

			CellValue4 curState = (CellValue4)colValList[colValList.Count - 1];
			curPos = (short)curState.ktw();
			startColumn = 0;
			// For the anchor entry the start moves back by one when layout.IsDrawn holds and
			// layout.IsPrintable does not.
			if (curPos == -2)
			{
				if (!layout.IsDrawn || layout.IsPrintable)
				{
					startColumn = anchor;
				}
				else
				{
					startColumn = anchor - 1;
				}
			}
			else
			{
				startColumn = layout.AllFields()[curPos].brxg();
			}
			int chooseColumn;
			// The row offset is one past the start field, except for the anchor entry when
			// layout.IsDrawn holds and layout.ampf() does not. Example: startColumn 2 gives row
			// offset 3, so the target row is amle + 3.
			chooseColumn = startColumn + 1;
			if (layout.IsDrawn && !layout.ampf() && curPos == -2)
			{
				chooseColumn = startColumn;
			}

			ArrayList chooseRowList = new ArrayList();

			// A ktv() other than 1 selects rows from chooseColumn to DataLeft - 1 - amle, or the
			// Weight..Spacing window when frozen. A value of 1 keeps the single row and, when
			// frozen, remaps or widens the columns instead.
			if (curState.ktv() != 1)
			{
				if (cellLocation.IsFrozen())
				{
					if (cellLocation.Weight == 255)
					{
						chooseRowList.Add(layout.DataLeft - 1 - layout.amle);
					}
					else
					{
						for (curPos = chooseColumn + cellLocation.Weight; curPos <= chooseColumn + cellLocation.Spacing; curPos++)
						{
							chooseRowList.Add(curPos);
						}
					}
				}
				else
				{
					for (curPos = chooseColumn; curPos <= layout.DataLeft - 1 - layout.amle; curPos++)
					{
						chooseRowList.Add(curPos);
					}
				}
			}
			else//选择某行中的某列
			{
				if (cellLocation.IsFrozen())
				{
					if (cellLocation.Offset == byte.MaxValue)
					{
						ArrayList chooseRowListNew = new ArrayList();
						for (int i = 0; i < chooseRow.Count; i++)
						{
							chooseRowListNew.Add(FindIndex((int)chooseRow[i], startColumn, LayoutMode.Column));
						}
						chooseRow = chooseRowListNew;
						chooseRowList.Add(chooseColumn);
					}
					else
					{
						ArrayList cullPos = new ArrayList();
						for (int i = 0; i < chooseRow.Count; i++)
						{
							for (int j = cellLocation.Offset; j <= cellLocation.Thickness; j++)
							{
								cullPos.Add((int)chooseRow[i] + j);
							}
						}
						chooseRow = cullPos;
						chooseRowList.Add(chooseColumn);
					}
				}
				else
				{
					chooseRowList.Add(chooseColumn);
				}
			}

			for (int row = 0; row < chooseRowList.Count; row++)
			{
				for (int column = 0; column < chooseRow.Count; column++)
				{
					cellPos.Add(new int[] { layout.amle + (int)chooseRowList[row], layout.amlk + (int)chooseRow[column] });
				}
			}
		}
	}
	#endregion

}
