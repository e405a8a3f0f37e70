using System;

/// <summary>
/// Windowed averaging filter. It keeps running per-channel sums for columns and rows, so each
/// output pixel is a windowed sum scaled by weight &gt;&gt; coeffShift.
/// </summary>
internal class AveragingFilter : PixelRowBuffer
{
    /// <summary>
    /// The radius x
    /// </summary>
    private readonly int radiusX;
    /// <summary>
    /// The radius y
    /// </summary>
    private readonly int radiusY;
    /// <summary>
    /// The weight applied to the summed channels.
    /// </summary>
    private readonly int weight;
    /// <summary>
    /// The shift applied after weighting.
    /// </summary>
    private readonly int coeffShift;

    /// <summary>
    /// For storing the sums of the first rows.
    /// </summary>
    private int[] rowSums;

    /// <summary>
    /// For storing the sums of the first columns.
    /// </summary>
    private int[] colSums;

    public AveragingFilter(int radiusX, int radiusY, int weight1, int coeffShift) : base(new NullOptions())
    {
        this.radiusX = radiusX;
        this.radiusY = radiusY;
        this.weight = weight1;
        this.coeffShift = coeffShift;
    }

    /// <summary>
    /// Gets the row sums.
    /// </summary>
    /// <value>The row sums.</value>
    protected int[] GetRowSums()
    {
        return this.rowSums;
    }

    /// <summary>
    /// Sets the row sums.
    /// </summary>
    /// <param name="value">The value.</param>
    protected void SetRowSums(int[] value)
    {
        this.rowSums = value;
    }

    /// <summary>
    /// Gets the column sums.
    /// </summary>
    /// <value>The column sums.</value>
    protected int[] GetColSums()
    {
        return this.colSums;
    }

    /// <summary>
    /// Sets the column sums.
    /// </summary>
    /// <param name="value">The value.</param>
    protected void SetColSums(int[] value)
    {
        this.colSums = value;
    }

    /// <summary>
    /// Processes the specified source.
    /// </summary>
    /// <param name="rectangle">The source.</param>
    /// <returns>The target.</returns>
    public override ClipRegion5 FitRectangle(ZenviNor.Rectangle rectangle)
    {
        bool bIsFitted = true;
        ClipRegion5 iStartRow;
        ClipRegion5 iStartColumn;
        do
        {
            // 1. alloc memory for storing the first row and column
            SetTarget(PixelBufferFactory.CreateBuffer(rectangle));

            // Sum buffers hold four ints per pixel, one for each channel, hence width << 2. For
            // example, a 100-pixel-wide target needs 400 entries.
            iStartRow = PixelBufferFactory.CreateBuffer(new ZenviNor.Rectangle(
                                              GetTarget().GetBounds().Left,
                                              GetTarget().GetBounds().Top,
                                              GetTarget().GetBounds().Width << 2,
                                              1));

            iStartColumn = PixelBufferFactory.CreateBuffer(new ZenviNor.Rectangle(
                                                 GetTarget().GetBounds().Left,
                                                 GetTarget().GetBounds().Top,
                                                 1,
                                                 GetTarget().GetBounds().Height << 2));

            // Fitted only when both buffers came back at the full requested size. A smaller buffer
            // means the request was clipped.
            bIsFitted = (iStartRow.GetBounds().Width >> 2) == GetTarget().GetBounds().Width && (iStartColumn.GetBounds().Height >> 2) == GetTarget().GetBounds().Height;

            // On failure the height is halved until it is no more than radiusY, and then the width
            // is halved. Once the width drops to radiusX or below, no window fits and null is
            // returned.
            if (bIsFitted == false)
            {
                // shrink the height first, then the width
                if (rectangle.Height > this.radiusY)
                    rectangle.Height = rectangle.Height >> 1;
                else
                {
                    rectangle.Width = rectangle.Width >> 1;
                    if (rectangle.Width <= this.radiusX)
                        return null;
                }
            }
        }
        while (!bIsFitted);

        // The sums are taken only after a fit, so their length matches the final target.
        this.SetRowSums(iStartRow.GetIndices());
        this.SetColSums(iStartColumn.GetIndices());

        return GetTarget();
    }

