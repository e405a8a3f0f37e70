internal sealed class FloatOperand2 : ResourceHolder
{
    private readonly float exposureTime;

    public FloatOperand2(float exposureTimeValue)
        : base(ValueKind2.Float)
    {
        this.exposureTime = exposureTimeValue;
    }

    public float GetValue()
    {
        return this.exposureTime;
    }

    /// <summary>
    ///     Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
        // Formats with a fixed culture so the float text does not depend on the current locale.
        return string.Format(CssMeasure.dayp, StringTable.GetString(1523000833), this.exposureTime);
    }
}
