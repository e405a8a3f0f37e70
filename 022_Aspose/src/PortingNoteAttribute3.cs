/// <summary>
/// Attribute that carries a free-text note for many kinds of code element; a target takes at most
/// one, subclasses do not inherit it, and the class carries one on itself.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[PortingNoteAttribute3("Autoporter functionality. Not needed in java.")]
internal sealed class PortingNoteAttribute3 : System.Attribute
{
    private string note;

    public PortingNoteAttribute3()
    {
    }

    public PortingNoteAttribute3(string note)
    {
        this.note = note;
    }

    /// <summary>
    /// Null when the parameterless constructor is used and no value has been set.
    /// </summary>
    public string Note
    {
        get { return note; }
        set { note = value; }
    }
}
