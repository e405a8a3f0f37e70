/// <summary>
/// Renders a compared table as PDF table objects on the output document, and splits it across pages
/// when its rows would pass the bottom margin. RenderChange hands the element to RenderTable.
/// RenderTable first folds runs of span markers with MergeSpans, then uses BuildCellVisibility to
/// learn which grid positions a neighbour's span covers, and emits one PDF row per list in
/// Columns(). Borders follow the change type: CreateTableBorder sets the whole table's border, and
/// each cell gets ResolveCellChangeType followed by CreateCellBorder. Page breaks go through
/// AddPage, which moves the shared ComparisonState to the new page, so later writers continue
/// there.
/// </summary>
internal sealed class ChangeTableWriter
{
	/// <summary>
	/// Shared comparison state. Page geometry and compare options are read from it, and AddPage
	/// replaces its end offset, current page, text builder and image regions.
	/// </summary>
	private readonly ComparisonState state;

	private readonly DraneZo.Document document;

	/// <summary>
	/// Index into document.Pages of the page that receives tables. It starts at the state's end
	/// offset and grows by one on each AddPage call.
	/// </summary>
	private int pageIndex;

	/// <summary>
	/// Number of pages that AddPage has appended over this writer's lifetime.
	/// </summary>
	private int pagesAdded;

	/// <summary>
	/// Tracker block returned for the last rendered table, set at the end of RenderTable.
	/// </summary>
	private ShapeStyleBase blocks;

	internal ChangeTableWriter(ComparisonState state, DraneZo.Document document)
	{
		this.state = state;
		this.document = document;
		// Rendering continues on the page recorded as the end offset in the shared state.
		this.pageIndex = this.state.GetEndOffset();
	}

	public int PagesAdded()
	{
		return this.pagesAdded;
	}

	public void PagesAdded(int value)
	{
		this.pagesAdded = value;
	}

	public ShapeStyleBase Blocks()
	{
		return this.blocks;
	}

	public void Blocks(ShapeStyleBase value)
	{
		this.blocks = value;
	}

	/// <summary>
	/// Treats the change element as a table through its IMatrixHolder side.
	/// </summary>
	internal void RenderChange(ChangeElement change, double offset)
	{
		this.RenderTable(change as IMatrixHolder, offset);
	}

