/// <summary>
/// Turns a one-bit bitmap into filled rectangles on a drawable. TraceBitmap scans each row for runs
/// of adjacent set bits, and AddRectangle appends each run to the drawable's node list as a closed
/// four-corner figure scaled by scale. A run is flushed at a clear bit and at the end of every row,
/// so no run spans two rows.
/// </summary>
internal sealed class BitmapPathTracer
{
    private Drawable drawable = null;
    private double scale = 0.0;

    public BitmapPathTracer(Drawable drawable, double scale)
    {
        this.drawable = drawable;
        this.scale = scale;
    }

    public void TraceBitmap(EntryCatalog.MonoBitmapData bitmap)
    {
        BitmapPathTracer.TraceRun run = BitmapPathTracer.TraceRun.Empty;
        for (int y = 0; y < bitmap.baml(); y++)
        {
            for (int x = 0; x < bitmap.bamj(); x++)
            {
                // Bits are packed row after row with no row padding, most significant bit first.
                // Example: x 3, y 1 and a row width of 10 give bit 13, byte 1, offset 5 and mask
                // 0x04.
                int bitIndex = y * bitmap.bamj() + x;
                int byteIndex = (int)(bitIndex / 8.0);
                int bitOffset = bitIndex - byteIndex * 8;
                bool isSet = (bitmap.bakt()[byteIndex] & (1 << 7 - bitOffset)) != 0;
                if (isSet)
                {
                    if (run.IsEmpty())
                    {
                        run = new BitmapPathTracer.TraceRun(x, y);
                    }
                    else
                    {
                        run.EndX += 1;
                    }
                }
                else if (!run.IsEmpty())
                {
                    this.AddRectangle(bitmap, run);
                    run = BitmapPathTracer.TraceRun.Empty;
                }
            }
            if (!run.IsEmpty())
            {
                this.AddRectangle(bitmap, run);
                run = BitmapPathTracer.TraceRun.Empty;
            }
        }
    }

    private void AddRectangle(EntryCatalog.MonoBitmapData bitmap, BitmapPathTracer.TraceRun run)
    {
        // Example: a run from StartX 2 to EndX 4 with scale 1 and bamn() 0 spans 2 to 5, because
        // the right corners sit at right + scale and so cover the last pixel's full width. top
        // reduces to (bamp() - Y) * scale.
        double left = (run.StartX + bitmap.bamn()) * this.scale;
        double right = (run.EndX + bitmap.bamn()) * this.scale;
        double top = (bitmap.baml() - run.Y - (bitmap.baml() - bitmap.bamp())) * this.scale;
        this.drawable.GetNodes().cfbw().Add(new Point2D(left, top));
        this.drawable.GetNodes().cfbw().Add(new MutablePoint(left, top + this.scale));
        this.drawable.GetNodes().cfbw().Add(new MutablePoint(right + this.scale, top + this.scale));
        this.drawable.GetNodes().cfbw().Add(new MutablePoint(right + this.scale, top));
        this.drawable.GetNodes().cfbw().Add(new ClosePathSegment(left, top));
    }

    private struct TraceRun
    {
        public int StartX;
        public int EndX;
        public int Y;

        public TraceRun(int x, int y)
        {
            this.StartX = (this.EndX = x);
            this.Y = y;
        }

        public static BitmapPathTracer.TraceRun Empty = new BitmapPathTracer.TraceRun(-1, -1);

        public bool IsEmpty()
        {
            return this.StartX == BitmapPathTracer.TraceRun.Empty.StartX && this.Y == BitmapPathTracer.TraceRun.Empty.Y;
        }
    }
}