    /// <summary>
    /// Process the specified filter rows.
    /// </summary>
    /// <param name="rectangle">The filter dimension rectangle.</param>
    /// <param name="srcRow">The array of source pixels</param>
    /// <param name="dstRectangle">The source pixel's rectangle.</param>
    /// <param name="dstOffsetX">The x offset, reference to the source.</param>
    /// <param name="dstOffsetY">The y offset, reference to the source.</param>
    /// <returns>The target.</returns>
    public override ClipRegion5 ApplyAveragingFilter(
        ZenviNor.Rectangle rectangle,
        int[] srcRow,
        ZenviNor.Rectangle dstRectangle,
        int dstOffsetX,
        int dstOffsetY)
    {
        int i,
            j,
            dstW;
        int[] curRow;
        int[] pixelTotal;
        int x;
        int r;
        int g;
        int b;
        int a;
        int startRowIndex;

        int iRadiusX = this.radiusX;
        int iRadiusY = this.radiusY;
        ClipRegion5 iTarget;
        TileScanner rowFilter;
        int iTotal;
        int pixels;
        PixelDeltaAccumulator columnFilter;
        int totalRowBytes;

        // Row sums must be accumulated before the TileScanner is built from them. The column sums
        // and the PixelDeltaAccumulator follow the same order.
        this.AccumulateRowSums(rectangle, srcRow, dstRectangle, dstOffsetX, dstOffsetY, out totalRowBytes);
        rowFilter = new TileScanner(this.GetRowSums(), rectangle, srcRow, dstRectangle, dstOffsetX, dstOffsetY, iRadiusX, iRadiusY);
        this.AccumulateColumnSums(rectangle, srcRow, dstRectangle, dstOffsetX, dstOffsetY, out iTotal);
        columnFilter = new PixelDeltaAccumulator(this.GetColSums(), rectangle, srcRow, dstRectangle, dstOffsetX, dstOffsetY, iRadiusX, iRadiusY);

        dstW = rectangle.Width;

        // pixelTotal is seeded with the per-channel sum of the top-left totalRowBytes by iTotal
        // block, and the first output row starts from it.
        pixelTotal = new int[4];
        curRow = new int[4];

        // the sums of the first block of pixels
        for (i = dstOffsetY; (i < (dstOffsetY + totalRowBytes)); i++)
        {
            startRowIndex = i * dstW;
            for (j = dstOffsetX; j < (dstOffsetX + iTotal); j++)
            {
                pixels = srcRow[j + startRowIndex];
                x = 0;
                // Channels are unpacked from the high byte down. The byte cast keeps only the low
                // 8 bits of each shifted value.
                pixelTotal[x++] += (byte)(pixels >> 24);
                pixelTotal[x++] += (byte)(pixels >> 16);
                pixelTotal[x++] += (byte)(pixels >> 8);
                pixelTotal[x++] += (byte)(pixels);
            }
        }

        iTarget = GetTarget();

        for (i = 0; i < dstRectangle.Height; i++)
        {
            // 1st pass
            //scan row by row
            if (i > 0 && (i + iRadiusY) < (dstRectangle.Height - 1))
            {
                // The window slides down only for inner rows. The first row uses the seed, and
                // rows whose window would pass the last row keep the previous totals.
                columnFilter.AccumulateRow((i - 1), (i - 1 + iRadiusY), ref pixelTotal);
            }

            startRowIndex = i * dstRectangle.Width;
            // Each row slides sideways on a copy, so the row's vertical total stays intact for the
            // next row.
            Array.Copy(pixelTotal, 0, curRow, 0, pixelTotal.Length);

            for (j = 0; j < dstRectangle.Width; j++)
            {
                // 2nd pass
                if (j > 0 && (j + this.radiusX) < (dstRectangle.Width - 1))
                {
                    // The window slides right only for inner columns, as with the rows.
                    rowFilter.AccumulateChannels((j - 1), (j - 1 + iRadiusX), ref curRow);
                }

                // put color back and output
                if (this.coeffShift > 0)
                {
                    // Example: a channel sum of 900 with weight 3 and shift 4 gives 900*3>>4 =
                    // 168. The channels are repacked in the order they were unpacked.
                    r = curRow[0] * this.weight >> this.coeffShift;
                    g = curRow[1] * this.weight >> this.coeffShift;
                    b = curRow[2] * this.weight >> this.coeffShift;
                    a = curRow[3] * this.weight >> this.coeffShift;
                    iTarget.GetIndices()[j + startRowIndex] = (r << 24) | (g << 16) | (b << 8) | a;
                }
                else
                {
                    // With coeffShift zero or below, the source pixel is copied unchanged.
                    iTarget.GetIndices()[j + startRowIndex] = srcRow[j + dstOffsetX + ((i + dstOffsetY) * dstW)];
                }
            }

            rowFilter.ProcessNextRow();
        }

        return iTarget;
    }

