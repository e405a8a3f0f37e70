using ZenviNor;

/// <summary>
/// Advances a vertical window over the destination one row per call, passing pairs of pixels that
/// are blurHeight rows apart to the delta accumulator.
/// </summary>
internal sealed class TileScanner : ArgbDeltaHelper
{
    private int destX;
    private int destY;
    private int sourceWidth;
    private int blurWidth;
    private int blurHeight;
    private int[] dest;
    private int currentRow;
    private int[] source;
    private Rectangle destBounds;

    public TileScanner(int[] source, Rectangle sourceBounds, int[] dest, Rectangle destBounds, int destX, int destY, int blurWidth, int blurHeight)
    {
        this.source = source;
        this.dest = dest;
        this.destBounds = destBounds;
        this.blurWidth = blurWidth;
        this.blurHeight = blurHeight;
        // The row counter starts at the first row of destBounds; rows are offset by destY when
        // indexing.
        currentRow = 0;
        sourceWidth = sourceBounds.Width;
        this.destX = destX;
        this.destY = destY;
    }

    public void ProcessNextRow()
    {
        // Processing stops once the second row of the pair would reach destBounds.Height; the
        // counter is relative to the top of destBounds.
        if (currentRow + blurHeight >= destBounds.Height)
            return;

        var bufferTarget = dest;
        var bufferSource = source;
        // The row index uses the source width as the stride for the destination buffer, so both
        // arrays are assumed to share that row width.
        int destRowIndex = (currentRow + destY) * sourceWidth + destX;
        for (int x = 0, w = destBounds.Width; x < w; x++)
        {
            int dest1Index = x + destRowIndex;
            int dest2Index = dest1Index + blurHeight * sourceWidth;

            var pixelA = bufferTarget[dest1Index];
            var pixelB = bufferTarget[dest2Index];
            ArgbDeltaHelper.AccumulateArgbDelta(pixelA, pixelB, bufferSource, x);
        }
        currentRow++;
    }

    /// <summary>
    /// Channels are stored four ints per pixel. The loop adds new minus old for each channel to the
    /// running totals.
    /// </summary>
    public void AccumulateChannels(int oldIdx, int newIdx, ref int[] totals)
    {
        var values = source;
        for (var i = 0; i < 4; i++)
        {
            var diff = values[i + (newIdx << 2)] - values[i + (oldIdx << 2)];
            if (diff != 0)
                totals[i] += diff;
        }
    }
}
