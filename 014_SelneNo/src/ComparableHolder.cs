/// <summary>
/// Holds a single comparable value.
/// </summary>
/// <typeparam name="T0">The value type.</typeparam>
[Configuration(FormatKind.Serializable)]
internal sealed class ComparableHolder<T0> where T0 : System.IComparable<T0>, System.IEquatable<T0>
{
    [Serialized]
    private T0 value;

    [DefaultConstructor]
    public ComparableHolder()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ComparableHolder{T0}"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public ComparableHolder(T0 value)
    {
        SetValue(value);
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public T0 GetValue()
    {
        return this.value;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetValue(T0 value)
    {
        this.value = value;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // This throws when the value is a null reference.
        return GetValue().ToString();
    }
}
