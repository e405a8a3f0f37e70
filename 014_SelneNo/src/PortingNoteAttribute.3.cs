/// <summary>
/// Attribute carrying an optional message, set through the constructor or the Message property. It
/// can target types and members, at most once per element, and is not inherited by subclasses. It
/// is applied to itself.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)][PortingNote("Autoporter functionality. Not needed in java.")]internal sealed class PortingNoteAttribute:System.Attribute {
  string message;

  public PortingNoteAttribute() {
  }

  public PortingNoteAttribute(string value) {
    message = value;
  }

  public string Message {
  get {
    return message;
  }

  set {
    message = value;
  }
  }

}
