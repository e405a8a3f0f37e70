using System;

/// <summary>
/// Represents a floating-point operand.
/// </summary>
internal sealed class FloatOperand : ItemBase
{
    /// <summary>
    /// The value
    /// </summary>
    private readonly float value;

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatOperand"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public FloatOperand(float value)
        : base(PrimitiveKind.Float)
    {
        // The value is fixed at construction, and the kind is always Float.
        this.value = value;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public float GetValue()
    {
        return this.value;
    }

    /// <summary>
    /// Returns a <see cref="System.String"></see> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String"></see> that represents this instance.</returns>
    public override string ToString()
    {
        // Formats with SizedStyleKey.Culture, so the decimal separator does not follow the thread
        // culture.
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312637983), this.value);
    }
}
