internal sealed partial class RegionTracer
{
    /// <summary>
    /// Shapes are added to canvas.aeyj().aefn(), and scale is the size of one bitmap pixel in
    /// output units.
    /// </summary>
    private Canvas canvas;
    private double scale;

    private partial struct RunSpan
    {
        public int StartX;
        public int EndX;
        public int Row;

        public RunSpan(int x, int y)
        {
            StartX = x;
            EndX = StartX;
            Row = y;
        }

        /// <summary>
        /// Span with every coordinate −1; the tracer starts from it and assigns it again after each
        /// span is emitted.
        /// </summary>
        public static RunSpan NoRun = new RunSpan(-1, -1);
    }

    public RegionTracer(Canvas a, double b)
    {
        canvas = a;
        scale = b;
    }

    /// <summary>
    /// Scans an akhg()-wide, akhh()-tall bitmap whose bits are packed most significant first with
    /// no row padding, turning each horizontal run of set bits into one rectangle. A run still open
    /// at a row's end is emitted there, so runs never span rows.
    /// </summary>
    public void TraceRegions(FontTable.FontEntryMetrics a)
    {
        RunSpan seg = RunSpan.NoRun;
        for (int j = 0; j < a.akhh(); j++)
        {
            for (int i = 0; i < a.akhg(); i++)
            {
                int pos = j * a.akhg() + i;
                // E.g. width 10, row 1, column 2 gives pos 12, byte 1, bit 4 and mask 0x08.
                int bitIndex = (int)(pos / 8.0);
                int bitPosition = pos - bitIndex * 8;
                bool on = (a.akgg()[bitIndex] & (1 << (7 - bitPosition))) != 0;
                if (on)
                {
                    if (seg.nnk())
                    {
                        seg = new RunSpan(i, j);
                    }
                    else
                    {
                        seg.EndX = seg.EndX + 1;
                    }
                }
                else if (!seg.nnk())
                {
                    AddRegion(a, seg);
                    seg = RunSpan.NoRun;
                }
            }

            if (!seg.nnk())
            {
                AddRegion(a, seg);
                seg = RunSpan.NoRun;
            }
        }
    }

    private void AddRegion(FontTable.FontEntryMetrics a, RunSpan b)
    {
        double left = (b.StartX + a.akhi()) * scale;
        double right = (b.EndX + a.akhi()) * scale;
        // Simplifies to (akhj() − Row) × scale. The rectangle covers EndX − StartX + 1 pixels;
        // e.g. StartX 2, EndX 4, akhi() 0 and scale 2 span x 4 to 10.
        double top = (a.akhh() - b.Row - (a.akhh() - a.akhj())) * scale;
        canvas.aeyj().aefn().Add(new ArcSegment(left, top));
        canvas.aeyj().aefn().Add(new LineSegment(left, top + scale));
        canvas.aeyj().aefn().Add(new LineSegment(right + scale, top + scale));
        canvas.aeyj().aefn().Add(new LineSegment(right + scale, top));
        canvas.aeyj().aefn().Add(new PointShape(left, top));
    }
}
