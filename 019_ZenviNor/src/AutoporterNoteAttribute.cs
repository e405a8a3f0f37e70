/*
 * Defines an attribute that carries one note string and may appear once on a class, struct, enum,
 * constructor, method, property, field, event, interface or delegate; derived types do not inherit
 * it.
 */
using System;

/// <summary>
/// Autoporter functionality. Not needed in java.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[AutoporterNote("Autoporter functionality. Not needed in java.")]
internal sealed class AutoporterNoteAttribute : Attribute
{
    private string tag;

    /// <summary>
    /// String tag.
    /// </summary>
    public AutoporterNoteAttribute(string tag)
    {
        this.tag = tag;
    }

    /// <summary>
    /// Reads and replaces the same field the constructor fills, so the note can still be changed
    /// after construction.
    /// </summary>
    public string Note
    {
        get
        {
            return this.tag;
        }

        set
        {
            this.tag = value;
        }
    }
}
