/*
 * Resamples ARGB pixels by nearest neighbour and hands the result to an inner loader in pieces.
 * The target rectangle comes from MapToSourceRectangle(bounds), and each target pixel takes the
 * pixel of pixelBuffer under its scaled centre. Pieces take the size of a buffer from
 * PixelBufferFactory, trimmed at the right and bottom edges, and the loop stops once the target
 * area's pixel count has been sent.
 */
using ZenviNor;

internal sealed class NearestNeighborResampler : ResizeLoader
{
    public override void Process(ZenviNor.Rectangle bounds, int[] pixelBuffer, Point sourcePoint, Point destPoint)
    {
        var boundsNew = MapToSourceRectangle(bounds);

        // An empty target rectangle sends nothing to the inner loader.
        if (boundsNew.Width > 0 && boundsNew.Height > 0)
        {
            double xRatio = GetInverseScaleX();
            double yRatio = GetInverseScaleY();
            int x = boundsNew.Left;
            int y = boundsNew.Top;
            ClipRegion5 buffer = PixelBufferFactory.CreateBuffer(boundsNew);
            int state = 0;
            int buffSize = boundsNew.Width * boundsNew.Height;
            int srcWidth = bounds.Width;
            Rectangle r1 = buffer.GetBounds();
            int dw = r1.Width;
            Rectangle r2 = buffer.GetBounds();
            int dh = r2.Height;
            int dx = 0, dy = 0;
            int xCoordinate = 0;
            int yCoordinate = 0;
            IPartialArgb32PixelLoader nextLoader = GetInnerLoader();

            while (state < buffSize)
            {
                // Trims the piece to the target's right edge; the trimmed size carries over to
                // later pieces.
                int tmpWidth = x + dx + dw;
                if (tmpWidth > boundsNew.Right)
                {
                    dw -= tmpWidth - boundsNew.Right;
                }

                int tmpHeight = y + dy + dh;
                if (tmpHeight > boundsNew.Bottom)
                {
                    dh -= tmpHeight - boundsNew.Bottom;
                }

                // xCoordinate counts rows and yCoordinate counts columns, despite their names.
                for (xCoordinate = 0; xCoordinate < dh; xCoordinate++)
                {
                    for (yCoordinate = 0; yCoordinate < dw; yCoordinate++)
                    {
                        // Samples at the pixel centre: xRatio 2 and target column 3 give (int)(2 ×
                        // 3.5) = 7, minus bounds.Left, since pixelBuffer is read relative to
                        // bounds with row stride bounds.Width.
                        int i1 = (int)(xRatio * (yCoordinate + x + dx + 0.5)) - bounds.Left;
                        int i2 = (int)(yRatio * (xCoordinate + y + dy + 0.5)) - bounds.Top;
                        int srcPos = i1 + i2 * srcWidth;

                        // The buffer is indexed with the piece width as its row stride, not with
                        // the target width.
                        int dstPos = yCoordinate + xCoordinate * dw;
                        buffer.GetIndices()[dstPos] = pixelBuffer[srcPos];
                    }
                }

                var writeBounds = new Rectangle(x + dx, y + dy, dw, dh);
                nextLoader.Process(writeBounds, buffer.GetIndices(), writeBounds.Location, 
                    new Point(writeBounds.Right, writeBounds.Bottom));
                state += dw * dh;
                // Pieces taller than one row move down by their height. Single-row pieces move
                // right and wrap to the next row once dx reaches the target width, which restores
                // the full buffer width.
                if (dh > 1)
                {
                    dy += dh;
                }
                else
                {
                    dx += dw;
                    if (dx >= boundsNew.Width)
                    {
                        dx = 0;
                        dy++;
                        Rectangle r3 = buffer.GetBounds();
                        dw = r3.Width;
                    }
                }
            }
        }
    }
}
