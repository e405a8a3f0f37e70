/// <summary>
/// Turns a glyph's 1-bit bitmap into rectangles on a page shape. ProcessBitmap scans each row for
/// runs of set bits, and AddRun appends one closed outline per run, scaled by the factor given at
/// construction.
/// </summary>
internal sealed class BitmaskShapeBuilder {
    private CachedPage Page;
    private double Scale;
    public BitmaskShapeBuilder(CachedPage page, double scale) {
        Page = page;
        Scale = scale;
    }
    public void ProcessBitmap(TrueTypeFontTable.GlyphMetricsTable glyph) {
        BitmaskShapeBuilder.RunSpan run = BitmaskShapeBuilder.RunSpan.Empty;
        for (int row = 0; row < glyph.GetField3(); row++) {
            for (int column = 0; column < glyph.GetField2(); column++) {
                // Bits are packed most significant first, with no padding between rows: with
                // GetField2() at 10, row 1 column 3 is bit 13, in byte 1, under mask 1 << 2.
                int bitIndex = row * glyph.GetField2() + column;
                int byteIndex = (int)(bitIndex / 8d);
                int bitOffset = bitIndex - byteIndex * 8;
                bool isSet = (glyph.GetData()[byteIndex] & 1 << 7 - bitOffset) != 0;
                if (isSet) {
                    if (run.IsEmpty()) {
                        run = new BitmaskShapeBuilder.RunSpan(column, row);
                    } else {
                        run.End = run.End + 1;
                    }
                } else if (!run.IsEmpty()) {
                    AddRun(glyph, run);
                    run = BitmaskShapeBuilder.RunSpan.Empty;
                }
            }
            // Flushing at the end of each row keeps every run within a single row.
            if (!run.IsEmpty()) {
                AddRun(glyph, run);
                run = BitmaskShapeBuilder.RunSpan.Empty;
            }
        }
    }
    private void AddRun(TrueTypeFontTable.GlyphMetricsTable glyph, BitmaskShapeBuilder.RunSpan run) {
        double left = (run.Start + glyph.GetField4()) * Scale;
        double right = (run.End + glyph.GetField4()) * Scale;
        // This reduces to (GetField5() - Row) * Scale, so rows further down the bitmap get smaller
        // y values.
        double top = (glyph.GetField3() - run.Row - (glyph.GetField3() - glyph.GetField5())) * Scale;
        // Emits five items that trace a rectangle one Scale tall, spanning from Start to End + 1
        // columns, and return to the starting corner.
        Page.GetShape().GetItems().Add(new PointD2(left, top));
        Page.GetShape().GetItems().Add(new BarElement(left, top + Scale));
        Page.GetShape().GetItems().Add(new BarElement(right + Scale, top + Scale));
        Page.GetShape().GetItems().Add(new BarElement(right + Scale, top));
        Page.GetShape().GetItems().Add(new Point2D2(left, top));
    }
    private struct RunSpan {
        public int Start;
        public int End;
        public int Row;
        public RunSpan(int start, int row) {
            Start = start;
            End = Start;
            Row = row;
        }
        public static BitmaskShapeBuilder.RunSpan Empty = new BitmaskShapeBuilder.RunSpan(-1, -1);
        public bool IsEmpty() {
            // A run counts as empty when Start and Row both equal -1.
            return Start == Empty.Start && Row == Empty.Row;
        }
    }
}
