using System;

/// <summary>
/// Represents floating point number.
/// </summary>
internal sealed class FloatValueItem : ResourceHolder
{
    /// <summary>
    /// Value
    /// </summary>
    private readonly float value;

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatValueItem" /> class.
    /// </summary>
    /// <param name="value">The value to encapsulate.</param>
    public FloatValueItem(float value) : base(ValueKind2.Float)
    {
        this.value = value;
    }

    /// <summary>
    /// Gets the element value.
    /// </summary>
    public float Amount()
    {
        return this.value;
    }

    /// <summary>
    /// Returns the string presentation of float value.
    /// </summary>
    /// <returns>Returns the string presentation of float value.</returns>
    public override string ToString()
    {
        return String.Format(CssMeasure.dayp, @"floating_point value (float) = {0}", Amount());
    }
}
