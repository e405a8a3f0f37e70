/*
 * Serves decoded tile data one cell at a time for each component. On the first InsertCell for a
 * component, rows are read from the source into a full-size int or float buffer, the CellRange
 * tree from GetRange is filtered in place node by node, and NextTile picks the first leaf. Each
 * later call advances a column and row cursor across the current leaf's step-aligned grid, moves
 * to the next leaf when that grid is used up, and returns a level describing the cell inside the
 * shared buffer. SetCell does the same but copies the cell into a compact array. A null result
 * ends the component, and OnInvalidate and ResetCache drop the per-component state so the next
 * call starts over.
 */
using System;

internal sealed class ParsedCommand : ProtocolHandlerBase
{
    /// <summary>
    /// Set from GetCellValue(...) == 3 at the start of InsertCell and SetCell; it selects int or
    /// float storage for buffers, levels and copies.
    /// </summary>
    private bool isIntegerData;
    /// <summary>
    /// Range trees per tile and component, built lazily by GetRange; OnInvalidate and ResetCache
    /// leave them in place.
    /// </summary>
    private CellRange[][] tileCache;
    private IExtendedCounterSet source;
    /// <summary>
    /// Reference point for grid alignment, also reported by ItemCount and RowCount; anchors 1 to 3
    /// replace one or both coordinates with 0.
    /// </summary>
    private int originX;
    private int originY;
    private ImageEncoder imageEncoder;
    private GridLayoutLoader gridLoader;
    private SampleTable sampleTable;
    private ChartBuilderEngine chartBuilder;
    /// <summary>
    /// Whole component data for the current tile; null before the first InsertCell and again after
    /// the last cell.
    /// </summary>
    private PixelFormatBase[] buffers;
    /// <summary>
    /// Cell cursor within the current leaf; the column starts at -1 so that the first advance lands
    /// on column 0.
    /// </summary>
    private int[] columnPositions;
    private int[] rowPositions;
    /// <summary>
    /// Holds the current leaf range per component, not the tree root; null when no walk is under
    /// way.
    /// </summary>
    internal CellRange[] rootTiles;
    /// <summary>
    /// Grid of the leaf InsertCell last advanced through, used for its last-column and last-row
    /// checks.
    /// </summary>
    internal GridPoint2 tileGrid;

    public ParsedCommand(IExtendedCounterSet source, DocumentLayoutSet layoutSet, int x, int y) : base(source)
    {
        this.source = source;
        originX = x;
        originY = y;
        imageEncoder = layoutSet.ImageEncoder;
        gridLoader = layoutSet.GridLoader;
        sampleTable = layoutSet.TextBox;
        chartBuilder = layoutSet.ChartBuilder;
        // Skew gives the component count and Release gives the tile count. Per-tile cache rows are
        // allocated here, but their trees are built only on demand.
        int componentCount = ((ICounterSet)source).Skew();
        int tileCount = source.Release();
        rootTiles = new CellRange[componentCount];
        buffers = new PixelFormatBase[componentCount];
        tileCache = new CellRange[tileCount][];
        for (int tile = 0; tile < tileCount; tile++)
        {
            tileCache[tile] = new CellRange[componentCount];
        }
        columnPositions = new int[componentCount];
        rowPositions = new int[componentCount];
    }

    public override int ItemCount()
    {
        return originX;
    }

    public override int RowCount()
    {
        return originY;
    }

    public override int GetIndexOf(int component)
    {
        return StateConstants.StateFinal;
    }

    public override int CountRows(int tile, int component)
    {
        return (int)imageEncoder.GetEntry(tile, component);
    }

    public override int CountColumns(int tile, int component)
    {
        return 0;
    }

    public override ConvolutionBase[] GetRows(int tile, int component)
    {
        return gridLoader.GetPrimaryCells(tile, component);
    }

    public override ConvolutionBase[] GetRowSlice(int tile, int component)
    {
        return gridLoader.GetSecondaryCells(tile, component);
    }

    public override bool IsValidPair(int tile, int component)
    {
        return gridLoader.AllCellsResolved(tile, component);
    }

    public override int GetCellIndex(int component)
    {
        return source.Accumulate(component);
    }

