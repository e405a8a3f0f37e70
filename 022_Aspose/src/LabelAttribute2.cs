using System;

/// <summary>
/// label attribute
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, Inherited = false)]
internal sealed class LabelAttribute2 : Attribute
{
    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    /// <value>The label.</value>
    public string Label { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="LabelAttribute2"/> class.
    /// </summary>
    public LabelAttribute2() : base()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="LabelAttribute2"/> class.
    /// </summary>
    /// <param name="label">The label to set.</param>
    public LabelAttribute2(string label) : base()
    {
        // The label is stored unchanged; null is allowed.
        Label = label;
    }
}