    /// <summary>
    /// Pre-process of sum the color
    /// </summary>
    /// <param name="rectangle">The source rectangle.</param>
    /// <param name="srcRow">The source row.</param>
    /// <param name="dstRectangle">The dst rectangle.</param>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="total">The total.</param>
    private void AccumulateRowSums(ZenviNor.Rectangle rectangle, int[] srcRow, ZenviNor.Rectangle dstRectangle, int x, int y, out int total)
    {
        int i,
            j,
            offset,
            z;

        int width = rectangle.Width;

        // radiusY is capped at the destination height, so the pre-sum never reads past the last
        // row. The sums use +=, so the buffers must start at zero.
        total = (this.radiusY < dstRectangle.Height) ? this.radiusY : dstRectangle.Height;
        for (i = 0; i < dstRectangle.Width; i++)
        {
            for (j = 0; j < total; j++)
            {
                // The source is indexed with the source rectangle's width as stride, offset by x
                // and y.
                z = srcRow[i + x + ((j + y)) * width];
                offset = (i << 2);
                this.GetRowSums()[offset++] += (byte)(z >> 24);
                this.GetRowSums()[offset++] += (byte)(z >> 16);
                this.GetRowSums()[offset++] += (byte)(z >> 8);
                this.GetRowSums()[offset++] += (byte)(z);
            }
        }
    }

    /// <summary>
    /// Pre-process of sum the color
    /// </summary>
    /// <param name="rectangle">The source rectangle.</param>
    /// <param name="srcRow">The source row.</param>
    /// <param name="dstRectangle">The dst rectangle.</param>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="total">The total.</param>
    private void AccumulateColumnSums(ZenviNor.Rectangle rectangle, int[] srcRow, ZenviNor.Rectangle dstRectangle, int x, int y, out int total)
    {
        int i,
            j,
            offset,
            z;
        int startRowIndex;
        int width = rectangle.Width;

        // radiusX is capped at the destination width, so the pre-sum never reads past the last
        // column.
        total = (this.radiusX < dstRectangle.Width) ? this.radiusX : dstRectangle.Width;
        for (i = 0; i < dstRectangle.Height; i++)
        {
            // Define start index
            startRowIndex = ((i + y)) * width;
            for (j = 0; j < total; j++)
            {
                z = srcRow[j + x + startRowIndex];
                // Four slots per row, one per channel, in the same order as the row sums.
                offset = i << 2;
                this.GetColSums()[offset++] += (byte)(z >> 24);
                this.GetColSums()[offset++] += (byte)(z >> 16);
                this.GetColSums()[offset++] += (byte)(z >> 8);
                this.GetColSums()[offset++] += (byte)(z);
            }
        }
    }
}
