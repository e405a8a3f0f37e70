using System;

/// <summary>
/// Represents C# to Java conversion metadata for types.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[PortabilityNote("Autoporter functionality. Not needed in java.")]
sealed class PortabilityNoteAttribute : Attribute
{
    /// <summary>
    /// Free-form text; AllowMultiple = false limits each target to one note.
    /// </summary>
    private string note;

    /// <summary>
    /// Initializes a new instance of the <see cref="PortabilityNoteAttribute"/> class.
    /// </summary>
    public PortabilityNoteAttribute(string desc)
    {
        // Stored as given; null is accepted.
        this.note = desc;
    }

    /// <summary>
    /// Gets or sets the description of the API.
    /// </summary>
    /// <value>
    /// The description.
    /// </value>
    public string Note
    {
        get { return this.note; }
        set { this.note = value; }
    }
}
