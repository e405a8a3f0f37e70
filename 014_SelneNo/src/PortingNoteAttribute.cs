/// <summary>
/// Attribute holding a free-text porting note. It may be placed once on types, constructors,
/// methods, properties, fields, events and delegates, is not inherited, and this class carries one
/// itself. Note reads or replaces the text given to the constructor.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class
	| System.AttributeTargets.Struct
	| System.AttributeTargets.Enum
	| System.AttributeTargets.Constructor
	| System.AttributeTargets.Method
	| System.AttributeTargets.Property
	| System.AttributeTargets.Field
	| System.AttributeTargets.Event
	| System.AttributeTargets.Interface
	| System.AttributeTargets.Delegate,
	AllowMultiple = false,
	Inherited = false) ]
[PortingNote("Autoporter functionality. Not needed in java.")]
internal sealed class PortingNoteAttribute : System.Attribute
{
    private string msg;

    public PortingNoteAttribute(string msg)
    {
        this.msg = msg;
    }

    /// <summary>
    /// Gets or sets the note attached to the target.
    /// </summary>
    public string Note
    {
        get { return msg; }
        set { msg = value; }
    }
}
