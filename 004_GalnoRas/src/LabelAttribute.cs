using System;

/// <summary>
/// Attaches a text label to a program element
/// </summary>
[AttributeUsage(
    AttributeTargets.Assembly
    | AttributeTargets.Class
    | AttributeTargets.Struct
    | AttributeTargets.Enum
    | AttributeTargets.Constructor
    | AttributeTargets.Method
    | AttributeTargets.Property
    | AttributeTargets.Field
    | AttributeTargets.Event
    | AttributeTargets.Interface
    | AttributeTargets.Delegate,
    Inherited = false)]
internal sealed class LabelAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of Label Attribute class
    /// </summary>
    /// <param name="label">The label text</param>
    public LabelAttribute(string label)
    {
        // The label is stored as given, and null is accepted. Because Inherited is false, a label
        // on a base class is not reported for derived classes.
        Label = label;
    }

    /// <summary>
    /// Gets or sets the label text
    /// </summary>
    public string Label { get; set; }
}
