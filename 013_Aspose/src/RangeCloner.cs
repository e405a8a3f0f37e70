/// <summary>
/// Copies Range objects, giving each copy new colours rebuilt from the original's two ARGB values.
/// A null range or array gives null back, and CloneRanges keeps element order.
/// </summary>
internal static class RangeCloner {
    public static Range CloneRange(Range range) {
        Range copy = null;
        if (range != null) {
            copy = new Range();
            copy.d(ColorMap2.FromArgb(range.d().ToArgb()));
            copy.v(ColorMap2.FromArgb(range.v().ToArgb()));
        }
        return copy;
    }
    public static Range[] CloneRanges(Range[] ranges) {
        Range[] copies = null;
        if (ranges != null) {
            copies = new Range[ranges.Length];
            for (int i = 0; i < copies.Length; i++) {
                Range original = ranges[i];
                Range copy = new Range();
                copy.d(ColorMap2.FromArgb(original.d().ToArgb()));
                copy.v(ColorMap2.FromArgb(original.v().ToArgb()));
                copies[i] = copy;
            }
        }
        return copies;
    }
}
