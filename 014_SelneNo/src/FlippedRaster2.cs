/// <summary>
/// Raster whose Process64 writes each incoming 64-bit pixel to a transposed, mirrored position:
/// absolute source column x lands on target row sourceHeight-1-x and absolute source row y on
/// target column y. Process64 fills a FlipState with the region, offsets and target, then runs it
/// in parallel, by column into the in-memory pixel array when one exists, otherwise by row into the
/// pixel stream. The 32-bit Process is not supported and always throws.
/// </summary>
internal sealed class FlippedRaster2 : SolidFillRasterImage
{
    public FlippedRaster2(int width, int height)
        : base(new SelneNo.Size(width, height))
    {
    }

    public override void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        throw new System.NotSupportedException();
    }

    public override void Process64(SelneNo.Rectangle rectangle, long[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        FlippedRaster2.FlipState flipState = new FlippedRaster2.FlipState();
        flipState.sourceValues = pixels;
        flipState.owner = this;
        flipState.sourceHeight = GetSize2().Height;
        flipState.sourceWidth = GetSize2().Width;
        flipState.regionWidth = rectangle.Width;
        flipState.regionHeight = rectangle.Height;
        flipState.offsetY = rectangle.Top;
        flipState.offsetX = rectangle.Left;
        flipState.targetValues = GetPixelArray();
        if (flipState.targetValues != null)
        {
            ParallelRunner.ParallelForRange(0, flipState.regionWidth, new Action1<int>(flipState.CopyColumn));
            return;
        }

        ParallelRunner.ParallelForRange(0, flipState.regionHeight, new Action1<int>(flipState.CopyRow));
    }

    private sealed class FlipState
    {
        public int sourceHeight;
        public int offsetX;
        public int sourceWidth;
        public int offsetY;
        public System.Collections.Generic.IList<long> targetValues;
        public long[] sourceValues;
        public int regionWidth;
        public int regionHeight;
        public FlippedRaster2 owner;

        public FlipState()
        {
        }

        internal void CopyColumn(int column)
        {
            // Example: sourceHeight 4, sourceWidth 3, offsetX 0 and column 0 give a row start of
            // (4-0-1)*3 = 9, so region row 1 with offsetY 0 is written to index 10.
            int rowStart = (sourceHeight - (column + offsetX) - 1) * sourceWidth;
            for (int row = 0; row < regionHeight; row++)
            {
                int targetColumn = row + offsetY;
                targetValues[targetColumn + rowStart] = sourceValues[column + row * regionWidth];
            }
        }

        internal void CopyRow(int row)
        {
            int column;
            int targetColumn = row + offsetY;
            int sourceStart = row * regionWidth;
            for (column = 0; column < regionWidth; column++)
            {
                int rowStart = (sourceHeight - (column + offsetX) - 1) * sourceWidth;
                int position = (targetColumn + rowStart) * 8;
                // Parallel rows share one stream and its seek position, so each seek and write
                // pair is done under a lock on the stream; each value takes 8 bytes, hence the
                // position is scaled by 8.
                lock (owner.GetPixelStream())
                {
                    owner.GetPixelStream().Seek(position, SelneNo.SeekOrigin.Begin);
                    owner.GetPixelStream().Write(System.BitConverter.GetBytes(sourceValues[sourceStart + column]), 0, 8);
                }
            }
        }
    }
}
