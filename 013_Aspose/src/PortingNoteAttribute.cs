using System;


/// <summary>
/// Attribute which attaches a note for the autoporter to the code it targets.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor
	| AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event
	| AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method
	| AttributeTargets.Property | AttributeTargets.Struct,
	AllowMultiple = false, Inherited = false)]
[PortingNote("Autoporter functionality. Not needed in java.")]
sealed class PortingNoteAttribute : Attribute
{
	/// <summary>
	/// Holds the text given to the constructor. It stays null when the parameterless constructor is
	/// used and Note is never set.
	/// </summary>
	string  note;

	/// <summary>
	/// Default constructor.
	/// </summary>
	public PortingNoteAttribute() {
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="note">Note.</param>
	public PortingNoteAttribute(string note) {
		// Stored as given, including null.
		this.note = note;
	}

	/// <summary>
	/// Gets or sets a note regarding the Autoporter's behaviour for the object we target.
	/// </summary>
	public string Note { get { return note; } set { note = value; } }
}
