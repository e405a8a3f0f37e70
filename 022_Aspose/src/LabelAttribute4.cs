using System;

/// <summary>
/// Attaches a label string to nearly any code element; it is not inherited by derived types.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class |
AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor |
AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate,
Inherited = false)]
internal sealed class LabelAttribute4 : Attribute
{
    private string StringName;

    /// <summary>
    /// Leaves the label null until Label is set.
    /// </summary>
    public LabelAttribute4()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LabelAttribute4"/> class.
    /// </summary>
    /// <param name="Name">The name.</param>
    public LabelAttribute4(string Name)
    {
        this.StringName = Name;
    }

    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    /// <value>The label.</value>
    public string Label
    {
        get
        {
            return this.StringName;
        }
        set
        {
            this.StringName = value;
        }
    }
}