    public override ListLevelBase InsertCell(int component, ListLevelBase level)
    {
        isIntegerData = gridLoader.GetCellValue(tileIndex, component) == 3;

        // First call for this component: the whole buffer is loaded and filtered before any cell
        // is handed out.
        if (buffers[component] == null)
        {
            int width = Measure(tileIndex, component);
            int height = Offset(tileIndex, component);
            PixelFormatBase line;
            if (isIntegerData)
            {
                buffers[component] = new IntRaster(0, 0, width, height);
                line = new IntRaster();
            }
            else
            {
                buffers[component] = new FloatBuffer(0, 0, width, height);
                line = new FloatBuffer();
            }

            object data = buffers[component].Payload();
            int startX = Rotate(component);
            line.Width = startX;
            line.Stride = width;
            line.Dpi = 1;
            int lineY = Skew(component);
            // Each row is fetched through Accumulate with the line's Width set to the start column
            // and Height set to the row. Both are reset on every pass because the object
            // Accumulate returns replaces line. Width items are copied from the line's Alignment
            // into row lineIndex.
            for (int lineIndex = 0; lineIndex < height; lineIndex++, lineY++)
            {
                line.Height = lineY;
                line.Width = startX;
                line = source.Accumulate(line, component);
                Array.Copy((Array)line.Payload(), line.Alignment, (Array)data, lineIndex * width, width);
            }

            // The tree is filtered before the first leaf is chosen, and the cursor is primed at
            // column -1.
            TransformTree(buffers[component], GetRange(tileIndex, component), component);
            rootTiles[component] = NextTile(component);
            columnPositions[component] = -1;
            rowPositions[component] = 0;
        }

        // Advances one cell, wrapping to the next row at tileGrid.X. With a 2 by 1 grid, calls
        // give columns 0 and 1; the third reaches row 1 and moves to the next leaf. A 0 by 0 leaf
        // wraps at once to row 1 and is skipped.
        while (true)
        {
            tileGrid = rootTiles[component].grid;
            columnPositions[component]++;
            if (columnPositions[component] == tileGrid.X)
            {
                columnPositions[component] = 0;
                rowPositions[component]++;
            }

            if (rowPositions[component] < tileGrid.Y)
            {
                break;
            }

            rootTiles[component] = NextTile(component);
            columnPositions[component] = -1;
            rowPositions[component] = 0;

            if (rootTiles[component] == null)
            {
                // No leaves remain, so the buffer is released. With rootTiles also null, the next
                // call reloads and restarts the component.
                buffers[component] = null;
                return null;
            }
        }

        // Anchor 0 keeps the origin, 1 zeroes X, 2 zeroes Y and 3 zeroes both; ComputeGrid uses
        // the same mapping.
        int referenceX = originX;
        int referenceY = originY;
        switch (rootTiles[component].anchor)
        {
            case 0:
                break;
            case 1:
                referenceX = 0;
                break;
            case 2:
                referenceY = 0;
                break;
            case 3:
                referenceX = 0;
                referenceY = 0;
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076506310));
        }

        if (level == null)
        {
            if (isIntegerData)
            {
                level = new IntArrayValue();
            }
            else
            {
                level = new FloatArrayValue2();
            }
        }

        int column = columnPositions[component];
        int row = rowPositions[component];
        CellRange range = rootTiles[component];
        level.textPosition = column;
        level.rowPosition = row;
        level.range = range;

        // firstColumn is the index of the step column that holds the range start. With absX 5,
        // reference 0, stepX 4, offsetX 0 and width 10, it is 1 and the grid has 3 columns: column
        // 0 spans 0 to 3, column 1 spans 3 to 7 and the last spans 7 to 10. These match step
        // boundaries at absolute 8 and 12.
        int firstColumn = (range.absX - referenceX + range.stepX) / range.stepX - 1;
        int firstRow = (range.absY - referenceY + range.stepY) / range.stepY - 1;

        // The first column and row start at the range's own offset, because the range need not
        // begin on a step boundary.
        if (column == 0)
        {
            level.left = range.offsetX;
        }
        else
        {
            level.left = (firstColumn + column) * range.stepX - (range.absX - referenceX) + range.offsetX;
        }

        if (row == 0)
        {
            level.top = range.offsetY;
        }
        else
        {
            level.top = (firstRow + row) * range.stepY - (range.absY - referenceY) + range.offsetY;
        }

        // The last column and row run to the range's end instead of to the next step boundary.
        if (column < tileGrid.X - 1)
        {
            level.width = (firstColumn + column + 1) * range.stepX - (range.absX - referenceX) + range.offsetX - level.left;
        }
        else
        {
            level.width = range.offsetX + range.width - level.left;
        }

        if (row < tileGrid.Y - 1)
        {
            level.height = (firstRow + row + 1) * range.stepY - (range.absY - referenceY) + range.offsetY - level.top;
        }
        else
        {
            level.height = range.offsetY + range.height - level.top;
        }

        level.scale = 1f;
        // Element (r, c) of the cell is read at offset + r * scanWidth + c in the buffer payload.
        level.offset = level.top * buffers[component].Stride + level.left;
        level.scanWidth = buffers[component].Stride;
        level.SetValue(buffers[component].Payload());
        return level;
    }

    public override ListLevelBase SetCell(int component, ListLevelBase level)
    {
        isIntegerData = gridLoader.GetCellValue(tileIndex, component) == 3;

        // The level's previous array is saved before InsertCell replaces the value with the buffer
        // payload. It is reused as the copy target when it holds at least width * height elements.
        object target = null;
        if (level != null)
        {
            target = level.GetValue();
        }

        level = InsertCell(component, level);
        if (level == null)
        {
            return null;
        }

        if (isIntegerData)
        {
            int[] integers = (int[])target;
            if (integers == null || integers.Length < level.width * level.height)
            {
                target = new int[level.width * level.height];
            }
        }
        else
        {
            float[] floats = (float[])target;
            if (floats == null || floats.Length < level.width * level.height)
            {
                target = new float[level.width * level.height];
            }
        }

        // Rows are copied from last to first. With height 3 and width 4, the target indexes are 8,
        // 4 and 0, while the source steps back by scanWidth each time.
        object data = level.GetValue();
        int width = level.width;
        int targetIndex = width * (level.height - 1);
        int sourceIndex = level.offset + (level.height - 1) * level.scanWidth;
        while (targetIndex >= 0)
        {
            Array.Copy((Array)data, sourceIndex, (Array)target, targetIndex, width);
            targetIndex -= width;
            sourceIndex -= level.scanWidth;
        }

        // The level now describes the compact copy, so its offset is 0 and each row is width long.
        level.SetValue(target);
        level.offset = 0;
        level.scanWidth = width;
        return level;
    }

    public override int GetCellSpan(int tile, int component)
    {
        return gridLoader.GetCellValue(tile, component);
    }

    /// <summary>
    /// Returns the leaf after the current one in a depth-first walk that takes children in the
    /// order 3, 2, 1, 0, or null when the walk runs out of nodes.
    /// </summary>
    private CellRange NextTile(int component)
    {
        const int Down = 1;
        const int Up = 0;
        int direction = Down;
        CellRange node = rootTiles[component];

        // With no current leaf, the walk starts at the tree root, which is returned at once when
        // it is not split.
        if (node == null)
        {
            node = GetRange(tileIndex, component);
            if (!node.isSplit)
            {
                return node;
            }
        }

        do
        {
            if (node == null)
            {
                break;
            }

            // From a leaf, the walk moves to its preceding sibling; after child 0 it climbs to the
            // parent and keeps climbing.
            if (!node.isSplit)
            {
                switch (node.childIndex)
                {
                    case 3:
                        node = (CellRange)node.GetParent().GetChild2();
                        direction = Down;
                        continue;
                    case 2:
                        node = (CellRange)node.GetParent().GetChild1();
                        direction = Down;
                        continue;
                    case 1:
                        node = (CellRange)node.GetParent().GetChild0();
                        direction = Down;
                        continue;
                    case 0:
                        node = (CellRange)node.GetParent();
                        direction = Up;
                        continue;
                    default:
                        continue;
                }
            }

            // Descending into a split node always enters child 3 first, and climbing through one
            // repeats the sibling-or-parent step.
            if (node.isSplit)
            {
                if (direction == Down)
                {
                    node = (CellRange)node.GetChild3();
                }
                else if (direction == Up)
                {
                    switch (node.childIndex)
                    {
                        case 3:
                            node = (CellRange)node.GetParent().GetChild2();
                            direction = Down;
                            continue;
                        case 2:
                            node = (CellRange)node.GetParent().GetChild1();
                            direction = Down;
                            continue;
                        case 1:
                            node = (CellRange)node.GetParent().GetChild0();
                            direction = Down;
                            continue;
                        case 0:
                            node = (CellRange)node.GetParent();
                            direction = Up;
                            break;
                        default:
                            continue;
                    }
                }
            }
        }
        while (node != null && node.isSplit);

        return node;
    }

    /// <summary>
    /// Applies the filters to every split node before its children, in the order 3, 2, 1, 0; leaves
    /// are left as they are.
    /// </summary>
    private void TransformTree(PixelFormatBase buffer, CellRange range, int component)
    {
        if (!range.isSplit)
        {
            return;
        }

        ApplyFilters(buffer, range, component);
        TransformTree(buffer, (CellRange)range.GetChild3(), component);
        TransformTree(buffer, (CellRange)range.GetChild2(), component);
        TransformTree(buffer, (CellRange)range.GetChild1(), component);
        TransformTree(buffer, (CellRange)range.GetChild0(), component);
    }

    /// <summary>
    /// Filters a range in place in two passes: first down each column with endColor, then along
    /// each row with startColor. Both passes index the buffer by the row width from Measure.
    /// </summary>
    private void ApplyFilters(PixelFormatBase buffer, CellRange range, int component)
    {
        if (range.width == 0 || range.height == 0)
        {
            return;
        }

        int left = range.offsetX;
        int top = range.offsetY;
        int width = range.width;
        int height = range.height;
        int stride = Measure(tileIndex, component);
        Offset(tileIndex, component);

        if (isIntegerData)
        {
            // A single scratch line of max(width, height) serves both passes.
            int[] line = new int[Math.Max(width, height)];
            int[] pixels = ((IntRaster)buffer).GetPixels();

            for (int column = 0; column < width; column++)
            {
                int start = top * stride + left + column;
                for (int row = 0; row < height; row++)
                {
                    line[row] = pixels[start + row * stride];
                }

                // ApplyForward or ApplyInverse writes to two destinations in the column: one at
                // the top and one k rows down. For height 5, k is 3 when absY is even and 2 when
                // it is odd.
                if (range.absY % 2 == 0)
                {
                    range.endColor.ApplyForward(line, 0, height, 1, pixels, start, stride, pixels, start + (height + 1) / 2 * stride, stride);
                }
                else
                {
                    range.endColor.ApplyInverse(line, 0, height, 1, pixels, start, stride, pixels, start + height / 2 * stride, stride);
                }
            }

            // The row pass reads the values the column pass just wrote; absX parity sets the
            // second destination to (width + 1) / 2 or width / 2 columns in.
            for (int row = 0; row < height; row++)
            {
                int start = (top + row) * stride + left;
                for (int column = 0; column < width; column++)
                {
                    line[column] = pixels[start + column];
                }

                if (range.absX % 2 == 0)
                {
                    range.startColor.ApplyForward(line, 0, width, 1, pixels, start, 1, pixels, start + (width + 1) / 2, 1);
                }
                else
                {
                    range.startColor.ApplyInverse(line, 0, width, 1, pixels, start, 1, pixels, start + width / 2, 1);
                }
            }
            return;
        }

        // The float path repeats the integer path step for step on float samples.
        float[] samplesLine = new float[Math.Max(width, height)];
        float[] samples = ((FloatBuffer)buffer).GetSamples();

        for (int column = 0; column < width; column++)
        {
            int start = top * stride + left + column;
            for (int row = 0; row < height; row++)
            {
                samplesLine[row] = samples[start + row * stride];
            }

            if (range.absY % 2 == 0)
            {
                range.endColor.ApplyForward(samplesLine, 0, height, 1, samples, start, stride, samples, start + (height + 1) / 2 * stride, stride);
            }
            else
            {
                range.endColor.ApplyInverse(samplesLine, 0, height, 1, samples, start, stride, samples, start + height / 2 * stride, stride);
            }
        }

        for (int row = 0; row < height; row++)
        {
            int start = (top + row) * stride + left;
            for (int column = 0; column < width; column++)
            {
                samplesLine[column] = samples[start + column];
            }

            if (range.absX % 2 == 0)
            {
                range.startColor.ApplyForward(samplesLine, 0, width, 1, samples, start, 1, samples, start + (width + 1) / 2, 1);
            }
            else
            {
                range.startColor.ApplyInverse(samplesLine, 0, width, 1, samples, start, 1, samples, start + width / 2, 1);
            }
        }
    }

    /// <summary>
    /// Clears every component's buffer and current leaf after the base call, so the next InsertCell
    /// reloads and restarts; cached range trees are kept.
    /// </summary>
    public override void OnInvalidate(int tile, int component)
    {
        base.OnInvalidate(tile, component);
        if (buffers != null)
        {
            for (int i = buffers.Length - 1; i >= 0; i--)
            {
                buffers[i] = null;
                rootTiles[i] = null;
            }
        }
    }

    /// <summary>
    /// Same per-component reset as OnInvalidate.
    /// </summary>
    public override void ResetCache()
    {
        base.ResetCache();
        if (buffers != null)
        {
            for (int i = buffers.Length - 1; i >= 0; i--)
            {
                buffers[i] = null;
                rootTiles[i] = null;
            }
        }
    }

    /// <summary>
    /// Builds the range tree for a tile and component on first request from Measure, Offset,
    /// Rotate, Skew, CountRows, GetRows and GetRowSlice, then sets its grids. Later calls return
    /// the cached tree.
    /// </summary>
    public override CellRange GetRange(int tile, int component)
    {
        if (tileCache[tile][component] == null)
        {
            CellRange[] ranges = tileCache[tile];
            int index = component;
            int width = Measure(tile, component);
            int height = Offset(tile, component);
            int x = Rotate(component);
            int y = Skew(component);
            int levels = CountRows(tile, component);
            ILayoutMetrics[] primary = GetRows(tile, component);
            ILayoutMetrics[] secondary = GetRowSlice(tile, component);
            ranges[index] = new CellRange(width, height, x, y, levels, primary, secondary);
            ComputeGrid(tile, component, tileCache[tile][component]);
        }
        return tileCache[tile][component];
    }

    /// <summary>
    /// Recurses to the leaves and gives each one its step size and its grid of step-aligned columns
    /// and rows.
    /// </summary>
    private void ComputeGrid(int tile, int component, BlockInfo block)
    {
        int stepWidth = sampleTable.GetWidth((byte)3, tile, component);
        int stepHeight = sampleTable.GetHeight((byte)3, tile, component);

        if (!block.isSplit)
        {
            int precinctWidth = chartBuilder.GetPrecinctWidth(tile, component, block.level);
            int precinctHeight = chartBuilder.GetPrecinctHeight(tile, component, block.level);

            // When the precinct sizes are not both 65535, each step is the smaller power of two,
            // and at levels other than 0 the precinct exponent is reduced by one. If Log2 gives 6
            // for the step width and 5 for the precinct width, stepX is 32 at level 0 and 16
            // elsewhere.
            if (precinctWidth != 65535 || precinctHeight != 65535)
            {
                int precinctWidthLog = MathUtil2.Log2(precinctWidth);
                int precinctHeightLog = MathUtil2.Log2(precinctHeight);
                int stepWidthLog = MathUtil2.Log2(stepWidth);
                int stepHeightLog = MathUtil2.Log2(stepHeight);

                if (block.level == 0)
                {
                    block.stepX = stepWidthLog < precinctWidthLog ? 1 << stepWidthLog : 1 << precinctWidthLog;
                    block.stepY = stepHeightLog < precinctHeightLog ? 1 << stepHeightLog : 1 << precinctHeightLog;
                }
                else
                {
                    block.stepX = stepWidthLog < precinctWidthLog - 1 ? 1 << stepWidthLog : 1 << (precinctWidthLog - 1);
                    block.stepY = stepHeightLog < precinctHeightLog - 1 ? 1 << stepHeightLog : 1 << (precinctHeightLog - 1);
                }
            }
            else
            {
                block.stepX = stepWidth;
                block.stepY = stepHeight;
            }

            if (block.grid == null)
            {
                block.grid = new GridPoint2();
            }

            if (block.width != 0 && block.height != 0)
            {
                int referenceX = originX;
                int referenceY = originY;
                switch (block.anchor)
                {
                    case 0:
                        break;
                    case 1:
                        referenceX = 0;
                        break;
                    case 2:
                        referenceY = 0;
                        break;
                    case 3:
                        referenceX = 0;
                        referenceY = 0;
                        break;
                    default:
                        throw new InvalidOperationException(StringTable2.Lookup(-2076506310));
                }

                // A range that starts before its reference point is rejected with
                // ArgumentException.
                if (block.absX - referenceX < 0 || block.absY - referenceY < 0)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2076506330));
                }

                // Counts the step columns the range touches. With absX 5, reference 0, stepX 4 and
                // width 10, span is 9 and the count is 18 / 4 - (9 / 4 - 1) = 4 - 1 = 3.
                int span = block.absX - referenceX + block.stepX;
                block.grid.X = (span + block.width - 1) / block.stepX - (span / block.stepX - 1);
                span = block.absY - referenceY + block.stepY;
                block.grid.Y = (span + block.height - 1) / block.stepY - (span / block.stepY - 1);
                return;
            }

            // An empty leaf gets a 0 by 0 grid, which InsertCell skips.
            block.grid.Y = 0;
            block.grid.X = 0;
            return;
        }

        ComputeGrid(tile, component, block.GetChild0());
        ComputeGrid(tile, component, block.GetChild1());
        ComputeGrid(tile, component, block.GetChild2());
        ComputeGrid(tile, component, block.GetChild3());
    }
}
