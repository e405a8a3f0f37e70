/// <summary>
/// Represents a component of a composite glyph.
/// </summary>
internal sealed class GlyphComponent
{
    private Drawable table;

    private AffineMatrix3 reference;

    private ushort code;

    /// <summary>
    /// Holds only the nonzero tail of the two constructor values: null when both are zero, one
    /// element when only the first is nonzero.
    /// </summary>
    private short[] values;

    internal GlyphComponent(Drawable table, AffineMatrix3 reference, ushort code, short firstValue, short secondValue)
    {
        this.table = table;
        this.reference = reference;
        this.code = code;
        // A nonzero second value keeps both, even a zero first: (0, 7) stores [0, 7], (5, 0)
        // stores [5], and (0, 0) stores nothing.
        if (secondValue != 0)
        {
            this.values = new short[2];
            this.values[0] = firstValue;
            this.values[1] = secondValue;
            return;
        }

        if (firstValue != 0)
        {
            this.values = new short[1];
            this.values[0] = firstValue;
        }
    }

    public Drawable GetTable()
    {
        return this.table;
    }

    public AffineMatrix3 GetReference()
    {
        return this.reference;
    }

    internal ushort GetCode()
    {
        return this.code;
    }

    internal short GetFirstValue()
    {
        // Missing entries read as 0, so both getters return exactly what the constructor was
        // given.
        if (this.values == null || this.values.Length == 0)
        {
            return 0;
        }

        return this.values[0];
    }

    internal short GetSecondValue()
    {
        if (this.values == null || this.values.Length < 2)
        {
            return 0;
        }

        return this.values[1];
    }
}
