/// <summary>
/// Holds an option value of the <see cref="double"/> type.
/// </summary>
[Marker]
internal sealed class DoubleParameterValue : OptionBase<double>
{
    /// <summary>
    /// Creates a <see cref="DoubleParameterValue"/> bound to the given source.
    /// </summary>
    public DoubleParameterValue(OptionSource objectModelCondition)
    {
        // This stores the source this value is bound to.
        this.arqk = objectModelCondition;
    }

    /// <summary>
    /// Reads the value.
    /// </summary>
    /// <param name="evaluator">The reader to take the value from.</param>
    public override void AssignValue(IValueReader evaluator)
    {
        // This reads a double from the reader.
        this.Value = evaluator.__n1a80beaabe46c3e00e796d7d();
    }

    public override void AssignValue(object o)
    {
        // The cast throws if o is not a boxed double.
        this.Value = (double)o;
    }

    /// <summary>
    /// Return this value as an object.
    /// </summary>
    /// <returns>The current value.</returns>
    internal override object GetBoxedValue()
    {
        return this.Value;
    }
}
