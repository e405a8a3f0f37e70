/// <summary>
/// Reads a CoefficientTable from a binary input and uses it to add weighted contributions,
/// evaluated against an EvalContext, to each value of a ShortBuffer.
/// </summary>
internal sealed class WeightAdjuster
{
    private CoefficientTable array;

    public WeightAdjuster() { }

    public static WeightAdjuster ReadFrom(BinaryInput sr, int length)
    {
        // The position before the two emre reads is what gets passed on as the start of the
        // record.
        long streamPositionStart = sr.fkqg.Position;

        WeightAdjuster result = new WeightAdjuster();

        sr.emre();
        sr.emre();

        result.array = CoefficientTable.euue(sr, streamPositionStart, length, null);

        return result;
    }

    public void ApplyCorrection(ShortBuffer table, EvalContext graphics)
    {
        global::System.Collections.Generic.List<ColumnTerm> list = new global::System.Collections.Generic.List<ColumnTerm>(this.array.euug().Length);

        for (int i = 0; i < this.array.euug().Length; ++i)
        {
            double width = this.array.euug()[i].ecxm().zxs(graphics);
            // Entries whose evaluated width MathUtil.adyp accepts are skipped and contribute
            // nothing.
            if (!MathUtil.adyp(width))
            {
                ColumnTerm glyphInfo = this.array.euue(i, table.GetValues().Length, false);

                glyphInfo.cquq(width);
                list.Add(glyphInfo);
            }
        }

        for (int i = 0; i < table.GetValues().Length; ++i)
        {
            // Each value gets the sum over all collected terms, added with rounding into a short.
            double newWidth = WeightAdjuster.SumContributions(list, i);
            table.GetValues()[i] = FormatHelpers.AddRoundedShort(table.GetValues()[i], newWidth);
        }
    }

    private static double SumContributions(global::System.Collections.Generic.List<ColumnTerm> aWidthGlyph, int symbol)
    {
        global::System.Collections.Generic.List<ColumnTerm> affectingMetrics = aWidthGlyph;

        double sum = 0;
        foreach (ColumnTerm glyph in affectingMetrics)
        {
            // A term contributes only where cquq maps the index to a slot: a cqur value of 2 with
            // a cqut of 0.5 adds 1.0.
            int index = glyph.cquq((ushort)symbol);
            if (index >= 0)
                sum += glyph.cqur()[index] * glyph.cqut();
        }

        return sum;
    }
}