	private void RenderTable(IMatrixHolder matrix, double offset)
	{
		// Spans must be merged before visibility is built, because BuildCellVisibility reads the
		// Index() and Count() values that MergeSpans rewrites.
		MergeSpans(matrix);
		bool[,] visibility = BuildCellVisibility(matrix);
		// The table's Top is the page height minus (matrix height + border thickness). Example:
		// page height 842, Height 700 and Thickness 2 give offset 702 and Top 140.
		offset = ((double)matrix.Height() + matrix.GetLayout().Thickness());
		DraneZo.Table item = this.CreateTable(matrix, (double)this.state.GetCurrentPage().GetHeight() - offset);
		int rowIndex = 0;
		double usedHeight = 0.0;
		// Each list in Columns() becomes one PDF row, and rowIndex tracks it for the RowHeights()
		// and visibility lookups.
		for (int i = 0; i < matrix.Columns().Count; i++)
		{
			// Page break check made before the row is added. Continuing the example with margin
			// 36, the limit is 806: with usedHeight 660, a 20-unit row gives 140 + 660 + 20 = 820
			// > 806, so the rows built so far are flushed.
			if (this.ExceedsPage((double)this.state.GetCurrentPage().GetHeight() - offset, usedHeight, (double)matrix.RowHeights()[rowIndex]))
			{
				// The filled part of the table is attached to the current page before AddPage
				// moves pageIndex on.
				this.document.Pages[this.pageIndex].Paragraphs.Add((DraneZo.BaseParagraph)(object)item);
				this.AddPage();
				// On a fresh page the table starts at the margin: offset = 842 − 36 = 806, so the
				// new table's Top is 842 − 806 = 36.
				offset = (double)this.state.GetCurrentPage().GetHeight() - (double)this.state.GetCurrentPage().GetMargin();
				item = this.CreateTable(matrix, (double)this.state.GetCurrentPage().GetHeight() - offset);
				usedHeight = 0.0;
			}
			System.Collections.Generic.List<IMetadataBlock> cells = matrix.Columns()[i];
			DraneZo.Row row = item.Rows.Add();
			// The row is one unit shorter than its stored height, and usedHeight adds the same
			// reduced value, so the page check matches what was laid out.
			row.MinRowHeight = (double)matrix.RowHeights()[rowIndex] - 1.0;
			usedHeight += row.MinRowHeight;
			for (int j = 0; j < cells.Count; j++)
			{
				// Before the cell is drawn, ResolveCellChangeType overwrites its change type, so a
				// cell inside an inserted or deleted table can inherit the table's mark.
				// CreateCellBorder then reads that stored type.
				IMetadataBlock cellBlock = cells[j];
				// visibility is indexed [j, rowIndex]. Cells hidden by a neighbour's span
				// get no PDF cell.
				if (visibility[j, rowIndex])
				{
					((ChangeElement)cellBlock).SetChangeType(this.ResolveCellChangeType((ChangeElement)cellBlock, (ChangeElement)matrix));
					DraneZo.Cell cell = row.Cells.Add();
					if (cellBlock.Count() > 0)
					{
						// Count() is the column span this block carries. It is added to ColSpan,
						// and a spanning cell gets top alignment and 5-unit margins on all sides.
						cell.ColSpan += cellBlock.Count();
						cell.VerticalAlignment = DraneZo.VerticalAlignment.Top;
						cell.Margin = new DraneZo.MarginInfo(5.0, 5.0, 5.0, 5.0);
					}
					if (cellBlock.Index() > 0)
					{
						// Index() is the row span and is added to RowSpan in the same way.
						cell.RowSpan += cellBlock.Index();
						cell.VerticalAlignment = DraneZo.VerticalAlignment.Top;
						cell.Margin = new DraneZo.MarginInfo(5.0, 5.0, 5.0, 5.0);
					}
					cell.BackgroundColor = DraneZo.Color.FromRgb(((ICellBorderFormat)((ChangeElement)cellBlock).GetFormatting()).CellFillColor);
					// The first-column and first-row flags decide whether the left and top edges
					// are drawn; see CreateCellBorder.
					cell.Border = this.CreateCellBorder(((ChangeElement)cellBlock).GetChangeType(), cellBlock, j == 0, rowIndex == 0);
				}
			}
			rowIndex++;
		}
		if (offset == (double)this.state.GetCurrentPage().GetHeight())
		{
			usedHeight += (double)this.state.GetCurrentPage().GetMargin();
		}
		// The last or only part of the table goes onto whatever page pageIndex now points to.
		this.document.Pages[this.pageIndex].Paragraphs.Add((DraneZo.BaseParagraph)(object)item);
		// Registers the table's area with the tracker from the matrix location, height, opacity
		// and thickness, and keeps the returned block in Blocks.
		this.Blocks(this.state.GetTracker().AddBlock(matrix.GetLocation(), matrix.Height(), matrix.GetLayout().Opacity(), matrix.GetLayout().Thickness()));
	}

	private bool ExceedsPage(double top, double usedHeight, double rowHeight)
	{
		// A row fits only if top + used + row height stays within the page height minus the
		// margin. Equality still fits.
		if (top + usedHeight + rowHeight > (double)this.state.GetCurrentPage().GetHeight() - (double)this.state.GetCurrentPage().GetMargin())
		{
			return true;
		}
		return false;
	}

	private DraneZo.Table CreateTable(IMatrixHolder matrix, double top)
	{
		DraneZo.Table obj = new DraneZo.Table();
		string text = "";
		// ColumnWidths is a space-separated string of weights, each with a leading space. For
		// example, weights 100 and 50.5 give " 100 50.5".
		double[] weights = matrix.Weights();
		for (int i = 0; i < weights.Length; i++)
		{
			double weight = weights[i];
			text = text + " " + weight.ToString();
		}
		obj.ColumnWidths = text;
		obj.Border = this.CreateTableBorder(matrix.GetChangeType(), (System.Collections.Generic.ICollection<GalnoRas.Comparison.Result.StyleChangeInfo>)matrix.GetStyleChanges());
		// The trace message shows at most the first 30 characters of the key.
		LoggerHub.LogTrace("Table (" + matrix.Key().Substring(0, (matrix.Key().Length >= 30) ? 30 : matrix.Key().Length) + ") was marked as " + matrix.GetChangeType() + ".");
		// Default 0.75 black border for all sides; each visible cell's own Border from
		// CreateCellBorder replaces it.
		obj.DefaultCellBorder = new DraneZo.BorderInfo(DraneZo.BorderSide.All, 0.75f, DraneZo.Color.FromRgb(System.Drawing.Color.Black));
		// Placed one unit left of the X value that LineColor() reports.
		obj.Left = (float)matrix.GetLayout().LineColor().GetX() - 1f;
		obj.Top = (float)top;
		return obj;
	}

