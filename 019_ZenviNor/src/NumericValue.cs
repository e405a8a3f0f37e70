/// <summary>
/// Descriptor that holds one double value.
/// </summary>
internal class NumericValue : CacheDescriptorBase
{
    private double _value;

    internal NumericValue(double val)
    {
        // The value is set only here, so it cannot change after construction.
        this.SetValue(val);
    }

    /// <summary>
    /// Returns the stored value.
    /// </summary>
    /// <returns>The value.</returns>
    internal double GetValue()
    {
        return _value;
    }

    /// <summary>
    /// Sets the stored value.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetValue(double value)
    {
        this._value = value;
    }

    /// <summary>
    /// Gets parameter type
    /// </summary>
    internal override DataKind3 GetDescriptor()
    {
        return DataKind3.Double;
    }
}
