/// <summary>
/// Attaches a label to a program element.
/// </summary>
[global::System.AttributeUsageAttribute(global::System.AttributeTargets.Class | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface, AllowMultiple = true)]
internal sealed class LabelAttribute12 : global::System.Attribute
{
    /// <summary>
    /// Initializes a new instance with an empty label.
    /// </summary>
    public LabelAttribute12()
        : this(string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance with the given label.
    /// </summary>
    /// <param name="label">The label.</param>
    public LabelAttribute12(string label)
    {
        // The label is stored as given. A null label stays null, while the parameterless
        // constructor stores an empty string.
        SetLabel(label);
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    public string GetLabel()
    {
        LabelAttribute12 attribute = this;
        return attribute._label;
    }

    /// <summary>
    /// The label.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _label;

    /// <summary>
    /// Sets the label.
    /// </summary>
    private void SetLabel(string label)
    {
        // Because AllowMultiple is true, one element can carry several labels, each stored in its
        // own instance.
        _label = label;
    }
}
