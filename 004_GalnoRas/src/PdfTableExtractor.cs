/*
 * Finds tables on a page by scanning its drawing operators, and those of every nested form, for
 * rectangles, line segments, fill colours and border colours, then arranging them into grids of
 * cells. ExtractTables drives the work in order. GroupFragments resets the instance lists,
 * ScanPage fills them, and thin shapes become segments. Segment intersections then become closed
 * cells, and the cells are grouped through SetChildren. A group whose grid-line counts match its
 * item count becomes a table directly. Otherwise it is mapped onto parsed ranges or split into
 * smaller groups that the same loop revisits. The tables are then filled with page content,
 * reduced by FindMinimumPoint, coloured from the collected records and stamped with the page
 * number; because all lists live on the instance, two extractions on one instance would overwrite
 * each other's state.
 */
using System.Linq;

internal sealed class PdfTableExtractor
{
    /// <summary>
    /// Tables accepted for the current page. ExtractTables replaces this list before its group loop
    /// and again with the result of FindMinimumPoint.
    /// </summary>
    private System.Collections.Generic.List<IMatrixHolder> tables;

    /// <summary>
    /// Counts failures caught in ExtractTables and colour reads that threw in ScanOperators.
    /// Nothing in this class resets it, so it accumulates across pages.
    /// </summary>
    private int errorCount;

    /// <summary>
    /// Rectangular shapes from the scan: stroked or clipped re operators and closed paths.
    /// ConvertThinRectsToSegments moves runs of thin ones into segments before grouping.
    /// </summary>
    private System.Collections.Generic.List<ShapeStyleBase> fragments;

    /// <summary>
    /// Segments from thin filled rectangles, open paths and converted thin fragments. Their
    /// endpoints and intersections become the cell corners in BuildCells.
    /// </summary>
    private System.Collections.Generic.List<IPointSet> segments;

    /// <summary>
    /// Coloured rectangles with a side of 6 units or less. ApplyColors matches them against cell
    /// edges and prefers them over drawn lines.
    /// </summary>
    private System.Collections.Generic.List<ColoredRect> borderColorRects;

    /// <summary>
    /// Coloured rectangles larger than 6 units on both sides, drawn with an RGB colour. ApplyColors
    /// uses them as cell fill colours.
    /// </summary>
    private System.Collections.Generic.List<ColoredRect> fillRects;

    /// <summary>
    /// One entry per moveto-lineto pair, tagged with the colour captured just before a MoveTo.
    /// ApplyColors uses these only when no border rectangles were found.
    /// </summary>
    private System.Collections.Generic.List<ColoredLine> lines;

    /// <summary>
    /// One ThresholdState per line-width operator. A state that gets a Target shape marks every
    /// item related to that shape as locked in MarkLockedFragments.
    /// </summary>
    private System.Collections.Generic.List<ThresholdState> lineWidths;

    /// <summary>
    /// Only fragments and segments exist after construction. Tables and the colour and width lists
    /// stay null until GroupFragments or ExtractTables runs, so their getters return null before
    /// the first extraction.
    /// </summary>
    internal PdfTableExtractor()
    {
        SetFragments(new System.Collections.Generic.List<ShapeStyleBase>());
        SetSegments(new System.Collections.Generic.List<IPointSet>());
    }

    internal System.Collections.Generic.List<IMatrixHolder> GetTables()
    {
        return tables;
    }

    internal void SetTables(System.Collections.Generic.List<IMatrixHolder> value)
    {
        tables = value;
    }

    internal int GetErrorCount()
    {
        return errorCount;
    }

    internal void SetErrorCount(int value)
    {
        errorCount = value;
    }

    internal System.Collections.Generic.List<ShapeStyleBase> GetFragments()
    {
        return fragments;
    }

    internal void SetFragments(System.Collections.Generic.List<ShapeStyleBase> value)
    {
        fragments = value;
    }

    internal System.Collections.Generic.List<IPointSet> GetSegments()
    {
        return segments;
    }

    internal void SetSegments(System.Collections.Generic.List<IPointSet> value)
    {
        segments = value;
    }

    internal System.Collections.Generic.List<ColoredRect> GetBorderColorRects()
    {
        return borderColorRects;
    }

    internal void SetBorderColorRects(System.Collections.Generic.List<ColoredRect> value)
    {
        borderColorRects = value;
    }

    internal System.Collections.Generic.List<ColoredRect> GetFillRects()
    {
        return fillRects;
    }

    internal void SetFillRects(System.Collections.Generic.List<ColoredRect> value)
    {
        fillRects = value;
    }

    internal System.Collections.Generic.List<ColoredLine> GetLines()
    {
        return lines;
    }

    internal void SetLines(System.Collections.Generic.List<ColoredLine> value)
    {
        lines = value;
    }

    internal System.Collections.Generic.List<ThresholdState> GetLineWidths()
    {
        return lineWidths;
    }

    internal void SetLineWidths(System.Collections.Generic.List<ThresholdState> value)
    {
        lineWidths = value;
    }

    /// <summary>
    /// The colour, line, line-width, fragment and segment lists are recreated on each call.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.Generic.List<ShapeStyleBase>> GroupFragments(DraneZo.Page page)
    {
        // Every list is recreated before scanning, because ScanPage only appends. Without this,
        // shapes and colours from an earlier page would leak into this one.
        SetFragments(new System.Collections.Generic.List<ShapeStyleBase>());
        SetSegments(new System.Collections.Generic.List<IPointSet>());
        SetBorderColorRects(new System.Collections.Generic.List<ColoredRect>());
        SetFillRects(new System.Collections.Generic.List<ColoredRect>());
        SetLines(new System.Collections.Generic.List<ColoredLine>());
        SetLineWidths(new System.Collections.Generic.List<ThresholdState>());
        // Fills fragments, segments, the colour records and the line widths from the page and all
        // of its nested forms.
        ScanPage(page);
        // Must run before BuildCells so that segments taken from thin fragments take part in the
        // intersection grid.
        ConvertThinRectsToSegments(GetFragments());
        // Cells closed by segment intersections come first, followed by the fragments that are
        // still left.
        System.Collections.Generic.List<ShapeStyleBase> items = BuildCells(GetSegments());
        items.AddRange(GetFragments());
        items = BoundsFilter.Normalize(items);
        // Duplicate removal and locking act on the combined list, so cells built from segments and
        // fragments are treated alike.
        RemoveAdjacentDuplicates(items);
        // Locking happens before grouping so that each group's first item already carries the flag
        // ExtractTables reads when filtering lone items and small tables.
        MarkLockedFragments(items);
        // Each pass takes the first remaining item and asks SetChildren which of the remaining
        // items belong with it. Those items move into its group, and whatever is left seeds later
        // groups. Example: if A relates only to C among A, B and C, the groups are [A, C] and [B].
        System.Collections.Generic.Queue<ShapeStyleBase> queue = new System.Collections.Generic.Queue<ShapeStyleBase>(items);
        System.Collections.Generic.List<System.Collections.Generic.List<ShapeStyleBase>> groups = new System.Collections.Generic.List<System.Collections.Generic.List<ShapeStyleBase>>();
        while (queue.Count > 0)
        {
            System.Collections.Generic.List<ShapeStyleBase> group = new System.Collections.Generic.List<ShapeStyleBase>();
            ShapeStyleBase item = queue.Dequeue();
            group.Add(item);
            foreach (ShapeStyleBase related in item.SetChildren(queue.ToList()))
            {
                ShapeStyleBase current = related;
                group.Add(current);
                // Rebuilding the queue without current keeps that item from seeding or joining
                // another group.
                queue = new System.Collections.Generic.Queue<ShapeStyleBase>(queue.Where(t => t != current));
            }

            groups.Add(group);
        }

        // Each dequeued item starts exactly one group, so the number of groups equals the number
        // of passes.
        return groups;
    }

