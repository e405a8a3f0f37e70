/*
 * Builds a map per channel, the size of the block, where cells covered by that channel's layers
 * (mask bitmaps, rectangles or circles) hold the given value and all other cells hold zero; it
 * then serves rectangular reads from the map. HitTest builds a channel's map through MarkRange
 * when the base class's marked flag is unset, then copies the requested region out of it. For
 * composite blocks MarkRange also runs Dilate, a row-then-column maximum filter that recurses into
 * the four sub-blocks. The even, odd and line buffers are shared by all channels.
 */
using System;

internal sealed class MorphologyFilter : SegmentWalker
{
    /// <summary>
    /// Gives the placement used for masked layers; each layer mask must match its width and height
    /// or MarkRange throws.
    /// </summary>
    private DefaultOptions6 mask;
    /// <summary>
    /// One row-major map of block width times height per channel, reallocated only when too small,
    /// otherwise zeroed and reused.
    /// </summary>
    private int[][] channelMaps;
    /// <summary>
    /// Window maxima for the even-parity samples of one row or column in Dilate; (maxSide + 1) / 2
    /// entries cover the largest sample count of either parity.
    /// </summary>
    private int[] evenMax;
    /// <summary>
    /// Odd-parity counterpart of evenMax.
    /// </summary>
    private int[] oddMax;
    /// <summary>
    /// One row or column of the map with zero padding on both sides, so windows at the edges read
    /// zeros.
    /// </summary>
    private int[] lineBuffer;
    /// <summary>
    /// Set while marking when a layer reaches the block; a mask counts only if it marks at least
    /// one pixel.
    /// </summary>
    private bool hasContent;
    /// <summary>
    /// Keeps hasContent per channel so HitTest can report an empty channel without copying.
    /// </summary>
    private bool[] channelHasContent;

    public MorphologyFilter(LayerItem[] items, int channelCount, DefaultOptions6 mask) : base(items, channelCount)
    {
        channelMaps = new int[channelCount][];
        channelHasContent = new bool[channelCount];
        this.mask = mask;
    }

