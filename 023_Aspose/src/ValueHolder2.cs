/// <summary>
/// Holds an <see cref="int" /> value.
/// </summary>
internal sealed partial class ValueHolder2
{
    // Stores an int value
    private int value;

    // Initializes a new instance of the <see cref="ValueHolder2" /> class
    public ValueHolder2()
    {
    }

    /// <summary>
    /// Returns the integer field value.
    /// </summary>
    /// <returns>Integer value.</returns>
    public int Value()
    {
        // Returns the last stored value, or 0 on a new instance; the field is a plain int, so
        // reads are not interlocked.
        return this.value;
    }

    /// <summary>
    /// Sets field value.
    /// </summary>
    /// <param name="value">Integer value.</param>
    public void Value(int value)
    {
        // The setter shares its name with the getter as an overload and stores any int unchecked.
        this.value = value;
    }
}
