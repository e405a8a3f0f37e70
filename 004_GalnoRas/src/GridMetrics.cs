/// <summary>
/// Computes a fixed set of float layout values once, in the constructor, from a length, a size and,
/// in one overload, an offset; the two overloads use different formulas for the same fields. The
/// getters return the stored values unchanged. The two offset getters return the stored arrays
/// themselves, so a caller that writes into them changes this instance.
/// </summary>
internal sealed class GridMetrics
{
    private readonly float size;
    private readonly float span;
    private readonly float thickness;
    private readonly float gap;
    private readonly float halfThickness;
    private readonly float leftEdge;
    private readonly float center;
    private readonly float midpoint;
    private readonly float[] innerOffsets;
    private readonly float[] outerOffsets;

    /// <summary>
    /// Here thickness and gap equal size, span is twice size, and the rest hang off middle; with
    /// length 100, offset 8 and size 10: middle 52, leftEdge and midpoint 47, center 52,
    /// innerOffsets {47, 67}, outerOffsets {42, 52}.
    /// </summary>
    public GridMetrics(float length, float offset, float size)
    {
        this.size = size;
        this.thickness = size;
        this.span = 2f * size;
        this.gap = size;
        this.halfThickness = size / 2f;

        float middle = length / 2f + offset / 4f;
        this.leftEdge = middle - this.size / 2f;
        this.center = middle;
        this.midpoint = this.leftEdge;
        this.innerOffsets = new float[] { middle - this.size / 2f, middle + this.size * 1.5f };
        this.outerOffsets = new float[] { middle - this.size, middle };
    }

    /// <summary>
    /// Example with length 100 and size 20: total 120, start 50, thickness 10, halfThickness 5,
    /// span 60, gap 30, leftEdge 110, center 80, midpoint 65, innerOffsets {55, 115}, outerOffsets
    /// {52.5, 60}.
    /// </summary>
    public GridMetrics(float length, float size)
    {
        this.size = size;

        float total = length + this.size;
        // Since total is length plus size, start always works out to length / 2.
        float start = (total - this.size) / 2f;
        this.thickness = this.size / 2f;
        this.halfThickness = this.thickness / 2f;
        this.span = total - start - this.thickness;
        this.gap = this.span / 2f;
        this.leftEdge = total - this.size / 2f;
        this.center = start + this.span / 2f;
        this.midpoint = start + this.gap / 2f;
        this.innerOffsets = new float[] { start + this.thickness / 2f, total - this.thickness / 2f };
        this.outerOffsets = new float[] { start + this.halfThickness / 2f, start + this.halfThickness * 2f };
    }

    public float GetSize()
    {
        return this.size;
    }

    public float GetSpan()
    {
        return this.span;
    }

    public float GetThickness()
    {
        return this.thickness;
    }

    public float GetGap()
    {
        return this.gap;
    }

    public float GetHalfThickness()
    {
        return this.halfThickness;
    }

    public float GetLeftEdge()
    {
        return this.leftEdge;
    }

    public float GetCenter()
    {
        return this.center;
    }

    public float GetMidpoint()
    {
        return this.midpoint;
    }

    public float[] GetInnerOffsets()
    {
        return this.innerOffsets;
    }

    public float[] GetOuterOffsets()
    {
        return this.outerOffsets;
    }
}
