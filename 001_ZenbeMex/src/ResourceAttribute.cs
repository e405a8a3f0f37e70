using System;
using System.Diagnostics;

/// <summary>
/// Metadata attribute carrying a name, a flag and two optional texts.
/// </summary>
[AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Struct |
    AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method |
    AttributeTargets.Property | AttributeTargets.Field |
    AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate,
    Inherited = false)
]
internal sealed class ResourceAttribute : Attribute
{
    /// <summary>
    /// The name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;

    /// <summary>
    /// The flag.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool enabled;

    /// <summary>
    /// The notes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string notes;

    /// <summary>
    /// The label.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string label;

    /// <summary>
    /// Initializes a new instance of the ResourceAttribute class.
    /// </summary>
    public ResourceAttribute()
    {
    }

    /// <summary>
    /// Initializes a new instance of the ResourceAttribute class.
    /// </summary>
    /// <param name="resourceName">The name.</param>
    public ResourceAttribute(string resourceName)
    {
        // Only the name is set here; the flag stays false.
        name = resourceName;
    }

    /// <summary>
    /// Initializes a new instance of the ResourceAttribute class.
    /// </summary>
    /// <param name="resourceName">The name.</param>
    /// <param name="isEnabled">The flag.</param>
    public ResourceAttribute(string resourceName, bool isEnabled)
    {
        // Notes and Label are not set by any constructor and can only be given as named arguments
        // on the attribute.
        name = resourceName;
        enabled = isEnabled;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Gets the flag.
    /// </summary>
    public bool IsEnabled()
    {
        return enabled;
    }

    /// <summary>
    /// Gets or sets the notes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Notes
    {
        // The value is null unless it was set on the attribute.
        get
        {
            return notes;
        }

        set
        {
            notes = value;
        }
    }

    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Label
    {
        // The value is null unless it was set on the attribute.
        get
        {
            return label;
        }

        set
        {
            label = value;
        }
    }
}
