using SelneNo;

/// <summary>
/// Writes incoming regions with both axes mirrored, either into a pixel array or as eight-byte
/// values into a pixel stream.
/// </summary>
internal sealed class RasterTransposer : SolidFillRasterImage
{
    public RasterTransposer(int width, int height)
        : base(new Size(width, height))
    {
    }

    public override void Process(
        Rectangle intersection,
        int[] rowBytes,
        Point dataPoint,
        Point screenPoint)
    {
        // Only the 64-bit path is implemented.
        throw new System.NotSupportedException();
    }

    public override void Process64(
        Rectangle intersection,
        long[] rowBytes,
        Point dataPoint,
        Point screenPoint)
    {
        var context = new
        {
            dataDimension = this.GetSize2().Height,
            dataWidth = this.GetSize2().Width,
            intersectionWidth = intersection.Width,
            intersectionHeight = intersection.Height,
            intersectionTop = intersection.Top,
            intersectionLeft = intersection.Left,
            destination = this.GetPixelArray()
        };

        if (context.destination != null)
        {
            // Reverse the intersection rectangle from bottom up
            ParallelRunner.ParallelForRange(
                0,
                context.intersectionWidth,
                x =>
                {
                    // Each source column x becomes a destination row counted from the end, so
                    // columns run in parallel without sharing rows.
                    int position = ((context.dataDimension - (x + context.intersectionLeft)) - 1) * context.dataWidth;

                    for (int y = 0; y < context.intersectionHeight; y++)
                    {
                        // Source rows map to destination columns counted from the right edge of
                        // the row.
                        int dataRow = (context.dataWidth - (y + context.intersectionTop)) - 1;
                        context.destination[dataRow + position] = rowBytes[x + (y * context.intersectionWidth)];
                    }
                });
        }
        else
        {
            // Reverse the intersection rectangle from bottom up
            ParallelRunner.ParallelForRange(
                0,
                context.intersectionHeight,
                y =>
                {
                    // The data array is organized in an opposite way,
                    // compared to the target one, thus we need to reverse the
                    // source coordinates
                    int dataRow = (context.dataWidth - (y + context.intersectionTop)) - 1;
                    for (int x = 0; x < context.intersectionWidth; x++)
                    {
                        int targetX = x + context.intersectionLeft;

                        // The data array is organized in an opposite way,
                        // compared to the target one, thus we need to reverse the
                        // source coordinates
                        int dataColumn = (context.dataDimension - targetX) - 1;
                        // Each value takes 8 bytes, so the element index is scaled by 8. For
                        // example, index 3 starts at byte 24.
                        int sourcePosition = (dataRow + (dataColumn * context.dataWidth)) * 0x08;
                        // Seek followed by Write must stay atomic, because parallel rows share one
                        // stream position.
                        lock (this.GetPixelStream())
                        {
                            this.GetPixelStream().Seek(sourcePosition, SeekOrigin.Begin);
                            this.GetPixelStream().Write(System.BitConverter.GetBytes(rowBytes[x + (y * context.intersectionWidth)]), 0, 8);
                        }
                    }
                });
        }
    }
}
