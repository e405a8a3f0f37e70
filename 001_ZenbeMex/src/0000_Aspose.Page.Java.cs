internal sealed partial class ScoreTable
{
    private ushort axisCount;
    private ScoreTerm[] terms;
    private ScoreColumn[] columns;

    private ScoreTable()
    {
    }

    /// <summary>
    /// Reads a table whose header is a version word, a 32-bit offset to the term list and a
    /// count-prefixed list of 32-bit column offsets, all measured from where reading began; returns
    /// null when the version is not 1.
    /// </summary>
    public static ScoreTable Read(BinaryInput input)
    {
        ScoreTable table = new ScoreTable();
        long start = input.Stream.Position;
        if (input.ReadUInt16() != 1)
        {
            return null;
        }

        uint termsOffset = input.ReadUInt32();
        ushort columnCount = input.ReadUInt16();
        uint[] columnOffsets = new uint[columnCount];
        for (int i = 0; i < columnCount; i++)
        {
            columnOffsets[i] = input.ReadUInt32();
        }

        // All column offsets are read before this seek, because the stream position moves to the
        // term list.
        input.Stream.Position = start + termsOffset;
        table.axisCount = input.ReadUInt16();
        ushort termCount = input.ReadUInt16();
        table.terms = new ScoreTerm[termCount];
        for (int i = 0; i < termCount; i++)
        {
            table.terms[i] = ScoreTerm.Read(input, table.axisCount);
        }

        table.columns = new ScoreColumn[columnCount];
        for (int i = 0; i < columnCount; i++)
        {
            uint offset = columnOffsets[i];
            // An offset of zero leaves a null column, and Evaluate scores that column as zero.
            if (offset != 0u)
            {
                input.Stream.Position = start + offset;
                table.columns[i] = ScoreColumn.Read(input);
            }
        }

        return table;
    }

    /// <summary>
    /// Returns 0.0 when either index is 65535, the context's coordinate count differs from the axis
    /// count, or the column or row is out of range or absent.
    /// </summary>
    public double Evaluate(ushort row, ushort column, EvalContext context)
    {
        double result = 0.0;
        if (column == 65535 || row == 65535)
        {
            return result;
        }

        if (axisCount != context.GetCoordinates().Length)
        {
            return result;
        }

        if (column >= columns.Length)
        {
            return result;
        }

        ScoreColumn scoreColumn = columns[column];

        if (scoreColumn == null)
        {
            return result;
        }

        if (row >= scoreColumn.GetRowCount())
        {
            return result;
        }

        // Terms with a zero value or no weight in the row add nothing; values 0.5 and 0 with
        // weights 2 and 3 give 0.5 × 2 = 1.0.
        for (int i = 0; i < terms.Length; i++)
        {
            double valueOf = terms[i].Evaluate(context);
            if (!MathUtil.IsZero(valueOf) && scoreColumn.HasWeight(i, row))
            {
                double value = scoreColumn.GetWeight(i, row);
                double tmp = valueOf * value;
                result += tmp;
            }
        }

        return result;
    }

    private sealed class WeightRow
    {
        private int[] values;

        public WeightRow()
        {
        }
    }

    private sealed partial class ScoreColumn
    {
        private ushort[] termIndices;
        private WeightRow[] rows;

        public ScoreColumn()
        {
        }
    }
}
