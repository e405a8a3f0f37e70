/*
 * Attaches one free-text note to a declaration. The note is set by the constructor and can be
 * replaced later through the Note property.
 */
using System;

/// <summary>
/// Allows only one note per target, and derived types do not inherit it; the class carries this
/// attribute itself.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[PortingNoteAttribute2("Autoporter functionality. Not needed in java.")]
internal sealed class PortingNoteAttribute2 : Attribute
{
    private string note;

    public PortingNoteAttribute2(string note)
    {
        this.note = note;
    }

    public string Note
    {
        get { return note; }
        set { note = value; }
    }
}
