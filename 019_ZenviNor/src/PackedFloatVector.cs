using System;

/// <summary>
/// Color Table.
/// </summary>
internal sealed partial class PackedFloatVector : WeightedCurve
{
    /// <summary>
    /// The clut (RMin, RMax, GMin, GMax, BMin, BMax, Max White Balance, Min White Balance).
    /// </summary>
    private float[] clut;

    /// <summary>
    /// Initializes a new instance of the <see cref="PackedFloatVector"/> class.
    /// </summary>
    /// <param name="clut">The CLUT.</param>
    /// <exception cref="System.SystemException">When Color table buffer contains insufficient entries</exception>
    public PackedFloatVector(float[] clut)
    {
        // Exactly eight entries are required; too many throws as well as too few. A null array
        // throws NullReferenceException here instead.
        if (clut.Length != 8)
            throw new System.SystemException("Color table buffer contains insufficient entries");

        // The caller's array is kept, not copied, so later changes to it show through GetValues.
        this.clut = clut;
    }

    /// <summary>
    /// Gets the range.
    /// </summary>
    /// <returns>quick return.</returns>
    public override float[] GetRange()
    {
        // Only the first pair, entries 0 and 1, is returned, which the clut layout names as the
        // red minimum and maximum.
        return new[] { this.clut[0], this.clut[1] };
    }

    /// <summary>
    /// Gets the White Balance.
    /// </summary>
    /// <returns>quick return.</returns>
    public override float[] GetWhiteBalance()
    {
        // Entries 6 and 7 are returned, in the stored order of maximum first, then minimum.
        return new[] { this.clut[6], this.clut[7] };
    }

    /// <summary>
    /// Gets the clut (RMin, RMax, GMin, GMax, BMin, BMax, Max White Balance, Min White Balance).
    /// </summary>
    /// <returns>float Collection.</returns>
    public float[] GetValues()
    {
        // The live array is returned, so writes by the caller change this instance.
        return this.clut;
    }

    /// <summary>
    /// Sets the clut.
    /// </summary>
    /// <param name="clut">The CLUT.</param>
    public void SetValues(float[] clut)
    {
        // No length check here, unlike the constructor, so any length or null can be set.
        this.clut = clut;
    }

    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    public override object GetValue()
    {
        var clone = new PackedFloatVector();

        // The payload is cloned so the copy shares no drawing state with this instance.
        clone.SetPayload((DrawingState2)this.GetPayload().Clone());

        // Null is possible after SetValues(null); the clone then keeps a null table.
        if (this.clut != null)
        {
            clone.clut = new float[this.clut.Length];
            this.clut.CopyTo(clone.clut, 0);
        }

        return clone;
    }
}
