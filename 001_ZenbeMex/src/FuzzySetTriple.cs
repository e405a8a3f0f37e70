/// <summary>
/// Holds three parallel tables of per-axis values (lower, middle and upper) and turns a list of
/// coordinates into a product of per-axis factors between 0 and 1. The tables are either read from
/// a stream or derived from a single table. Membership walks the axes of the middle table and gives
/// each a tent-shaped factor that rises from lower to middle and falls from middle to upper. It
/// returns 0 as soon as a coordinate falls outside its axis range.
/// </summary>
internal sealed class FuzzySetTriple
{
    /// <summary>
    /// Allocates three tables of equal size; the static factories fill in their items.
    /// </summary>
    private FuzzySetTriple(int count)
    {
        lower = new GlyphTable(count);
        middle = new GlyphTable(count);
        upper = new GlyphTable(count);
    }
    public FuzzySetTriple(GlyphTable lower, GlyphTable middle, GlyphTable upper)
    {
        this.lower = lower;
        this.middle = middle;
        this.upper = upper;
    }
    public static FuzzySetTriple CreateFromSet(GlyphTable table)
    {
        // Each value becomes the middle. A positive value puts 0 in lower and itself in upper;
        // otherwise it goes in lower and 0 goes in upper, so the range spans both 0 and the value.
        // For example, 5 gives (0, 5, 5), -3 gives (-3, -3, 0) and 0 gives (0, 0, 0).
        FuzzySetTriple result = new FuzzySetTriple(table.Items().Length);
        for (int i = 0; i < table.Items().Length; i++)
        {
            SlotItem item = table.Items()[i];
            result.GetMiddle().Items()[i] = item;
            if (item.GetRawValue() > 0)
            {
                result.GetLower().Items()[i] = new SlotItem((short)0);
                result.GetUpper().Items()[i] = item;
            }
            else
            {
                result.GetLower().Items()[i] = item;
                result.GetUpper().Items()[i] = new SlotItem((short)0);
            }
        }
        return result;
    }
    public static FuzzySetTriple CreateRandom(EndianBinaryReader reader, ushort count)
    {
        FuzzySetTriple result = new FuzzySetTriple((int)count);
        for (int i = 0; i < count; i++)
        {
            // Each index reads three 16-bit values in the order lower, middle, upper, so count
            // entries consume 6 * count bytes.
            result.GetLower().Items()[i] = new SlotItem(reader.ReadInt16());
            result.GetMiddle().Items()[i] = new SlotItem(reader.ReadInt16());
            result.GetUpper().Items()[i] = new SlotItem(reader.ReadInt16());
        }
        return result;
    }
    public double Membership(GlyphOptions options)
    {
        // If any of the three tables is missing, the result is 0.
        if (this.GetLower() == null || GetMiddle() == null || GetUpper() == null)
        {
            return 0;
        }
        double peak;
        int index;
        double coordinate, factor, start, end;
        double result = 1;
        // The coordinates from options must have at least as many entries as the middle table has
        // items.
        for (index = 0; index < GetMiddle().Items().Length; index++)
        {
            coordinate = options.GetSecondItems()[index].ToDouble();
            start = this.GetLower().Items()[index].ToDouble();
            peak = GetMiddle().Items()[index].ToDouble();
            end = GetUpper().Items()[index].ToDouble();
            // Three cases give the axis a neutral factor of 1: a peak outside its range, a range
            // straddling zero with a nonzero peak, or a zero peak.
            if (peak < start || peak > end)
            {
                factor = 1;
            }
            else if (start < 0 && end > 0 && !MathUtil.IsZero(peak))
            {
                factor = 1;
            }
            else if (MathUtil.IsZero(peak))
            {
                factor = 1;
            }
            else
            {
                // Returning here also rules out division by zero below: a coordinate below a peak
                // equal to start is already below start.
                if (coordinate < start || coordinate > end)
                {
                    return 0;
                }
                if (MathUtil.AreEqual(coordinate, peak))
                {
                    factor = 1;
                }
                else if (coordinate < peak)
                {
                    // Example with start 0, peak 0.5 and end 1: coordinate 0.25 gives 0.25 / 0.5 =
                    // 0.5, and coordinate 0.75 gives (1 - 0.75) / 0.5 = 0.5.
                    factor = (coordinate - start) / (peak - start);
                }
                else
                {
                    factor = (end - coordinate) / (end - peak);
                }
            }
            // Factors multiply across axes; for example, 0.5 on one axis and 0.8 on another give
            // 0.4.
            result *= factor;
        }
        return result;
    }
    public GlyphTable GetLower()
    {
        return lower;
    }
    public GlyphTable GetMiddle()
    {
        return middle;
    }
    public GlyphTable GetUpper()
    {
        return upper;
    }
    private readonly GlyphTable lower;
    private readonly GlyphTable middle;
    private readonly GlyphTable upper;
}
