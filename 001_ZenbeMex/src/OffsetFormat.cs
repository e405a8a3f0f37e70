/// <summary>
/// Format that adds its offset to positions of one kind.
/// </summary>
internal sealed class OffsetFormat : BaseFormat
{
    public OffsetFormat()
    {
    }

    /// <summary>
    /// Returns the kind of this format.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override BlendMode GetKind()
    {
        return BlendMode.oilHorzOrgChart;
    }

    protected override AdjusterBase CreateCopy()
    {
        return new OffsetFormat();
    }

    /// <summary>
    /// Adds the offset to a position of kind 1; other positions stay unchanged.
    /// </summary>
    protected override double ApplyOffset(double pos, int type)
    {
        // Only positions of kind 1 are moved; every other kind passes through unchanged.
        if (type != 1)
            return pos;

        // For example, an offset of 12 moves position 30.5 of kind 1 to 42.5.
        return pos + this.GetOffset();
    }

    /// <summary>
    /// Writes the offset value.
    /// </summary>
    public override void WriteValue(string path, IDocumentContext2 context)
    {
        AdjusterBase.WriteEntry(StringTable2.Lookup(-2076800224), path, this.GetOffset(), context);
    }
}