    /// <summary>
    /// The raster names a region of the block: Width and Height are its start column and row,
    /// Stride its width and Dpi its row count, and Payload receives the copy. Example: block width
    /// 10, start (2,3), width 4 and two rows give a first source index of (3+2-1)*10+2+4-1 = 45, so
    /// map[42..45] goes to pixels[4..7], then map[32..35] to pixels[0..3].
    /// </summary>
    public override bool HitTest(IntRaster raster, BlockInfo block, int value, int channel)
    {
        int rowWidth, rowCount, targetIndex, row;
        int sourceIndex, col;
        int left = raster.Width;
        int top = raster.Height;
        rowWidth = raster.Stride;
        rowCount = raster.Dpi;
        int blockWidth = block.Width;

        int[] pixels = (int[])raster.Payload();
        // While the channel stays marked, later calls copy from the map built here, whatever value
        // they pass.
        if (!marked[channel])
        {
            MarkRange(block, value, channel);
            marked[channel] = true;
        }
        // Returns false without writing the payload when no layer reached the block.
        if (!channelHasContent[channel]) return false;
        int[] map = channelMaps[channel];

        sourceIndex = (top + rowCount - 1) * blockWidth + left + rowWidth - 1;
        targetIndex = rowWidth * rowCount - 1;
        // Moves from just before the copied row's start to the end of the same span one row up.
        int skip = blockWidth - rowWidth;

        for (row = rowCount; row > 0; row--)
        {
            col = rowWidth;
            while (col > 0)
            {
                pixels[targetIndex] = map[sourceIndex];
                col--;
                sourceIndex--;
                targetIndex--;
            }
            sourceIndex -= skip;
        }
        return true;
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2076516108);
    }

    /// <summary>
    /// Rebuilds the channel's map from scratch: cells covered by any layer on this channel get
    /// value and all others are zero. Layers are visited from last to first, but since each writes
    /// the same value the order does not change the result.
    /// </summary>
    public override void MarkRange(BlockInfo block, int value, int channel)
    {
        int left, top, index, width, height, right, bottom, col;

        LayerItem[] items = layers;

        int originX = block.X;
        int originY = block.Y;
        width = block.Width;
        height = block.Height;

        // The longer side sizes the per-line buffers that Dilate uses for both rows and columns.
        int maxSide = width > height ? width : height;
        int[] map;
        if (channelMaps[channel] == null || channelMaps[channel].Length < (width * height))
        {
            channelMaps[channel] = new int[(width * height)];
            map = channelMaps[channel];
        }
        else
        {
            map = channelMaps[channel];
            // Clear
            for (int xx = 0; xx < (width * height); xx++)
            {
                map[xx] = 0;
            }
        }

        if (evenMax == null || evenMax.Length < ((maxSide + 1) / 2))
        {
            evenMax = new int[(maxSide + 1) / 2];
        }
        if (oddMax == null || oddMax.Length < ((maxSide + 1) / 2))
        {
            oddMax = new int[(maxSide + 1) / 2];
        }

        hasContent = false;

        int rowLength;
        int fill;
        ColorTable layerMask;
        int hits, rowSkip, skipX, skipY, centerX, centerY, radius;

        int layerIndex;

        for (layerIndex = items.Length - 1; layerIndex >= 0; layerIndex--)
        {
            if (items[layerIndex].Channel == channel)
            {
                fill = value;
                // A masked layer takes its placement from the filter's mask and its pixels from
                // the layer's own mask table.
                if (items[layerIndex].HasMask)
                {
                    layerMask = items[layerIndex].Mask;
                    if (mask.GetWidth() != layerMask.GetWidth() || mask.GetHeight() != layerMask.GetHeight())
                    {
                        throw new ArgumentException(StringTable2.Lookup(-2076515582));
                    }
                    left = mask.GetLeft();
                    top = mask.GetTop();
                    right = left + mask.GetWidth() - 1;
                    bottom = top + mask.GetHeight() - 1;
                    // Layers whose mask rectangle lies wholly outside the block are skipped.
                    if (left <= originX + width && top <= originY + height && right >= originX && bottom >= originY)
                    {
                        left -= originX;
                        right -= originX;
                        top -= originY;
                        bottom -= originY;
                        skipX = 0;
                        skipY = 0;
                        // When the mask starts left of or above the block, the clipped amount
                        // becomes the offset into the mask row that is read below.
                        if (left < 0) { skipX = -left; left = 0; }
                        if (top < 0) { skipY = -top; top = 0; }

                        // The span is clipped by the block's right and bottom edges, e.g. width 8,
                        // left 5, right 10 gives 8 - 5 = 3 columns.
                        int spanX = (right > width - 1) ? width - left : right + 1 - left;
                        int spanY = (bottom > height - 1) ? height - top : bottom + 1 - top;

                        // Mask rows are requested one at a time: Width is the start column in the
                        // mask, Stride the span, Dpi one row, and Height is set per row below.
                        IntRaster raster = new IntRaster();
                        // Mask pixels equal to the negated transparent value are left unmarked;
                        // every other pixel is marked.
                        int transparent = -ColorTable.Transparent;
                        hits = 0;
                        raster.Width = skipX;
                        raster.Stride = spanX;
                        raster.Dpi = 1;

                        // Starts at the last cell of the clipped area and walks backward, from
                        // bottom row to top, matching the mask row read for each map row.
                        index = (top + spanY - 1) * width + left + spanX - 1;
                        rowLength = spanX;
                        rowSkip = width - rowLength;

                        for (int ii = spanY; ii > 0; ii--)
                        {
                            // Picks the mask row for this map row, counting up from the bottom of
                            // the clipped span.
                            raster.Height = skipY + ii - 1;
                            raster = (IntRaster)layerMask.ReadRegion(raster, 0);
                            int[] pixels = raster.GetPixels();
                            col = rowLength;
                            while (col > 0)
                            {
                                if (pixels[col - 1] != transparent)
                                {
                                    map[index] = fill;
                                    hits++;
                                }
                                col--;
                                index--;
                            }
                            index -= rowSkip;
                        }

                        // Only a mask that marked at least one pixel counts as content.
                        if (hits != 0)
                        {
                            hasContent = true;
                        }
                    }
                }
                else if (items[layerIndex].IsRectangle)
                {
                    left = items[layerIndex].Left;
                    top = items[layerIndex].Top;
                    right = items[layerIndex].Width + left - 1;
                    bottom = items[layerIndex].Height + top - 1;

                    // The overlap test uses strict less-than on the block's right and bottom
                    // bounds, so a rectangle that starts exactly at either edge is skipped.
                    if (left < originX + width && top < originY + height && right >= originX && bottom >= originY)
                    {
                        // Overlap alone sets hasContent, before any cell is written.
                        hasContent = true;
                        left -= originX;
                        right -= originX;
                        top -= originY;
                        bottom -= originY;
                        left = left < 0 ? 0 : left;
                        top = top < 0 ? 0 : top;
                        int spanX = (right > width - 1) ? width - left : right + 1 - left;
                        int spanY = (bottom > height - 1) ? height - top : bottom + 1 - top;
                        index = (top + spanY - 1) * width + left + spanX - 1;
                        rowLength = spanX;
                        rowSkip = width - rowLength;
                        for (int ii = spanY; ii > 0; ii--)
                        {
                            col = rowLength;
                            while (col > 0)
                            {
                                map[index] = fill;
                                col--;
                                index--;
                            }
                            index -= rowSkip;
                        }
                    }
                }
                else
                {
                    // Every cell of the block is tested and marked when its squared distance from
                    // the centre is strictly below radius squared. Radius 2 marks the centre and
                    // its eight neighbours (squared distances 0, 1 and 2) but not cells two steps
                    // away (4).
                    centerX = items[layerIndex].CenterX - originX;
                    centerY = items[layerIndex].CenterY - originY;
                    radius = items[layerIndex].Radius;
                    index = (height * width) - 1;
                    for (int ii = height - 1; ii >= 0; ii--)
                    {
                        col = width - 1;
                        while (col >= 0)
                        {
                            int dx = (col - centerX);
                            int dy = (ii - centerY);
                            if ((dx * dx + dy * dy) < (radius * radius))
                            {
                                map[index] = fill;
                                hasContent = true;
                            }
                            col--;
                            index--;
                        }
                    }
                }
            }
        }

        // Dilation runs only for composite blocks; lineBuffer is sized to the longer side plus the
        // largest before-plus-after sum from either direction's metrics.
        if (block.IsComposite)
        {
            ILayoutMetrics vertical = block.GetVerticalMetrics();
            ILayoutMetrics horizontal = block.GetHorizontalMetrics();
            int verticalEven = vertical.GetMargin() + vertical.GetOffset();
            int verticalOdd = vertical.GetIndent() + vertical.GetSpacing();
            int horizontalEven = horizontal.GetMargin() + horizontal.GetOffset();
            int horizontalOdd = horizontal.GetIndent() + horizontal.GetSpacing();
            verticalEven = verticalEven > verticalOdd ? verticalEven : verticalOdd;
            horizontalEven = horizontalEven > horizontalOdd ? horizontalEven : horizontalOdd;
            verticalEven = verticalEven > horizontalEven ? verticalEven : horizontalEven;
            lineBuffer = new int[maxSide + verticalEven];
            if (hasContent)
            {
                Dilate(block, width, height, channel);
            }
        }
        // Stored for every block, composite or not.
        channelHasContent[channel] = hasContent;
    }

    /// <summary>
    /// Runs two separable maximum passes over this block's part of the map, rows first, then
    /// columns. Samples are split by the parity of their absolute coordinate: even ones use a
    /// window from margin before to offset after, odd ones from indent before to spacing after.
    /// Each running maximum starts at 0, so a window of negative values yields 0. Results are
    /// written back with the even half first and the odd half after. Non-composite blocks return at
    /// once, which ends the recursion.
    /// </summary>
    private void Dilate(BlockInfo block, int stride, int rows, int channel)
    {
        // OffsetX and OffsetY place this block, which may be nested, inside the map whose row
        // length is stride.
        int offsetX = block.OffsetX;
        int offsetY = block.OffsetY;
        int blockWidth = block.Width;
        int blockHeight = block.Height;
        int best = 0;
        int[] map = channelMaps[channel];
        int[] even = evenMax;
        int[] odd = oddMax;
        int[] line = lineBuffer;
        if (!block.IsComposite)
        {
            return;
        }

        ILayoutMetrics metrics = block.GetHorizontalMetrics();
        int evenBefore = metrics.GetMargin();
        int oddBefore = metrics.GetIndent();
        int evenAfter = metrics.GetOffset();
        int oddAfter = metrics.GetSpacing();
        int evenWindow = evenBefore + evenAfter + 1;
        int oddWindow = oddBefore + oddAfter + 1;
        // Parity of the block's first column decides whether local column 0 is an even or an odd
        // sample.
        int parity = block.X % 2;
        int evenLast, oddLast;
        // These are the last sample index for each parity. Example: width 5 with an even X gives
        // three even samples (0..2) and two odd ones (0..1); an odd X swaps the counts; an even
        // width gives width / 2 of each.
        if (block.Width % 2 == 0)
        {
            evenLast = blockWidth / 2 - 1;
            oddLast = evenLast;
        }
        else if (parity == 0)
        {
            evenLast = (blockWidth + 1) / 2 - 1;
            oddLast = blockWidth / 2 - 1;
        }
        else
        {
            oddLast = (blockWidth + 1) / 2 - 1;
            evenLast = blockWidth / 2 - 1;
        }
        // Padding on each side is the larger reach of the two parities, so both sets of windows
        // fit.
        int lead = evenBefore > oddBefore ? evenBefore : oddBefore;
        int trail = evenAfter > oddAfter ? evenAfter : oddAfter;
        // Padding is zeroed once per pass; the copy of each line writes only the middle, so the
        // padding stays zero.
        for (int k = lead - 1; k >= 0; k--)
        {
            line[k] = 0;
        }
        for (int k = lead + blockWidth - 1 + trail; k >= blockWidth; k--)
        {
            line[k] = 0;
        }

        // Starts one row below the block's last row; the loop steps up a row before copying, so
        // the bottom row is handled first.
        int rowEnd = (offsetY + blockHeight) * stride + offsetX + blockWidth - 1;
        for (int r = blockHeight - 1; r >= 0; r--)
        {
            rowEnd -= stride;
            int source = rowEnd;
            int target = blockWidth - 1 + lead;
            for (int k = blockWidth; k > 0; k--)
            {
                line[target] = map[source];
                source--;
                target--;
            }

            // The window for even sample k ends at line position lead + parity + 2k + evenAfter
            // and runs back evenWindow cells, covering evenBefore cells before the sample through
            // evenAfter cells after it.
            int end = lead + parity + 2 * evenLast + evenAfter;
            for (int k = evenLast; k >= 0; k--)
            {
                target = end;
                for (int w = evenWindow; w > 0; w--)
                {
                    if (line[target] > best)
                    {
                        best = line[target];
                    }
                    target--;
                }
                even[k] = best;
                best = 0;
                end -= 2;
            }

            // Odd sample k sits at local column 1 - parity + 2k.
            end = lead - parity + 2 * oddLast + 1 + oddAfter;
            for (int k = oddLast; k >= 0; k--)
            {
                target = end;
                for (int w = oddWindow; w > 0; w--)
                {
                    if (line[target] > best)
                    {
                        best = line[target];
                    }
                    target--;
                }
                odd[k] = best;
                best = 0;
                end -= 2;
            }

            // Writes back in place from the row's end: odd results fill the last oddLast + 1 cells
            // and even results the cells before them, so the row becomes an even half followed by
            // an odd half.
            source = rowEnd;
            for (int k = oddLast; k >= 0; k--)
            {
                map[source] = odd[k];
                source--;
            }
            for (int k = evenLast; k >= 0; k--)
            {
                map[source] = even[k];
                source--;
            }
        }

        // The column pass repeats the same steps with the vertical metrics, the parity of block.Y
        // and a step of stride between cells; it reads the output of the row pass, so the order
        // matters.
        metrics = block.GetVerticalMetrics();
        evenBefore = metrics.GetMargin();
        oddBefore = metrics.GetIndent();
        evenAfter = metrics.GetOffset();
        oddAfter = metrics.GetSpacing();
        evenWindow = evenBefore + evenAfter + 1;
        oddWindow = oddBefore + oddAfter + 1;
        parity = block.Y % 2;
        if (block.Height % 2 == 0)
        {
            evenLast = blockHeight / 2 - 1;
            oddLast = evenLast;
        }
        else if (parity == 0)
        {
            evenLast = (blockHeight + 1) / 2 - 1;
            oddLast = blockHeight / 2 - 1;
        }
        else
        {
            oddLast = (blockHeight + 1) / 2 - 1;
            evenLast = blockHeight / 2 - 1;
        }
        lead = evenBefore > oddBefore ? evenBefore : oddBefore;
        trail = evenAfter > oddAfter ? evenAfter : oddAfter;
        for (int k = lead - 1; k >= 0; k--)
        {
            line[k] = 0;
        }
        for (int k = lead + blockHeight - 1 + trail; k >= blockHeight; k--)
        {
            line[k] = 0;
        }

        // Starts one past the last column of the block's bottom row; each iteration steps left
        // before copying.
        int columnEnd = (offsetY + blockHeight - 1) * stride + offsetX + blockWidth;
        for (int c = blockWidth - 1; c >= 0; c--)
        {
            columnEnd--;
            int source = columnEnd;
            int target = blockHeight - 1 + lead;
            for (int k = blockHeight; k > 0; k--)
            {
                line[target] = map[source];
                source -= stride;
                target--;
            }

            int end = lead + parity + 2 * evenLast + evenAfter;
            for (int k = evenLast; k >= 0; k--)
            {
                target = end;
                for (int w = evenWindow; w > 0; w--)
                {
                    if (line[target] > best)
                    {
                        best = line[target];
                    }
                    target--;
                }
                even[k] = best;
                best = 0;
                end -= 2;
            }

            end = lead - parity + 2 * oddLast + 1 + oddAfter;
            for (int k = oddLast; k >= 0; k--)
            {
                target = end;
                for (int w = oddWindow; w > 0; w--)
                {
                    if (line[target] > best)
                    {
                        best = line[target];
                    }
                    target--;
                }
                odd[k] = best;
                best = 0;
                end -= 2;
            }

            // Even results end up in the upper part of the column and odd results below them.
            source = columnEnd;
            for (int k = oddLast; k >= 0; k--)
            {
                map[source] = odd[k];
                source -= stride;
            }
            for (int k = evenLast; k >= 0; k--)
            {
                map[source] = even[k];
                source -= stride;
            }
        }

        // Each quadrant is then dilated in turn with the same map and stride.
        if (block.IsComposite)
        {
            Dilate(block.GetBottomRight(), stride, rows, channel);
            Dilate(block.GetBottomLeft(), stride, rows, channel);
            Dilate(block.GetTopRight(), stride, rows, channel);
            Dilate(block.GetTopLeft(), stride, rows, channel);
        }
    }
}