	private void AddPage()
	{
		// Order matters: pageIndex advances and the page is appended before the text builder is
		// bound to Pages[pageIndex].
		this.pageIndex++;
		int value = this.PagesAdded() + 1;
		this.PagesAdded(value);
		this.document.Pages.Add();
		this.state.SetEndOffset(this.pageIndex);
		// When there are fewer page markups than pages, the last markup is reused. For example,
		// with 3 markups and pageIndex 5, markup 2 is chosen.
		this.state.SetCurrentPage((this.pageIndex < this.state.GetPageMarkups().Count) ? this.state.GetPageMarkups()[this.pageIndex] : this.state.GetPageMarkups()[this.state.GetPageMarkups().Count - 1]);
		this.state.SetTextBuilder(new DraneZo.Text.TextBuilder(this.document.Pages[this.pageIndex]));
		// Image regions start empty on each new page.
		this.state.SetImageRegions(new System.Collections.Generic.List<ShapeStyleBase>());
	}

	/// <summary>
	/// In each Columns() list, a run of consecutive blocks whose Count() is 1 is folded onto the
	/// first one. Each follower gets SetName(0), and the first gets SetName with its current
	/// Count() plus one, once per follower. Rows() lists are folded the same way using Index() and
	/// SetIndex. A list with fewer than two blocks is left unchanged, and the inner loop stops at
	/// the list end.
	/// </summary>
	private static void MergeSpans(IMatrixHolder matrix)
	{
		foreach (System.Collections.Generic.List<IMetadataBlock> item in matrix.Columns())
		{
			for (int index = 0; index < item.Count - 1; index++)
			{
				if (item[index].Count() == 1)
				{
					int start = index;
					index++;
					while (item[index].Count() == 1)
					{
						item[index].SetName(0);
						int span = item[start].Count();
						item[start].SetName(span + 1);
						index++;
						if (index > item.Count - 1)
						{
							break;
						}
					}
				}
			}
		}
		foreach (System.Collections.Generic.List<IMetadataBlock> item2 in matrix.Rows())
		{
			for (int i = 0; i < item2.Count - 1; i++)
			{
				if (item2[i].Index() != 1)
				{
					continue;
				}
				int start = i;
				i++;
				while (item2[i].Index() == 1)
				{
					item2[i].SetIndex(0);
					int span = item2[start].Index();
					item2[start].SetIndex(span + 1);
					i++;
					if (i > item2.Count - 1)
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts with every position visible, then hides the positions that spans cover. In a Rows()
	/// list, a block with Index() n hides the next n positions, written to visibility[lineIndex,
	/// cellIndex]. In a Columns() list, Count() n hides the next n, written to
	/// visibility[cellIndex, lineIndex]. Example: Index() 2 at row 0, cell 0 hides [0,1] and [0,2].
	/// Writes beyond the array bounds end that span early.
	/// </summary>
	private static bool[,] BuildCellVisibility(IMatrixHolder matrix)
	{
		int cellIndex = default(int);
		int span = default(int);
		int lineIndex = default(int);
		bool[,] visibility = CreateFilledMatrix(matrix.ColumnCount(), matrix.RowCount());
		for (lineIndex = 0; lineIndex < matrix.Rows().Count; lineIndex++)
		{
			for (cellIndex = 0; cellIndex < matrix.Rows()[lineIndex].Count - 1; cellIndex++)
			{
				if (matrix.Rows()[lineIndex][cellIndex].Index() > 0)
				{
					span = matrix.Rows()[lineIndex][cellIndex].Index();
					cellIndex++;
					while (span > 0)
					{
						if (lineIndex > visibility.GetLength(0) - 1 || cellIndex > visibility.GetLength(1) - 1)
						{
							break;
						}
						visibility[lineIndex, cellIndex] = false;
						cellIndex++;
						span--;
					}
				}
			}
		}
		for (lineIndex = 0; lineIndex < matrix.Columns().Count; lineIndex++)
		{
			for (cellIndex = 0; cellIndex < matrix.Columns()[lineIndex].Count - 1; cellIndex++)
			{
				if (matrix.Columns()[lineIndex][cellIndex].Count() > 0)
				{
					span = matrix.Columns()[lineIndex][cellIndex].Count();
					cellIndex++;
					while (span > 0)
					{
						if (cellIndex > visibility.GetLength(0) - 1 || lineIndex > visibility.GetLength(1) - 1)
						{
							break;
						}
						visibility[cellIndex, lineIndex] = false;
						cellIndex++;
						span--;
					}
				}
			}
		}
		return visibility;
	}

	private static bool[,] CreateFilledMatrix(int columns, int rows)
	{
		// Dimensions are [columns, rows], and every entry starts true.
		bool[,] matrix = new bool[columns, rows];
		for (int column = 0; column < columns; column++)
		{
			for (int row = 0; row < rows; row++)
			{
				matrix[column, row] = true;
			}
		}
		return matrix;
	}

	private DraneZo.BorderInfo CreateCellBorder(GalnoRas.Comparison.Options.ChangeType changeType, IMetadataBlock cellBlock, bool isFirstColumn, bool isFirstRow)
	{
		// The base border draws the bottom and right edges at 0.75 on every cell, and the top and
		// left edges only in the first row and first column, so an edge shared by neighbours is
		// drawn once.
		DraneZo.BorderInfo result = new DraneZo.BorderInfo
		{
			Top = new DraneZo.GraphInfo
			{
				Color = DraneZo.Color.Black,
				LineWidth = (isFirstRow ? 0.75f : 0f)
			},
			Bottom = new DraneZo.GraphInfo
			{
				Color = DraneZo.Color.Black,
				LineWidth = 0.75f
			},
			Left = new DraneZo.GraphInfo
			{
				Color = DraneZo.Color.Black,
				LineWidth = (isFirstColumn ? 0.75f : 0f)
			},
			Right = new DraneZo.GraphInfo
			{
				Color = DraneZo.Color.Black,
				LineWidth = 0.75f
			}
		};
		System.Drawing.Color color = default(System.Drawing.Color);
		ICellBorderFormat format = cellBlock.GetFormatting() as ICellBorderFormat;
		// Change marks take precedence over cell formatting, in this order: inserted; deleted when
		// ShowDeletedContent is on; style changes when DetectStyleChanges is on and the cell has
		// any. Each gives a uniform border in the matching item style's font colour.
		if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted)
		{
			LoggerHub.LogTrace("Cell " + cellBlock.Description().Substring(0, (cellBlock.Description().Length >= 30) ? 30 : cellBlock.Description().Length) + " was marked as " + cellBlock.GetChangeType() + ".");
			return new DraneZo.BorderInfo(DraneZo.BorderSide.All, 0.5f, DraneZo.Color.FromRgb(this.state.GetCompareOptions().InsertedItemStyle.FontColor));
		}
		if (changeType == GalnoRas.Comparison.Options.ChangeType.Deleted && this.state.GetCompareOptions().ShowDeletedContent)
		{
			LoggerHub.LogTrace("Cell " + cellBlock.Description().Substring(0, (cellBlock.Description().Length >= 30) ? 30 : cellBlock.Description().Length) + " was marked as " + cellBlock.GetChangeType() + ".");
			return new DraneZo.BorderInfo(DraneZo.BorderSide.All, 0.5f, DraneZo.Color.FromRgb(this.state.GetCompareOptions().DeletedItemStyle.FontColor));
		}
		if (this.state.GetCompareOptions().DetectStyleChanges && cellBlock.GetStyleChanges() != null && cellBlock.GetStyleChanges().Length != 0)
		{
			LoggerHub.LogTrace("Cell " + cellBlock.Description().Substring(0, (cellBlock.Description().Length >= 30) ? 30 : cellBlock.Description().Length) + " was marked as " + cellBlock.GetChangeType() + ".");
			return new DraneZo.BorderInfo(DraneZo.BorderSide.All, 1f, DraneZo.Color.FromRgb(this.state.GetCompareOptions().ChangedItemStyle.FontColor));
		}
		// The chains below test side combinations from all four sides down to one, and each chain
		// needs all its sides non-empty. Every subset is tried, larger ones first, so in effect
		// exactly the non-empty sides take the format's colours and the other sides stay black.
		// The base widths are kept, so a coloured top on a row other than the first stays at width
		// 0.
		if (format != null)
		{
			color = format.TopBorderColor;
			if (!color.IsEmpty)
			{
				color = format.BottomBorderColor;
				if (!color.IsEmpty)
				{
					color = format.LeftBorderColor;
					if (!color.IsEmpty)
					{
						color = format.RightBorderColor;
						if (!color.IsEmpty)
						{
							result.Top.Color = DraneZo.Color.FromRgb(format.TopBorderColor);
							result.Bottom.Color = DraneZo.Color.FromRgb(format.BottomBorderColor);
							result.Left.Color = DraneZo.Color.FromRgb(format.LeftBorderColor);
							result.Right.Color = DraneZo.Color.FromRgb(format.RightBorderColor);
							return result;
						}
					}
				}
			}
		}
		if (format != null)
		{
			color = format.TopBorderColor;
			if (!color.IsEmpty)
			{
				color = format.LeftBorderColor;
				if (!color.IsEmpty)
				{
					color = format.RightBorderColor;
					if (!color.IsEmpty)
					{
						result.Top.Color = DraneZo.Color.FromRgb(format.TopBorderColor);
						result.Left.Color = DraneZo.Color.FromRgb(format.LeftBorderColor);
						result.Right.Color = DraneZo.Color.FromRgb(format.RightBorderColor);
						return result;
					}
				}
			}
		}
		color = format.BottomBorderColor;
		if (!color.IsEmpty)
		{
			color = format.LeftBorderColor;
			if (!color.IsEmpty)
			{
				color = format.RightBorderColor;
				if (!color.IsEmpty)
				{
					result.Bottom.Color = DraneZo.Color.FromRgb(format.BottomBorderColor);
					result.Left.Color = DraneZo.Color.FromRgb(format.LeftBorderColor);
					result.Right.Color = DraneZo.Color.FromRgb(format.RightBorderColor);
					return result;
				}
			}
		}
		color = format.TopBorderColor;
		if (!color.IsEmpty)
		{
			color = format.BottomBorderColor;
			if (!color.IsEmpty)
			{
				color = format.LeftBorderColor;
				if (!color.IsEmpty)
				{
					result.Top.Color = DraneZo.Color.FromRgb(format.TopBorderColor);
					result.Bottom.Color = DraneZo.Color.FromRgb(format.BottomBorderColor);
					result.Left.Color = DraneZo.Color.FromRgb(format.LeftBorderColor);
					return result;
				}
			}
		}
		color = format.TopBorderColor;
		if (!color.IsEmpty)
		{
			color = format.BottomBorderColor;
			if (!color.IsEmpty)
			{
				color = format.RightBorderColor;
				if (!color.IsEmpty)
				{
					result.Top.Color = DraneZo.Color.FromRgb(format.TopBorderColor);
					result.Bottom.Color = DraneZo.Color.FromRgb(format.BottomBorderColor);
					result.Right.Color = DraneZo.Color.FromRgb(format.RightBorderColor);
					return result;
				}
			}
		}
		color = format.LeftBorderColor;
		if (!color.IsEmpty)
		{
			color = format.RightBorderColor;
			if (!color.IsEmpty)
			{
				result.Left.Color = DraneZo.Color.FromRgb(format.LeftBorderColor);
				result.Right.Color = DraneZo.Color.FromRgb(format.RightBorderColor);
				return result;
			}
		}
		color = format.TopBorderColor;
		if (!color.IsEmpty)
		{
			color = format.BottomBorderColor;
			if (!color.IsEmpty)
			{
				result.Top.Color = DraneZo.Color.FromRgb(format.TopBorderColor);
				result.Bottom.Color = DraneZo.Color.FromRgb(format.BottomBorderColor);
				return result;
			}
		}
		color = format.TopBorderColor;
		if (!color.IsEmpty)
		{
			color = format.RightBorderColor;
			if (!color.IsEmpty)
			{
				result.Top.Color = DraneZo.Color.FromRgb(format.TopBorderColor);
				result.Right.Color = DraneZo.Color.FromRgb(format.RightBorderColor);
				return result;
			}
		}
		color = format.TopBorderColor;
		if (!color.IsEmpty)
		{
			color = format.LeftBorderColor;
			if (!color.IsEmpty)
			{
				result.Top.Color = DraneZo.Color.FromRgb(format.TopBorderColor);
				result.Left.Color = DraneZo.Color.FromRgb(format.LeftBorderColor);
				return result;
			}
		}
		color = format.BottomBorderColor;
		if (!color.IsEmpty)
		{
			color = format.LeftBorderColor;
			if (!color.IsEmpty)
			{
				result.Bottom.Color = DraneZo.Color.FromRgb(format.BottomBorderColor);
				result.Left.Color = DraneZo.Color.FromRgb(format.LeftBorderColor);
				return result;
			}
		}
		color = format.BottomBorderColor;
		if (!color.IsEmpty)
		{
			color = format.RightBorderColor;
			if (!color.IsEmpty)
			{
				result.Bottom.Color = DraneZo.Color.FromRgb(format.BottomBorderColor);
				result.Right.Color = DraneZo.Color.FromRgb(format.RightBorderColor);
				return result;
			}
		}
		color = format.TopBorderColor;
		if (!color.IsEmpty)
		{
			result.Top.Color = DraneZo.Color.FromRgb(format.TopBorderColor);
			return result;
		}
		color = format.LeftBorderColor;
		if (!color.IsEmpty)
		{
			result.Left.Color = DraneZo.Color.FromRgb(format.LeftBorderColor);
			return result;
		}
		color = format.RightBorderColor;
		if (!color.IsEmpty)
		{
			result.Right.Color = DraneZo.Color.FromRgb(format.RightBorderColor);
			return result;
		}
		color = format.BottomBorderColor;
		if (!color.IsEmpty)
		{
			result.Bottom.Color = DraneZo.Color.FromRgb(format.BottomBorderColor);
			return result;
		}
		// No side colour is set, so the cell gets a uniform 0.5 opaque white border.
		return new DraneZo.BorderInfo(DraneZo.BorderSide.All, 0.5f, DraneZo.Color.FromRgb(System.Drawing.Color.FromArgb(255, 255, 255, 255)));
	}

	/// <summary>
	/// The table overrides the cell's type only when the table is inserted or deleted and
	/// MarkNestedContent is on. Example: an unchanged cell in an inserted table becomes inserted;
	/// in every other case the cell keeps its own type.
	/// </summary>
	private GalnoRas.Comparison.Options.ChangeType ResolveCellChangeType(ChangeElement cell, ChangeElement table)
	{
		if (table.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Deleted || table.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Inserted)
		{
			if (this.state.GetCompareOptions().MarkNestedContent)
			{
				return table.GetChangeType();
			}
			return cell.GetChangeType();
		}
		return cell.GetChangeType();
	}

	/// <summary>
	/// Same precedence as the cell marks but at width 1: inserted, deleted when shown, then style
	/// changes. Anything else gets a 0.5 white border.
	/// </summary>
	private DraneZo.BorderInfo CreateTableBorder(GalnoRas.Comparison.Options.ChangeType changeType, System.Collections.Generic.ICollection<GalnoRas.Comparison.Result.StyleChangeInfo> styleChanges)
	{
		if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted)
		{
			return new DraneZo.BorderInfo(DraneZo.BorderSide.All, 1f, DraneZo.Color.FromRgb(this.state.GetCompareOptions().InsertedItemStyle.FontColor));
		}
		if (changeType == GalnoRas.Comparison.Options.ChangeType.Deleted && this.state.GetCompareOptions().ShowDeletedContent)
		{
			return new DraneZo.BorderInfo(DraneZo.BorderSide.All, 1f, DraneZo.Color.FromRgb(this.state.GetCompareOptions().DeletedItemStyle.FontColor));
		}
		// Style marking requires a non-null, non-empty collection, and DetectStyleChanges is
		// passed to BoolArrays.AllTrue with it.
		if (styleChanges != null && BoolArrays.AllTrue(new bool[4]
		{
			this.state.GetCompareOptions().DetectStyleChanges,
			true,
			styleChanges.Count > 0,
			this.state.GetCompareOptions().DetectStyleChanges
		}))
		{
			return new DraneZo.BorderInfo(DraneZo.BorderSide.All, 1f, DraneZo.Color.FromRgb(this.state.GetCompareOptions().ChangedItemStyle.FontColor));
		}
		return new DraneZo.BorderInfo(DraneZo.BorderSide.All, 0.5f, DraneZo.Color.FromRgb(System.Drawing.Color.FromArgb(255, 255, 255, 255)));
	}
}
