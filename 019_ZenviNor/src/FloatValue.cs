/// <summary>
///   Simple type holding a single-precision real number.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class FloatValue : ResultBase
{
    /// <summary>
    /// Set once in the constructor and never changed afterwards.
    /// </summary>
    private readonly float value;

    /// <summary>
    /// Constructor, constructs a new instance with a specified value.
    /// </summary>
    /// <param name="v">The value of the new object.</param>
    public FloatValue(float v) : base(ValueKind5.Real)
    {
        value = v;
    }

    /// <summary>
    ///
    /// The value of this IFC entity.
    ///
    /// </summary>
    public float GetValue()
    {
        return this.value;
    }

    /// <summary>
    ///
    /// Returns the Part 21 notation for this property
    ///
    /// </summary>
    public override string ToString()
    {
        // Gives up to twelve decimals with no trailing zeros, using the shared culture rather than
        // the thread culture. For example, 1.5f gives "1.5" and 2f gives "2".
        return string.Format(WeightedOwner.Culture, "{0:0.############}", value);
    }
}