    /// <summary>
    /// Replaces the table list with the tables found on page. Any exception, including a rethrown
    /// TableSeparationException, is caught at the end, counted and logged. Whatever list tables
    /// held at that moment is left in place.
    /// </summary>
    internal void ExtractTables(DraneZo.Page page)
    {
        try
        {
            System.Collections.Generic.List<System.Collections.Generic.List<ShapeStyleBase>> groups = this.GroupFragments(page);
            this.SetTables(new System.Collections.Generic.List<IMatrixHolder>());
            // An index loop is used because a split group is removed and its parts are appended to
            // groups. The index is then stepped back so the group that slid into slot i is
            // processed next.
            for (int i = 0; i < groups.Count; i++)
            {
                System.Collections.Generic.List<ShapeStyleBase> group = groups[i];
                // A group with no items yields nothing.
                if (group.Count == 0)
                {
                    continue;
                }

                // A lone item that is neither visible nor locked is not treated as a table.
                if (group.Count == 1 && !group[0].IsVisible() && !group[0].IsLocked())
                {
                    continue;
                }

                System.Collections.Generic.List<IPointSet> xLines = new System.Collections.Generic.List<IPointSet>();
                System.Collections.Generic.List<IPointSet> yLines = new System.Collections.Generic.List<IPointSet>();
                // CollectSegments gathers the group's edges into x and y lines. Dropping repeated
                // coordinates makes the counts equal the number of column and row boundaries.
                LayoutHelpers2.CollectSegments(xLines, yLines, group);
                LayoutHelpers2.RemoveDuplicateCoordinates(xLines, 'x');
                LayoutHelpers2.RemoveDuplicateCoordinates(yLines, 'y');
                // n boundaries enclose n-1 spans. Example: 4 x lines and 3 y lines give 3 columns,
                // 2 rows and 6 cells, so a group of exactly 6 items is a regular grid.
                int columnCount = xLines.Count - 1;
                int rowCount = yLines.Count - 1;
                int cellCount = columnCount * rowCount;
                // A count mismatch, for example from merged cells, sends the group through range
                // parsing instead of the direct grid build below.
                if (cellCount != group.Count)
                {
                    System.Collections.Generic.List<ParsedRange> ranges = PdfTableExtractor.ParseRanges(groups, i, yLines, xLines);
                    // cellRects is empty when the parsed ranges already number cellCount, and
                    // otherwise holds one rect per range.
                    System.Collections.Generic.List<ShapeStyleBase> cellRects = PdfTableExtractor.CollectCellRects(ranges, cellCount);
                    try
                    {
                        // When no grid can be built from the ranges, the group is split along its
                        // edges. The parts are appended to groups and i-- makes the loop revisit
                        // slot i, which now holds the group that followed.
                        if (!this.TryBuildTable(ranges, rowCount, columnCount))
                        {
                            System.Collections.Generic.List<System.Collections.Generic.List<ShapeStyleBase>> separated = LayoutHelpers2.BuildRegionsFromEdges(xLines, yLines, cellRects);
                            if (separated != null)
                            {
                                groups.RemoveAt(i);
                                groups.AddRange(separated);
                                i--;
                            }
                        }

                        // An irregular group never reaches the direct build below. A successful
                        // TryBuildTable has already offered its own table.
                        continue;
                    }
                    catch (TableSeparationException ex)
                    {
                        // The failure is logged and rethrown, so the outer catch also counts it
                        // and the remaining groups are not processed.
                        LoggerHub.LogWarning("Exception occurred while separating table: " + ex.Message);
                        throw;
                    }
                }

                // Regular grid: each item is one cell. The first item's visibility and lock flags
                // decide whether a table whose rows plus columns equal 2 is kept.
                IMatrixHolder table = new TableComparisonResult();
                bool isVisible = group[0].IsVisible();
                bool isLocked = group[0].IsLocked();
                LayoutHelpers2.BuildGridFromPoints(table, group, rowCount, columnCount);
                this.AddTableIfValid(table, isVisible, isLocked);
            }

            // Runs after every group is handled. It reads cell contents from the page and may drop
            // tables that have no cells before they are reduced and coloured.
            this.FillCells(page);
            // The list that FindMinimumPoint returns replaces tables, so colouring and page
            // numbers apply only to the tables it keeps.
            this.SetTables(LayoutHelpers2.FindMinimumPoint(this.GetTables()));
            this.ApplyColors();
            this.GetTables().ForEach(delegate(IMatrixHolder extracted)
            {
                extracted.SetPageNumber(page.Number);
            });
        }
        catch (System.Exception ex2)
        {
            // A failure anywhere in the extraction counts once here, however far the loop had got.
            int count = this.GetErrorCount();
            this.SetErrorCount(count + 1);
            LoggerHub.LogWarning("Exception occurred while setting tables" + ex2.Message);
        }
    }

    /// <summary>
    /// Keeps a table when its row and column counts sum to at least 3, or to exactly 2 when the
    /// source was visible or locked. Example: 1 row and 2 columns sum to 3 and the table is kept. 1
    /// row and 1 column sum to 2 and the table is kept only with a flag set. Does nothing while
    /// tables is null.
    /// </summary>
    private void AddTableIfValid(IMatrixHolder table, bool isVisible, bool isLocked)
    {
        if (this.GetTables() != null && (table.Rows().Count + table.Columns().Count >= 3 || (table.Rows().Count + table.Columns().Count == 2 && (isVisible || isLocked))))
        {
            this.GetTables().Add(table);
        }
    }

    /// <summary>
    /// Truncates each grid line's origin to an int, using Height() for y lines and Width() for x
    /// lines. CollectSegments then maps the group's items onto those positions. Example: an origin
    /// height of 120.9 becomes 120.
    /// </summary>
    private static System.Collections.Generic.List<ParsedRange> ParseRanges(System.Collections.Generic.IList<System.Collections.Generic.List<ShapeStyleBase>> groups, int index, System.Collections.Generic.List<IPointSet> yLines, System.Collections.Generic.List<IPointSet> xLines)
    {
        System.Collections.Generic.List<ShapeStyleBase> group = groups[index];
        System.Collections.Generic.List<int> yPositions = yLines.ConvertAll<int>((IPointSet line) => (int)line.Origin().Height());
        System.Collections.Generic.List<int> xPositions = xLines.ConvertAll<int>((IPointSet line) => (int)line.Origin().Width());
        return LayoutHelpers2.CollectSegments(group, yPositions, xPositions);
    }

    /// <summary>
    /// Returns one rect per range only when the range count differs from cellCount. Otherwise it
    /// returns an empty list, which BuildRegionsFromEdges receives unchanged.
    /// </summary>
    private static System.Collections.Generic.List<ShapeStyleBase> CollectCellRects(System.Collections.Generic.List<ParsedRange> ranges, int cellCount)
    {
        System.Collections.Generic.List<ShapeStyleBase> rects = new System.Collections.Generic.List<ShapeStyleBase>(0);
        if (cellCount != ranges.Count)
        {
            rects = new System.Collections.Generic.List<ShapeStyleBase>(ranges.Count);
            ranges.ForEach(delegate(ParsedRange cell)
            {
                rects.Add(cell.GetRect());
            });
        }

        return rects;
    }

    /// <summary>
    /// Returns true after building a grid from ranges and offering it to AddTableIfValid with both
    /// flags false. A grid whose rows plus columns equal 2 is therefore built but not kept. An
    /// exception from the build or the add is wrapped in TableSeparationException with its message
    /// appended.
    /// </summary>
    private bool TryBuildTable(System.Collections.Generic.List<ParsedRange> ranges, int rowCount, int columnCount)
    {
        try
        {
            IMatrixHolder table = new TableComparisonResult();
            if (LayoutHelpers2.BuildGridFromPoints(table, ranges, rowCount, columnCount))
            {
                this.AddTableIfValid(table, false, false);
                return true;
            }

            return false;
        }
        catch (System.Exception ex)
        {
            throw new TableSeparationException("Uncorrect separate table. Count of columns and rows dont equals count of cells. In detail: " + ex.Message);
        }
    }

