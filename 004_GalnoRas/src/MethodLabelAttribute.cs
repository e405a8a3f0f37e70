using System;

/// <summary>
/// Assigns a label to a method.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
sealed class MethodLabelAttribute : Attribute
{
    #region Fields

    /// <summary>
    /// The assigned label.
    /// </summary>
    private String value;

    #endregion

    #region ctor

    /// <summary>
    /// Creates a new label value.
    /// </summary>
    /// <param name="name">The label.</param>
    public MethodLabelAttribute(String name)
    {
        // The label is stored as given, including null or empty, and GetLabel returns it
        // unchanged.
        this.SetLabel(name);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the assigned label.
    /// </summary>
    public String GetLabel()
    {
        return this.value;
    }

    private void SetLabel(String value)
    {
        this.value = value;
    }

    #endregion
}
