/// <summary>
/// A labeled array of values.
/// </summary>
[Configuration(FormatKind.Fields)]
internal sealed class LabeledVector
{
    /// <summary>
    /// The label.
    /// </summary>
    [Serialized]
    internal string Label = string.Empty;

    /// <summary>
    /// The values.
    /// </summary>
    [Serialized]
    internal float[] Values = new float[0];

    /// <summary>
    /// Initializes a new instance of the <see cref="LabeledVector"/> class.
    /// </summary>
    [DefaultConstructor]
    private LabeledVector()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LabeledVector"/> class.
    /// </summary>
    /// <param name="label">The label.</param>
    /// <param name="values">The values.</param>
    public LabeledVector(string label, float[] values)
    {
        // The array is stored as given, so later changes by the caller show through.
        Label = label;
        Values = values;
    }
}