    /// <summary>
    /// Removes an item that continues its predecessor: its Spacing equals the previous item's
    /// Spacing plus Thickness, and its Opacity matches.
    /// </summary>
    private static void RemoveAdjacentDuplicates(System.Collections.Generic.IList<ShapeStyleBase> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i >= 1)
            {
                // Both tolerances are 0.0001. Example: a previous item with Spacing 10 and
                // Thickness 5, followed by an item with Spacing 15 and equal Opacity, removes the
                // second item.
                if (System.Math.Abs(items[i - 1].Thickness() + items[i - 1].Spacing() - items[i].Spacing()) <= 0.0001 && System.Math.Abs(items[i - 1].Opacity() - items[i].Opacity()) < 0.0001)
                {
                    items.Remove(items[i]);
                }
            }
        }
    }

    /// <summary>
    /// Reads page content into every cell of every table, with the extracted records
    /// centre-aligned. A table in which no cell was visited is removed; each remaining table has
    /// its adjacent cells merged.
    /// </summary>
    private void FillCells(DraneZo.Page page)
    {
        ImageSource2 source = new ImageSource2();
        int i = 0;
        // The index advances only when the table stays, since RemoveAt shifts the next table into
        // slot i.
        while (i < this.GetTables().Count)
        {
            // The ChangeElement cast on the next line throws for a table of another type, and the
            // exception ends the extraction through ExtractTables' catch.
            bool hasCells = false;
            ((ChangeElement)this.GetTables()[i]).SetDepth(page.Number);
            for (int j = 0; j < this.GetTables()[i].Rows().Count; j++)
            {
                System.Collections.Generic.List<IMetadataBlock> row = this.GetTables()[i].Rows()[j];
                for (int l = 0; l < row.Count; l++)
                {
                    IMetadataBlock cell = row[l];
                    // A cell whose Count is 0 is read from its own rect.
                    if (cell.Count() == 0)
                    {
                        source.Extract(page, cell.GetRect());
                        PdfTableExtractor.AlignAll(source.Fragments);
                        cell.SetValues(source.Fragments);
                    }
                    else
                    {
                        // Otherwise, rects are collected in column l from row j onward while each
                        // cell there has Count 1, and their bounding box is read. Example: if rows
                        // 2, 3 and 4 have Count 1 in column l and row 5 does not, the box spans
                        // rows 2 to 4.
                        System.Collections.Generic.List<ShapeStyleBase> merged = new System.Collections.Generic.List<ShapeStyleBase>();
                        for (int k = j; k < this.GetTables()[i].Rows().Count && this.GetTables()[i].Rows()[k][l].Count() == 1; k++)
                        {
                            merged.Add(this.GetTables()[i].Rows()[k][l].GetRect());
                        }

                        // The same ImageSource2 serves every cell, and its Fragments are handed to
                        // the cell right after each Extract.
                        ShapeStyleBase cellRect = PdfTableExtractor.GetBoundingRect(merged);
                        source.Extract(page, cellRect);
                        PdfTableExtractor.AlignAll(source.Fragments);
                        cell.SetValues(source.Fragments);
                    }

                    // Set for any visited cell, so only a table with no cells at all is dropped.
                    hasCells = true;
                }
            }

            if (!hasCells)
            {
                this.GetTables().RemoveAt(i);
            }
            else
            {
                LayoutHelpers2.MergeAdjacentCells(this.GetTables()[i]);
                i++;
            }
        }
    }

    /// <summary>
    /// Builds a Quad from the smallest Radius() and Spacing() and the largest TextColor().Width()
    /// and LineColor().Height() over all cells, passing the extents as differences. It needs at
    /// least one cell, because it reads cells[0] first.
    /// </summary>
    private static ShapeStyleBase GetBoundingRect(System.Collections.Generic.IList<ShapeStyleBase> cells)
    {
        // The maxima are seeded from the first cell's Radius() and Spacing(), so the box always
        // covers that point. Example: Radius values 10 and 5 with TextColor widths 40 and 30 give
        // a minimum of 5, a maximum of 40 and an extent of 35.
        double minX = cells[0].Radius();
        double minY = cells[0].Spacing();
        double maxX = cells[0].Radius();
        double maxY = cells[0].Spacing();
        foreach (ShapeStyleBase cell in cells)
        {
            if (cell.Radius() < minX)
            {
                minX = cell.Radius();
            }

            if (cell.TextColor().Width() > maxX)
            {
                maxX = cell.TextColor().Width();
            }

            if (cell.Spacing() < minY)
            {
                minY = cell.Spacing();
            }

            if (cell.LineColor().Height() > maxY)
            {
                maxY = cell.LineColor().Height();
            }
        }

        return new Quad(minX, minY, maxX - minX, maxY - minY);
    }

    /// <summary>
    /// Replaces runs of four consecutive thin fragments with four EdgeSegments built from pairs of
    /// their corner points. Those segments then join the intersection grid in BuildCells.
    /// </summary>
    private void ConvertThinRectsToSegments(System.Collections.Generic.IList<ShapeStyleBase> items)
    {
        double maxThickness = 6.0;
        for (int i = 0; i < items.Count; i++)
        {
            // The bound makes sure items[i + 3] exists.
            if (i < items.Count - 3)
            {
                ShapeStyleBase cell = items[i];
                ShapeStyleBase cell2 = items[i + 1];
                ShapeStyleBase cell3 = items[i + 2];
                ShapeStyleBase cell4 = items[i + 3];
                // The first two fragments are tested by Opacity and the last two by Thickness,
                // each against the 6.0 limit.
                if (cell.Opacity() < maxThickness && cell2.Opacity() < maxThickness && cell3.Thickness() < maxThickness && cell4.Thickness() < maxThickness)
                {
                    IPointSet item = new EdgeSegment(cell.FillColor().Width(), cell.FillColor().Height(), cell.LineColor().Width(), cell.LineColor().Height());
                    this.GetSegments().Add(item);
                    item = new EdgeSegment(cell2.TextColor().Width(), cell2.TextColor().Height(), cell2.ShadowColor().Width(), cell2.ShadowColor().Height());
                    this.GetSegments().Add(item);
                    item = new EdgeSegment(cell3.FillColor().Width(), cell3.FillColor().Height(), cell3.TextColor().Width(), cell3.TextColor().Height());
                    this.GetSegments().Add(item);
                    item = new EdgeSegment(cell4.LineColor().Width(), cell4.LineColor().Height(), cell4.ShadowColor().Width(), cell4.ShadowColor().Height());
                    this.GetSegments().Add(item);
                    items.Remove(cell);
                    items.Remove(cell2);
                    items.Remove(cell3);
                    items.Remove(cell4);
                    // The four items were removed, so stepping back makes the loop re-examine
                    // index i, which now holds the fragment that followed the run.
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Drops line-width states that never received a Target. Then it locks every item that
    /// IsChildOf reports as belonging to any remaining state's Target.
    /// </summary>
    private void MarkLockedFragments(System.Collections.Generic.IList<ShapeStyleBase> items)
    {
        int index = 0;
        // The index advances only when nothing is removed, because RemoveAt shifts the next state
        // into place.
        while (index < this.GetLineWidths().Count)
        {
            if (this.GetLineWidths()[index].Target == null)
            {
                this.GetLineWidths().RemoveAt(index);
            }
            else
            {
                index++;
            }
        }

        // With no targeted states, no item is locked.
        if (this.GetLineWidths().Count > 0)
        {
            foreach (ShapeStyleBase cell in items)
            {
                foreach (ThresholdState state in this.GetLineWidths())
                {
                    if (cell.IsChildOf(state.Target))
                    {
                        cell.SetLocked(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets Alignment3.Center as the root of every record before the record becomes a cell's
    /// values.
    /// </summary>
    private static void AlignAll(System.Collections.Generic.List<IRecordSet> records)
    {
        foreach (IRecordSet record in records)
        {
            record.SetRoot(Alignment3.Center);
        }
    }

    /// <summary>
    /// Makes two passes over every cell of every table. The first pass sets border colours, taking
    /// border rectangles when any exist, else drawn lines, else black defaults. The second pass
    /// gives each cell the colour of the first fill rectangle that IsFilledBy accepts.
    /// </summary>
    private void ApplyColors()
    {
        for (int i = 0; i < this.GetTables().Count; i++)
        {
            IMetadataBlock[][] grid = this.GetTables()[i].GetCellGrid();
            for (int j = 0; j < grid.Length; j++)
            {
                foreach (IMetadataBlock cell in grid[j])
                {
                    // When the formatting is not an ICellBorderFormat, format is null and the side
                    // assignments below are skipped.
                    ICellBorderFormat format = cell.GetFormatting() as ICellBorderFormat;
                    if (this.GetBorderColorRects().Count > 0)
                    {
                        for (int k = 0; k < this.GetBorderColorRects().Count; k++)
                        {
                            // Each border rectangle is tested as top, bottom, left, then right,
                            // and sets only the first side it matches. The Rectangle overloads
                            // allow 6 units on positions and 12 on lengths. A rectangle that
                            // matches no side applies defaults, and later rectangles can overwrite
                            // a side set by an earlier one.
                            if (PdfTableExtractor.IsTopBorder(cell.GetRect(), this.GetBorderColorRects()[k].Bounds))
                            {
                                if (format != null)
                                {
                                    format.TopBorderColor = this.GetBorderColorRects()[k].Color;
                                }
                            }
                            else if (PdfTableExtractor.IsBottomBorder(cell.GetRect(), this.GetBorderColorRects()[k].Bounds))
                            {
                                if (format != null)
                                {
                                    format.BottomBorderColor = this.GetBorderColorRects()[k].Color;
                                }
                            }
                            else if (PdfTableExtractor.IsLeftBorder(cell.GetRect(), this.GetBorderColorRects()[k].Bounds))
                            {
                                if (format != null)
                                {
                                    format.LeftBorderColor = this.GetBorderColorRects()[k].Color;
                                }
                            }
                            else if (PdfTableExtractor.IsRightBorder(cell.GetRect(), this.GetBorderColorRects()[k].Bounds))
                            {
                                if (format != null)
                                {
                                    format.RightBorderColor = this.GetBorderColorRects()[k].Color;
                                }
                            }
                            else
                            {
                                PdfTableExtractor.SetDefaultBorderColors(format);
                            }
                        }
                    }
                    else if (this.GetLines().Count > 0)
                    {
                        // Lines go through the IPointSet overloads, which compare endpoints
                        // exactly. A line therefore colours a side only when its endpoints equal
                        // that side's corners.
                        for (int l = 0; l < this.GetLines().Count; l++)
                        {
                            if (PdfTableExtractor.IsTopBorder(cell.GetRect(), this.GetLines()[l].Segment))
                            {
                                if (format != null)
                                {
                                    format.TopBorderColor = this.GetLines()[l].Color;
                                }
                            }
                            else if (PdfTableExtractor.IsBottomBorder(cell.GetRect(), this.GetLines()[l].Segment))
                            {
                                if (format != null)
                                {
                                    format.BottomBorderColor = this.GetLines()[l].Color;
                                }
                            }
                            else if (PdfTableExtractor.IsLeftBorder(cell.GetRect(), this.GetLines()[l].Segment))
                            {
                                if (format != null)
                                {
                                    format.LeftBorderColor = this.GetLines()[l].Color;
                                }
                            }
                            else if (PdfTableExtractor.IsRightBorder(cell.GetRect(), this.GetLines()[l].Segment))
                            {
                                if (format != null)
                                {
                                    format.RightBorderColor = this.GetLines()[l].Color;
                                }
                            }
                            else
                            {
                                PdfTableExtractor.SetDefaultBorderColors(format);
                            }
                        }
                    }
                    else
                    {
                        PdfTableExtractor.SetDefaultBorderColors(format);
                    }
                }
            }
        }

        // Fill colours are applied after all border colours, in a separate pass over every table.
        for (int m = 0; m < this.GetTables().Count; m++)
        {
            IMetadataBlock[][] grid = this.GetTables()[m].GetCellGrid();
            for (int j = 0; j < grid.Length; j++)
            {
                foreach (IMetadataBlock cell in grid[j])
                {
                    // Fill rectangles are tried in scan order, and the break keeps the first
                    // match.
                    foreach (ColoredRect fill in this.GetFillRects())
                    {
                        if (PdfTableExtractor.IsFilledBy(cell.GetRect(), fill.Bounds))
                        {
                            ((ICellBorderFormat)cell.GetFormatting()).CellFillColor = fill.Color;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets to black only the sides whose colour Name reads "0". Every other side keeps its colour.
    /// </summary>
    private static void SetDefaultBorderColors(ICellBorderFormat format)
    {
        if (format.TopBorderColor.Name == "0")
        {
            format.TopBorderColor = System.Drawing.Color.Black;
        }

        if (format.BottomBorderColor.Name == "0")
        {
            format.BottomBorderColor = System.Drawing.Color.Black;
        }

        if (format.RightBorderColor.Name == "0")
        {
            format.RightBorderColor = System.Drawing.Color.Black;
        }

        if (format.LeftBorderColor.Name == "0")
        {
            format.LeftBorderColor = System.Drawing.Color.Black;
        }
    }

    /// <summary>
    /// True when the line joins the cell's ShadowColor() and TextColor() points with exact
    /// equality. The second check keeps the widths and swaps the heights, so when both points share
    /// a Width, the line may start from either end.
    /// </summary>
    private static bool IsRightBorder(ShapeStyleBase cell, IPointSet line)
    {
        bool[] matches = new bool[2];
        bool[] corners = new bool[4];
        corners[0] = (System.Math.Abs(cell.ShadowColor().Width() - line.Origin().Width()) <= 0.0);
        corners[1] = (System.Math.Abs(cell.ShadowColor().Height() - line.Origin().Height()) <= 0.0);
        corners[2] = (System.Math.Abs(cell.TextColor().Width() - line.Target().Width()) <= 0.0);
        corners[3] = (System.Math.Abs(cell.TextColor().Height() - line.Target().Height()) <= 0.0);
        matches[0] = BoolArrays.AllTrue(corners);
        matches[1] = BoolArrays.AllTrue(new bool[]
        {
            System.Math.Abs(cell.ShadowColor().Width() - line.Origin().Width()) <= 0.0,
            System.Math.Abs(cell.ShadowColor().Height() - line.Target().Height()) <= 0.0,
            System.Math.Abs(cell.TextColor().Width() - line.Target().Width()) <= 0.0,
            System.Math.Abs(cell.TextColor().Height() - line.Origin().Height()) <= 0.0
        });
        return BoolArrays.AnyTrue(matches);
    }

    /// <summary>
    /// Same test as the right side, using the LineColor() and FillColor() points.
    /// </summary>
    private static bool IsLeftBorder(ShapeStyleBase cell, IPointSet line)
    {
        bool[] matches = new bool[2];
        bool[] corners = new bool[4];
        corners[0] = (System.Math.Abs(cell.LineColor().Width() - line.Origin().Width()) <= 0.0);
        corners[1] = (System.Math.Abs(cell.LineColor().Height() - line.Origin().Height()) <= 0.0);
        corners[2] = (System.Math.Abs(cell.FillColor().Width() - line.Target().Width()) <= 0.0);
        corners[3] = (System.Math.Abs(cell.FillColor().Height() - line.Target().Height()) <= 0.0);
        matches[0] = BoolArrays.AllTrue(corners);
        matches[1] = BoolArrays.AllTrue(new bool[]
        {
            System.Math.Abs(cell.LineColor().Width() - line.Origin().Width()) <= 0.0,
            System.Math.Abs(cell.LineColor().Height() - line.Target().Height()) <= 0.0,
            System.Math.Abs(cell.FillColor().Width() - line.Target().Width()) <= 0.0,
            System.Math.Abs(cell.FillColor().Height() - line.Origin().Height()) <= 0.0
        });
        return BoolArrays.AnyTrue(matches);
    }

    /// <summary>
    /// Accepts only a line that runs from the FillColor() point to the TextColor() point, compared
    /// exactly.
    /// </summary>
    private static bool IsBottomBorder(ShapeStyleBase cell, IPointSet line)
    {
        bool[] corners = new bool[4];
        corners[0] = (System.Math.Abs(cell.FillColor().Width() - line.Origin().Width()) <= 0.0);
        corners[1] = (System.Math.Abs(cell.FillColor().Height() - line.Origin().Height()) <= 0.0);
        corners[2] = (System.Math.Abs(cell.TextColor().Width() - line.Target().Width()) <= 0.0);
        corners[3] = (System.Math.Abs(cell.TextColor().Height() - line.Target().Height()) <= 0.0);
        return BoolArrays.AllTrue(corners);
    }

    /// <summary>
    /// Accepts only a line that runs from the LineColor() point to the ShadowColor() point,
    /// compared exactly.
    /// </summary>
    private static bool IsTopBorder(ShapeStyleBase cell, IPointSet line)
    {
        bool[] corners = new bool[4];
        corners[0] = (System.Math.Abs(cell.LineColor().Width() - line.Origin().Width()) <= 0.0);
        corners[1] = (System.Math.Abs(cell.LineColor().Height() - line.Origin().Height()) <= 0.0);
        corners[2] = (System.Math.Abs(cell.ShadowColor().Width() - line.Target().Width()) <= 0.0);
        corners[3] = (System.Math.Abs(cell.ShadowColor().Height() - line.Target().Height()) <= 0.0);
        return BoolArrays.AllTrue(corners);
    }

    /// <summary>
    /// Requires Radius() within 6 of LLX, Spacing() within 6 of LLY, and Thickness() within 12 of
    /// the rect Height. Example: Radius 100, Spacing 200 and Thickness 30 match a rect at LLX 103
    /// and LLY 198 with Height 20.
    /// </summary>
    private static bool IsLeftBorder(ShapeStyleBase cell, DraneZo.Rectangle rect)
    {
        bool[] checks = new bool[3];
        checks[0] = (System.Math.Abs(cell.Radius() - rect.LLX) <= 6.0);
        checks[1] = (System.Math.Abs(cell.Spacing() - rect.LLY) <= 6.0);
        checks[2] = (System.Math.Abs(cell.Thickness() - rect.Height) <= 12.0);
        return BoolArrays.AllTrue(checks);
    }

    /// <summary>
    /// Like the left test, but compares ShadowColor().Width() instead of Radius() with LLX.
    /// </summary>
    private static bool IsRightBorder(ShapeStyleBase cell, DraneZo.Rectangle rect)
    {
        bool[] checks = new bool[3];
        checks[0] = (System.Math.Abs(cell.ShadowColor().Width() - rect.LLX) <= 6.0);
        checks[1] = (System.Math.Abs(cell.Spacing() - rect.LLY) <= 6.0);
        checks[2] = (System.Math.Abs(cell.Thickness() - rect.Height) <= 12.0);
        return BoolArrays.AllTrue(checks);
    }

    /// <summary>
    /// Requires ShadowColor().Height() within 6 of URY, Radius() within 6 of LLX, and Opacity()
    /// within 12 of the rect Width. ApplyColors tries this before the bottom test, so a rect that
    /// meets both colours the top.
    /// </summary>
    private static bool IsTopBorder(ShapeStyleBase cell, DraneZo.Rectangle rect)
    {
        bool[] checks = new bool[3];
        checks[0] = (System.Math.Abs(cell.ShadowColor().Height() - rect.URY) <= 6.0);
        checks[1] = (System.Math.Abs(cell.Radius() - rect.LLX) <= 6.0);
        checks[2] = (System.Math.Abs(cell.Opacity() - rect.Width) <= 12.0);
        return BoolArrays.AllTrue(checks);
    }

    /// <summary>
    /// Requires Spacing() within 6 of URY, Radius() within 6 of LLX, and Opacity() within 12 of the
    /// rect Width.
    /// </summary>
    private static bool IsBottomBorder(ShapeStyleBase cell, DraneZo.Rectangle rect)
    {
        bool[] checks = new bool[3];
        checks[0] = (System.Math.Abs(cell.Spacing() - rect.URY) <= 6.0);
        checks[1] = (System.Math.Abs(cell.Radius() - rect.LLX) <= 6.0);
        checks[2] = (System.Math.Abs(cell.Opacity() - rect.Width) <= 12.0);
        return BoolArrays.AllTrue(checks);
    }

    /// <summary>
    /// Either of two check sets suffices. Both require the rect's edges to fall within 1 unit of
    /// the listed cell bounds and the rect area to exceed half of Thickness() times Opacity().
    /// Example: 20 times 50 halves to 500, and a 30 by 20 rect of 600 passes. The first set needs
    /// Width at least 1 away from Opacity(); the second needs it within 1, with URX within 1 of
    /// TextColor().Width().
    /// </summary>
    private static bool IsFilledBy(ShapeStyleBase cell, DraneZo.Rectangle rect)
    {
        bool[] matches = new bool[2];
        bool[] checks = new bool[9];
        checks[0] = (System.Math.Abs(rect.Width - cell.Opacity()) >= 1.0);
        checks[1] = (rect.LLX + 1.0 >= cell.Radius());
        checks[2] = (rect.LLX <= cell.ShadowColor().Width() + 1.0);
        checks[3] = (rect.URX + 1.0 >= cell.Radius());
        checks[4] = (rect.LLY + 1.0 >= cell.Spacing());
        checks[5] = (rect.LLY <= cell.ShadowColor().Height() + 1.0);
        checks[6] = (rect.URY <= cell.ShadowColor().Height() + 1.0);
        checks[7] = (rect.URY + 1.0 >= cell.Spacing());
        checks[8] = (rect.Height * rect.Width > cell.Thickness() * cell.Opacity() / 2.0);
        matches[0] = BoolArrays.AllTrue(checks);
        matches[1] = BoolArrays.AllTrue(new bool[]
        {
            System.Math.Abs(rect.Width - cell.Opacity()) <= 1.0,
            System.Math.Abs(cell.TextColor().Width() - rect.URX) <= 1.0,
            rect.LLX + 1.0 >= cell.Radius(),
            rect.LLX <= cell.ShadowColor().Width() + 1.0,
            rect.URX + 1.0 >= cell.Radius(),
            rect.LLY + 1.0 >= cell.Spacing(),
            rect.LLY <= cell.ShadowColor().Height() + 1.0,
            rect.URY <= cell.ShadowColor().Height() + 1.0,
            rect.URY + 1.0 >= cell.Spacing(),
            rect.Height * rect.Width > cell.Thickness() * cell.Opacity() / 2.0
        });
        return BoolArrays.AnyTrue(matches);
    }

    /// <summary>
    /// Walks one operator array once, keeping the transform stack, the save depth, marked-content
    /// flags and recent colours. Rectangles and closed paths go to shapes, thin filled rectangles
    /// and open lines go to lineSegments, and colour records and line-width states go to the
    /// instance lists. Returns true in every case.
    /// </summary>
    internal bool ScanOperators(DraneZo.Operator[] operators, System.Collections.Generic.List<ShapeStyleBase> shapes, System.Collections.Generic.List<IPointSet> lineSegments)
    {
        // HandleGraphicsState keeps these two stacks in step, one depth entry per pushed matrix.
        System.Collections.Generic.Stack<DraneZo.Operators.ConcatenateMatrix> matrices = new System.Collections.Generic.Stack<DraneZo.Operators.ConcatenateMatrix>();
        System.Collections.Generic.Stack<int> saveLevels = new System.Collections.Generic.Stack<int>();
        int level = 0;
        bool inMarkedContent = false;
        bool inMarkedSequence = false;
        // Colour set inside a BMC or BDC section. A gray operator there counts as black.
        System.Drawing.Color markedColor = System.Drawing.Color.Empty;
        // Colour of the latest colour operator immediately followed by MoveTo. Each recorded line
        // is tagged with it.
        System.Drawing.Color lastColor = default(System.Drawing.Color);
        // Positions of the latest gray and RGB operators. Comparing them tells whether RGB was set
        // more recently.
        int lastGrayIndex = 0;
        int lastRgbIndex = 0;
        for (int i = 0; i < operators.Length; i++)
        {
            if (operators[i] is DraneZo.Operators.SetGray)
            {
                lastGrayIndex = i;
            }
            else if (operators[i] is DraneZo.Operators.SetRGBColor)
            {
                lastRgbIndex = i;
            }

            // The marked colour is tracked for BMC as well as BDC, but only BDC content turns
            // filled rects into records below.
            if (inMarkedContent || inMarkedSequence)
            {
                if (operators[i] is DraneZo.Operators.SetRGBColor)
                {
                    markedColor = (operators[i] as DraneZo.Operators.SetRGBColor).getColor();
                }
                else if (operators[i] is DraneZo.Operators.SetGray)
                {
                    markedColor = System.Drawing.Color.Black;
                }
            }

            // A colour is captured only when the very next operator is MoveTo. A colour followed
            // by anything else leaves lastColor unchanged.
            if (i < operators.Length - 1)
            {
                if (operators[i] is DraneZo.Operators.SetGray && operators[i + 1] is DraneZo.Operators.MoveTo)
                {
                    // A gray operator yields black whatever its level.
                    lastColor = System.Drawing.Color.Black;
                }
                else if (operators[i] is DraneZo.Operators.SetColorOperator && operators[i + 1] is DraneZo.Operators.MoveTo)
                {
                    // If getColor throws, the error is counted and logged and lastColor keeps its
                    // previous value.
                    try
                    {
                        lastColor = (operators[i] as DraneZo.Operators.SetColorOperator).getColor();
                    }
                    catch (System.Exception ex)
                    {
                        int count = this.GetErrorCount();
                        this.SetErrorCount(count + 1);
                        LoggerHub.LogWarning("Exception occurred while setting lastColor" + ex.Message);
                    }
                }
            }

            // Inside BDC content, a filled re becomes a coloured rect built from the raw re values
            // without the current matrix. Example: re 100, 200, 4, 50 gives bounds from 100,200 to
            // 104,250.
            if (inMarkedContent && operators[i] is DraneZo.Operators.Re && (operators[i + 1] is DraneZo.Operators.EOFill || operators[i + 1] is DraneZo.Operators.Fill))
            {
                DraneZo.Operators.Re markedRect = operators[i] as DraneZo.Operators.Re;
                ColoredRect item = new ColoredRect
                {
                    Bounds = new DraneZo.Rectangle(markedRect.X, markedRect.Y, markedRect.X + markedRect.Width, markedRect.Y + markedRect.Height, true),
                    Color = markedColor
                };
                // A side of 6 or less makes it a border rect. A larger rect becomes a fill only
                // when RGB was set after the last gray; otherwise it is dropped.
                if (item.Bounds.Width <= 6.0 || item.Bounds.Height <= 6.0)
                {
                    this.GetBorderColorRects().Add(item);
                }
                else if (lastRgbIndex > lastGrayIndex)
                {
                    this.GetFillRects().Add(item);
                }
            }

            // cm, q and Q are consumed here and skip the shape tests below.
            bool handled = PdfTableExtractor.HandleGraphicsState(ref operators, ref matrices, i, ref saveLevels, ref level);
            if (!handled)
            {
                // A filled re yields a segment only when AddFilledRectSegment finds it thin.
                if (operators[i] is DraneZo.Operators.Re && BoolArrays.AnyTrue(new bool[]
                {
                    operators[i + 1] is DraneZo.Operators.Fill,
                    operators[i + 1] is DraneZo.Operators.EOFill
                }))
                {
                    PdfTableExtractor.AddFilledRectSegment(matrices, operators, i, lineSegments);
                }
                else if (operators[i] is DraneZo.Operators.Re && BoolArrays.AnyTrue(new bool[]
                {
                    operators[i + 1] is DraneZo.Operators.Stroke,
                    operators[i + 1] is DraneZo.Operators.EOClip
                }))
                {
                    // A stroked or clipped re becomes a fragment in the current transform.
                    DraneZo.Matrix matrix = PdfTableExtractor.CurrentMatrix(matrices);
                    shapes.Add(new Quad(matrix, operators[i] as DraneZo.Operators.Re));
                    // The newest line-width state claims this shape when it is enabled and has no
                    // Target yet. MarkLockedFragments later locks items related to that shape.
                    if (this.GetLineWidths().Count > 0 && this.GetLineWidths()[this.GetLineWidths().Count - 1].IsEnabled && this.GetLineWidths()[this.GetLineWidths().Count - 1].Target == null)
                    {
                        this.GetLineWidths()[this.GetLineWidths().Count - 1].Target = shapes[shapes.Count - 1];
                    }
                }
                else if (operators[i] is DraneZo.Operators.MoveTo && operators[i + 1] is DraneZo.Operators.LineTo)
                {
                    // AddPath chooses between a fragment, a polyline and a segment. Every
                    // moveto-lineto pair also records a ColoredLine with lastColor for border
                    // colouring.
                    this.AddPath(matrices, i, operators, shapes, lineSegments);
                    DraneZo.Matrix matrix2 = PdfTableExtractor.CurrentMatrix(matrices);
                    this.GetLines().Add(new ColoredLine(lastColor, new EdgeSegment(matrix2, operators[i] as DraneZo.Operators.MoveTo, operators[i + 1] as DraneZo.Operators.LineTo)));
                }
            }

            // Each line-width operator starts a new state, so only the most recent one can claim
            // later shapes.
            if (operators[i] is DraneZo.Operators.SetLineWidth)
            {
                this.GetLineWidths().Add(new ThresholdState((operators[i] as DraneZo.Operators.SetLineWidth).Width));
            }

            // BMC only turns on marked colour tracking. The filled-rect capture above needs BDC.
            if (operators[i] is DraneZo.Operators.BMC)
            {
                inMarkedSequence = true;
            }

            // BDC turns on the capture of filled rects into colour records.
            if (operators[i] is DraneZo.Operators.BDC)
            {
                inMarkedContent = true;
                if (this.GetLineWidths().Count > 0 && this.GetLineWidths()[this.GetLineWidths().Count - 1].IsEnabled)
                {
                    this.GetLineWidths()[this.GetLineWidths().Count - 1].IsEnabled = true;
                }
            }
            else if (operators[i] is DraneZo.Operators.RENRILIO)
            {
                // RENRILIO ends both kinds of marked section.
                inMarkedContent = false;
                inMarkedSequence = false;
            }
            else if ((operators[i] is DraneZo.Operators.SetRGBColor || operators[i] is DraneZo.Operators.SetGray) && i < operators.Length - 2)
            {
                // A colour operator followed by re: an RGB colour with both sides over 6 and a
                // fill next gives a fill rect. Otherwise, any re with a side of 6 or less gives a
                // border rect, black for gray, whether or not a fill follows. The bounds use the
                // transformed Quad corners. Example: gray, then re 0, 0, 200, 3 gives a black
                // border rect.
                DraneZo.Operators.Re re = operators[i + 1] as DraneZo.Operators.Re;
                if (re != null)
                {
                    if (BoolArrays.AllTrue(new bool[]
                    {
                        BoolArrays.AnyTrue(new bool[]
                        {
                            operators[i + 2] is DraneZo.Operators.EOFill,
                            operators[i + 2] is DraneZo.Operators.Fill
                        }),
                        re.Height > 6.0,
                        re.Width > 6.0,
                        operators[i] is DraneZo.Operators.SetRGBColor
                    }))
                    {
                        ColoredRect fillRect = new ColoredRect
                        {
                            Color = (operators[i] as DraneZo.Operators.SetRGBColor).getColor()
                        };
                        Quad quad = new Quad(PdfTableExtractor.CurrentMatrix(matrices), operators[i + 1] as DraneZo.Operators.Re);
                        fillRect.Bounds = new DraneZo.Rectangle(quad.FillColor().Width(), quad.FillColor().Height(), quad.ShadowColor().Width(), quad.ShadowColor().Height(), true);
                        this.GetFillRects().Add(fillRect);
                    }
                    else if (re.Height <= 6.0 || re.Width <= 6.0)
                    {
                        // The bounds come from the FillColor() and ShadowColor() points of the
                        // transformed Quad.
                        Quad borderQuad = new Quad(PdfTableExtractor.CurrentMatrix(matrices), re);
                        ColoredRect borderRect = new ColoredRect
                        {
                            Color = ((operators[i] is DraneZo.Operators.SetRGBColor) ? (operators[i] as DraneZo.Operators.SetRGBColor).getColor() : System.Drawing.Color.Black),
                            Bounds = new DraneZo.Rectangle(borderQuad.FillColor().Width(), borderQuad.FillColor().Height(), borderQuad.ShadowColor().Width(), borderQuad.ShadowColor().Height(), true)
                        };
                        this.GetBorderColorRects().Add(borderRect);
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// A cm pushes its matrix together with the current q depth. A Q pops every top matrix that was
    /// pushed at that same depth, then lowers the depth. Example: q, cm, q, cm, Q, Q pops
    /// the second matrix at depth 2 and the first at depth 1. Returns true for cm, q and Q so the
    /// caller skips shape detection for them.
    /// </summary>
    private static bool HandleGraphicsState(ref DraneZo.Operator[] operators, ref System.Collections.Generic.Stack<DraneZo.Operators.ConcatenateMatrix> matrices, int index, ref System.Collections.Generic.Stack<int> saveLevels, ref int level)
    {
        if (operators[index] is DraneZo.Operators.ConcatenateMatrix)
        {
            matrices.Push(operators[index] as DraneZo.Operators.ConcatenateMatrix);
            saveLevels.Push(level);
            return true;
        }

        if (operators[index] is DraneZo.Operators.GRestore)
        {
            PdfTableExtractor.RestoreGraphicsState(matrices, saveLevels, ref level);
            return true;
        }

        if (operators[index] is DraneZo.Operators.GSave)
        {
            level++;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pops matrices while the top one was pushed at the current depth, then lowers the depth.
    /// Matrices pushed before any q sit at depth 0 and are popped by a Q at that depth, which then
    /// makes the depth -1.
    /// </summary>
    private static void RestoreGraphicsState(System.Collections.Generic.Stack<DraneZo.Operators.ConcatenateMatrix> matrices, System.Collections.Generic.Stack<int> saveLevels, ref int level)
    {
        // The Count test guards Peek, since saveLevels holds exactly one entry per matrix.
        while (matrices.Count > 0 && saveLevels.Peek() == level)
        {
            matrices.Pop();
            saveLevels.Pop();
        }

        level--;
    }

    /// <summary>
    /// Adds the re as a segment only when its width or height, scaled by the matrix's A or D, is
    /// under 6; B and C play no part. Example: a height of 2 under D 2 gives 4 and qualifies. Under
    /// D 4 it gives 8, so the width must then qualify.
    /// </summary>
    private static void AddFilledRectSegment(System.Collections.Generic.Stack<DraneZo.Operators.ConcatenateMatrix> matrices, System.Collections.Generic.IList<DraneZo.Operator> operators, int index, System.Collections.Generic.ICollection<IPointSet> lineSegments)
    {
        DraneZo.Operators.Re re = operators[index] as DraneZo.Operators.Re;
        DraneZo.Matrix matrix = PdfTableExtractor.CurrentMatrix(matrices);
        if (re != null)
        {
            if (System.Math.Abs(matrix.D * re.Height) < 6.0 || System.Math.Abs(matrix.A * re.Width) < 6.0)
            {
                lineSegments.Add(new EdgeSegment(matrix, re));
            }
        }
    }

    /// <summary>
    /// Classifies a path starting at the MoveTo at index. With three LineTos it makes a Quad from
    /// the move point and the second LineTo; with four or more it hands off to AddPolyline. With
    /// fewer than three it makes one segment from the move to the first LineTo.
    /// </summary>
    private void AddPath(System.Collections.Generic.Stack<DraneZo.Operators.ConcatenateMatrix> matrices, int index, DraneZo.Operator[] operators, System.Collections.Generic.List<ShapeStyleBase> shapes, System.Collections.Generic.List<IPointSet> lineSegments)
    {
        DraneZo.Matrix matrix = PdfTableExtractor.CurrentMatrix(matrices);
        if (operators[index + 2] is DraneZo.Operators.LineTo)
        {
            if (operators[index + 3] is DraneZo.Operators.LineTo)
            {
                System.Collections.Generic.List<DraneZo.Operators.LineTo> lineTos = new System.Collections.Generic.List<DraneZo.Operators.LineTo>
                {
                    operators[index + 1] as DraneZo.Operators.LineTo,
                    operators[index + 2] as DraneZo.Operators.LineTo,
                    operators[index + 3] as DraneZo.Operators.LineTo
                };
                // Collects every further consecutive LineTo, so the polyline branch sees the whole
                // run.
                for (int i = 4; operators[index + i] is DraneZo.Operators.LineTo; i++)
                {
                    lineTos.Add(operators[index + i] as DraneZo.Operators.LineTo);
                }

                // A newly added Quad may be claimed by an enabled line-width state without a
                // Target, as with stroked rectangles.
                if (lineTos.Count == 3)
                {
                    shapes.Add(new Quad(matrix, operators[index] as DraneZo.Operators.MoveTo, operators[index + 2] as DraneZo.Operators.LineTo));
                    if (this.GetLineWidths().Count > 0 && this.GetLineWidths()[this.GetLineWidths().Count - 1].IsEnabled && this.GetLineWidths()[this.GetLineWidths().Count - 1].Target == null)
                    {
                        this.GetLineWidths()[this.GetLineWidths().Count - 1].Target = shapes[shapes.Count - 1];
                        return;
                    }
                }
                else if (lineTos.Count > 3)
                {
                    // AddPolyline may add a shape or only a segment; the Target claim below takes
                    // whichever shape is last in the list.
                    PdfTableExtractor.AddPolyline(lineTos, index, operators, shapes, lineSegments, matrix);
                    if (this.GetLineWidths().Count > 0 && this.GetLineWidths()[this.GetLineWidths().Count - 1].IsEnabled && this.GetLineWidths()[this.GetLineWidths().Count - 1].Target == null)
                    {
                        this.GetLineWidths()[this.GetLineWidths().Count - 1].Target = shapes[shapes.Count - 1];
                    }
                }

                return;
            }
        }

        // Reached when the third or fourth operator is not a LineTo.
        lineSegments.Add(new EdgeSegment(matrix, operators[index] as DraneZo.Operators.MoveTo, operators[index + 1] as DraneZo.Operators.LineTo));
    }

    /// <summary>
    /// Walks the path, dropping LineTos that IsEqualSize reports equal to the current point and
    /// moving on to the first one left. The distinct steps go into path. Exactly three steps give a
    /// Quad from the move to path[1]; otherwise the first step, if any, becomes one segment.
    /// </summary>
    private static void AddPolyline(System.Collections.Generic.IList<DraneZo.Operators.LineTo> lineTos, int index, System.Collections.Generic.IList<DraneZo.Operator> operators, System.Collections.Generic.ICollection<ShapeStyleBase> shapes, System.Collections.Generic.ICollection<IPointSet> lineSegments, DraneZo.Matrix matrix)
    {
        System.Collections.Generic.List<DraneZo.Operators.LineTo> path = new System.Collections.Generic.List<DraneZo.Operators.LineTo>();
        PathPoint startPoint = new PathPoint(operators[index] as DraneZo.Operators.MoveTo);
        // Example, with IsEqualSize matching identical points: a move to 0,0 with lines to 10,0,
        // 10,5, 0,5 and 0,0 first drops the closing 0,0. The path then takes 10,0, 10,5 and 0,5,
        // so three steps give a Quad from 0,0 to 10,5.
        for (; ; )
        {
            for (int i = lineTos.Count - 1; i >= 0; i--)
            {
                PathPoint point = new PathPoint(lineTos[i]);
                if (startPoint.IsEqualSize(point))
                {
                    lineTos.RemoveAt(i);
                    if (lineTos.Count == 0)
                    {
                        break;
                    }
                }
            }

            if (lineTos.Count == 0)
            {
                break;
            }

            path.Add(lineTos[0]);
            startPoint = new PathPoint(lineTos[0]);
            lineTos.RemoveAt(0);
            if (lineTos.Count <= 0)
            {
                break;
            }
        }

        if (path.Count == 3)
        {
            Quad item = new Quad(matrix, operators[index] as DraneZo.Operators.MoveTo, path[1]);
            shapes.Add(item);
            return;
        }

        // A path whose points all equal the start adds nothing.
        if (path.Count > 0)
        {
            lineSegments.Add(new EdgeSegment(matrix, operators[index] as DraneZo.Operators.MoveTo, path[0]));
        }
    }

    /// <summary>
    /// Combines the active cm operators into one matrix. A to D come from the first matrix pushed,
    /// and the later matrices' translations are added, scaled by its A and D.
    /// </summary>
    internal static DraneZo.Matrix CurrentMatrix(System.Collections.Generic.Stack<DraneZo.Operators.ConcatenateMatrix> matrices)
    {
        // With no cm active, the identity matrix is returned.
        if (matrices.Count == 0)
        {
            return new DraneZo.Matrix(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
        }

        // Stack.ToArray lists the top first, so the last element is the first matrix pushed.
        DraneZo.Operators.ConcatenateMatrix[] array = matrices.ToArray();
        DraneZo.Matrix matrix = array[array.Length - 1].Matrix;
        double e = array[array.Length - 1].Matrix.E;
        double f = array[array.Length - 1].Matrix.F;
        // Example: a first cm with A 2, D 2, E 10, F 20 followed by a cm with E 5, F 5 gives E 10
        // + 5 × 2 = 20 and F 20 + 5 × 2 = 30, with A and D still 2.
        for (int i = array.Length - 2; i >= 0; i--)
        {
            e += array[i].Matrix.E * matrix.A;
            f += array[i].Matrix.F * matrix.D;
        }

        return new DraneZo.Matrix(matrix.A, matrix.B, matrix.C, matrix.D, e, f);
    }

    /// <summary>
    /// Scans the page's own operators, then each form in its resources, all into the same fragment
    /// and segment lists. The result is the AND of every scan, so it is true whenever no exception
    /// escapes.
    /// </summary>
    internal bool ScanPage(DraneZo.Page page)
    {
        // The operators are copied into an array because ScanOperators indexes neighbouring
        // positions.
        DraneZo.Operator[] array = new DraneZo.Operator[page.Contents.Count];
        page.Contents.CopyTo(array, 0);
        bool result = this.ScanOperators(array, this.GetFragments(), this.GetSegments());
        foreach (DraneZo.XForm form in page.Resources.Forms)
        {
            result &= this.ScanForm(form);
        }

        return result;
    }

    /// <summary>
    /// Scans a form and recurses into its nested forms. Each scan starts from an empty matrix
    /// stack, so transforms from the enclosing content are not applied.
    /// </summary>
    internal bool ScanForm(DraneZo.XForm form)
    {
        DraneZo.Operator[] array = new DraneZo.Operator[form.Contents.Count];
        form.Contents.CopyTo(array, 0);
        bool result = this.ScanOperators(array, this.GetFragments(), this.GetSegments());
        foreach (DraneZo.XForm xform in form.Resources.Forms)
        {
            // A nested form whose BBox equals this form's is not scanned.
            if (!xform.BBox.Equals(form.BBox))
            {
                result &= this.ScanForm(xform);
            }
        }

        return result;
    }

    /// <summary>
    /// Turns segments into closed cells. It collects endpoints and intersections, drops duplicates,
    /// sorts them, lays them into a row and column grid, and tests every corner set.
    /// </summary>
    internal static System.Collections.Generic.List<ShapeStyleBase> BuildCells(System.Collections.Generic.List<IPointSet> lineSegments)
    {
        // The empty case returns early because BuildPointGrid reads points[0].
        if (lineSegments.Count <= 0)
        {
            return new System.Collections.Generic.List<ShapeStyleBase>();
        }

        System.Collections.Generic.List<IMeasurable2> points = PdfTableExtractor.RemoveDuplicatePoints(PdfTableExtractor.CollectPoints(lineSegments));
        PdfTableExtractor.SortPoints(points);
        return PdfTableExtractor.BuildCellsFromGrid(PdfTableExtractor.BuildPointGrid(points), lineSegments);
    }

    /// <summary>
    /// Tries every pair of rows i &lt; k and columns j &lt; l. A cell spanning several grid steps
    /// is produced along with the unit cells inside it, and the cost grows with the fourth power of
    /// the grid size.
    /// </summary>
    internal static System.Collections.Generic.List<ShapeStyleBase> BuildCellsFromGrid(System.Collections.Generic.List<System.Collections.Generic.List<IMeasurable2>> grid, System.Collections.Generic.List<IPointSet> lineSegments)
    {
        System.Collections.Generic.List<ShapeStyleBase> cells = new System.Collections.Generic.List<ShapeStyleBase>();
        for (int i = 0; i < grid.Count; i++)
        {
            for (int j = 0; j < grid[i].Count; j++)
            {
                // Example: a fully lined 3 by 3 point grid gives 3 row pairs times 3 column pairs,
                // which is 9 cells, if WidthMatches accepts the longer spans.
                for (int k = i + 1; k < grid.Count; k++)
                {
                    for (int l = j + 1; l < grid[k].Count; l++)
                    {
                        if (BoolArrays.AllTrue(new bool[]
                        {
                            grid[i][j] != null,
                            grid[k][j] != null,
                            grid[i][l] != null,
                            grid[k][l] != null
                        }) && PdfTableExtractor.IsRectangleClosed(grid, lineSegments, i, j, l, k))
                        {
                            cells.Add(new Quad(grid[k][j], grid[i][l], grid[k][l], grid[i][j], true));
                        }
                    }
                }
            }
        }

        return cells;
    }

    /// <summary>
    /// Checks the four sides, pairing topRow with bottomRow in leftColumn, topRow across both
    /// columns, bottomRow with topRow in rightColumn, and bottomRow across both columns. Each side
    /// is checked with WidthMatches against the segment list, and all four must pass.
    /// </summary>
    private static bool IsRectangleClosed(System.Collections.Generic.IList<System.Collections.Generic.List<IMeasurable2>> grid, System.Collections.Generic.List<IPointSet> lineSegments, int topRow, int leftColumn, int rightColumn, int bottomRow)
    {
        if (grid[topRow][leftColumn].WidthMatches(grid[bottomRow][leftColumn], lineSegments))
        {
            if (grid[topRow][leftColumn].WidthMatches(grid[topRow][rightColumn], lineSegments) && grid[bottomRow][rightColumn].WidthMatches(grid[topRow][rightColumn], lineSegments) && grid[bottomRow][rightColumn].WidthMatches(grid[bottomRow][leftColumn], lineSegments))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Groups sorted points into rows and then aligns the columns. Each column position is the
    /// smallest Width found at that index. A row whose point there lies elsewhere gets a null
    /// inserted, and short rows are padded with null.
    /// </summary>
    internal static System.Collections.Generic.List<System.Collections.Generic.List<IMeasurable2>> BuildPointGrid(System.Collections.Generic.List<IMeasurable2> points)
    {
        System.Collections.Generic.List<System.Collections.Generic.List<IMeasurable2>> grid = new System.Collections.Generic.List<System.Collections.Generic.List<IMeasurable2>>
        {
            new System.Collections.Generic.List<IMeasurable2>
            {
                points[0]
            }
        };
        // A new row starts when Height differs by more than 0.001 from the row's first point, so
        // points of one row must be adjacent after sorting.
        for (int i = 1; i < points.Count; i++)
        {
            if (System.Math.Abs(points[i].Height() - grid[grid.Count - 1][0].Height()) > 0.001)
            {
                grid.Add(new System.Collections.Generic.List<IMeasurable2>
                {
                    points[i]
                });
            }
            else
            {
                grid[grid.Count - 1].Add(points[i]);
            }
        }

        // The maximum row length is re-read each time because inserted nulls lengthen rows.
        // Example: with rows of widths 0, 10, 20 and 0, 20, column 1 has a minimum of 10. The
        // second row's 20 gets a null before it, giving 0, null, 20.
        for (int j = 0; j < PdfTableExtractor.GetMaxRowLength(grid); j++)
        {
            double columnMinimum = PdfTableExtractor.GetColumnMinimum(j, grid);
            for (int k = 0; k < grid.Count; k++)
            {
                if (j < grid[k].Count)
                {
                    if (System.Math.Abs(grid[k][j].Width() - columnMinimum) > 0.001)
                    {
                        grid[k].Insert(j, null);
                    }
                }
                else
                {
                    grid[k].Add(null);
                }
            }
        }

        return grid;
    }

    /// <summary>
    /// Orders points for BuildPointGrid, which needs equal heights to be adjacent. The first pass
    /// swaps whenever FitsWithin reports that the later point belongs first. The second pass swaps
    /// by smaller Width only while IsShorterThan holds.
    /// </summary>
    internal static void SortPoints(System.Collections.Generic.List<IMeasurable2> points)
    {
        for (int i = 0; i < points.Count; i++)
        {
            for (int j = i + 1; j < points.Count; j++)
            {
                if (points[j].FitsWithin(points[i]))
                {
                    IMeasurable2 value = points[i];
                    points[i] = points[j];
                    points[j] = value;
                }
            }
        }

        // For each k, the inner scan stops at the first point for which IsShorterThan fails, so
        // only the run directly after k is reordered.
        for (int k = 0; k < points.Count; k++)
        {
            for (int l = k + 1; l < points.Count; l++)
            {
                if (!points[l].IsShorterThan(points[k]))
                {
                    break;
                }

                if (points[l].Width() < points[k].Width())
                {
                    IMeasurable2 value2 = points[k];
                    points[k] = points[l];
                    points[l] = value2;
                }
            }
        }
    }

    /// <summary>
    /// Keeps the first of each set of points that IsEqualSize reports equal, in input order. Each
    /// point is compared with all kept points, so the cost is quadratic.
    /// </summary>
    internal static System.Collections.Generic.List<IMeasurable2> RemoveDuplicatePoints(System.Collections.Generic.List<IMeasurable2> points)
    {
        System.Collections.Generic.List<IMeasurable2> unique = new System.Collections.Generic.List<IMeasurable2>();
        for (int i = 0; i < points.Count; i++)
        {
            bool found = false;
            for (int j = 0; j < unique.Count; j++)
            {
                if (unique[j].IsEqualSize(points[i]))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                unique.Add(points[i]);
            }
        }

        return unique;
    }

    /// <summary>
    /// Adds both ends of each segment, plus the point ContainsAll writes for each unordered pair
    /// when it returns true. Example: three segments give six endpoints and at most three
    /// intersections.
    /// </summary>
    internal static System.Collections.Generic.List<IMeasurable2> CollectPoints(System.Collections.Generic.List<IPointSet> lineSegments)
    {
        System.Collections.Generic.List<IMeasurable2> points = new System.Collections.Generic.List<IMeasurable2>();
        // A one-element array serves as the output slot, and it is read right after each
        // successful call.
        IMeasurable2[] intersection = new IMeasurable2[1];
        for (int i = 0; i < lineSegments.Count; i++)
        {
            points.Add(lineSegments[i].Origin());
            points.Add(lineSegments[i].Target());
            for (int j = i + 1; j < lineSegments.Count; j++)
            {
                if (lineSegments[i].ContainsAll(lineSegments[j], intersection))
                {
                    points.Add(intersection[0]);
                }
            }
        }

        return points;
    }

    /// <summary>
    /// Gathers stroked or clipped re operators from a form and, recursively, from all of its nested
    /// forms. No transform is applied, and there is no BBox check like ScanForm's.
    /// </summary>
    internal void CollectRectangles(System.Collections.Generic.List<DraneZo.Operators.Re> rectangles, DraneZo.XForm form)
    {
        DraneZo.Operator[] array = new DraneZo.Operator[form.Contents.Count];
        form.Contents.CopyTo(array, 0);
        for (int i = 0; i < array.Length; i++)
        {
            // Only the operator directly after re decides whether it is collected.
            if (array[i] is DraneZo.Operators.Re && (array[i + 1] is DraneZo.Operators.Stroke || array[i + 1] is DraneZo.Operators.EOClip))
            {
                rectangles.Add(array[i] as DraneZo.Operators.Re);
            }
        }

        foreach (DraneZo.XForm innerForm in form.Resources.Forms)
        {
            this.CollectRectangles(rectangles, innerForm);
        }
    }

    /// <summary>
    /// Returns 0 for an empty grid.
    /// </summary>
    private static int GetMaxRowLength(System.Collections.Generic.IList<System.Collections.Generic.List<IMeasurable2>> grid)
    {
        int max = 0;
        for (int i = 0; i < grid.Count; i++)
        {
            if (grid[i].Count > max)
            {
                max = grid[i].Count;
            }
        }

        return max;
    }

    /// <summary>
    /// Seeds the minimum with the Width of the first row that reaches column, then scans rows from
    /// index 1 for a smaller Width there. It returns 0 for an empty grid or when no row reaches the
    /// column. Example: widths 12, 9 and 15 give 9.
    /// </summary>
    private static double GetColumnMinimum(int column, System.Collections.Generic.IList<System.Collections.Generic.List<IMeasurable2>> grid)
    {
        if (grid.Count > 0)
        {
            double minimum = 0.0;
            for (int i = 0; i < grid.Count; i++)
            {
                if (column < grid[i].Count)
                {
                    minimum = grid[i][column].Width();
                    break;
                }
            }

            for (int j = 1; j < grid.Count; j++)
            {
                if (grid[j].Count > column && grid[j][column].Width() < minimum)
                {
                    minimum = grid[j][column].Width();
                }
            }

            return minimum;
        }

        return 0.0;
    }
}
