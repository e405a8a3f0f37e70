/// <summary>
/// A table covering consecutive codes from firstCode, with one 16-bit value for each code.
/// </summary>
internal sealed class ShortRangeTable : CellValue {
    /// <summary>
    /// The values for the codes in the range.
    /// </summary>
    private ushort[] values;

    /// <summary>
    /// The first code in the range.
    /// </summary>
    private uint firstCode;

    /// <summary>
    /// The number of codes in the range.
    /// </summary>
    private uint count;

    public ShortRangeTable(ushort majorType, ushort minorType, CellContext context) : base(majorType, minorType, context) {
    }

    /// <summary>
    /// Reads the table data from the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal override void VisitSheetRecord(DataReader reader) {
        // The first two 32-bit fields are read and discarded, but reading them still moves the
        // reader forward.
        reader.iaa();
        reader.iaa();
        this.firstCode = reader.iaa();
        this.count = reader.iaa();
        System.Collections.Generic.List<ushort> read = new System.Collections.Generic.List<ushort>();
        // Reads exactly count values, so values.Length equals count.
        for (long index = 0; index < (long)(ulong)this.count; index++) {
            read.Add(reader.iac());
        }

        this.values = read.ToArray();

        base.VisitSheetRecord(reader);
    }

    /// <summary>
    /// Returns the value for the specified code.
    /// </summary>
    /// <param name="code">The code.</param>
    /// <returns>
    /// The value, or 0 when the code is outside the range.
    /// </returns>
    public override int GetOffset(int code) {
        // Returns 0 for a code below firstCode or past the end; callers treat 0 as unmapped.
        if (code < (long)(ulong)this.firstCode || code - (long)(ulong)this.firstCode >= this.values.Length) {
            return 0;
        }

        return this.values[code - (long)(ulong)this.firstCode];
    }

    internal override FormulaResult VisitFormula(FormulaRecord record) {
        char code;
        FormulaResult result = new FormulaResult(((CmapTable2)(object)this.GetContext()).HasSubtables());
        // The loop bound uses <=, so it tests one code past the range, and GetOffset returns 0 for
        // that code.
        for (uint c = this.firstCode; c <= this.firstCode + this.count && c <= char.MaxValue; c++) {
            code = (char)c;
            int value = GetOffset((int)code);
            if (value != 0) {
                Bounds bounds;
                IndexedOffset offset = record.d(value);
                bounds = new Bounds(code, value, offset.Index, offset.Adjust);
                result.d(bounds);
                // Bounds whose Top is zero are also passed to v, besides being added through d.
                if (bounds.Top() == 0) {
                    result.v(bounds);
                }
            }
        }

        return result;
    }
}
