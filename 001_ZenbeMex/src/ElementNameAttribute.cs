/// <summary>
/// Lets almost any kind of member be marked with an element name, at most once and without
/// inheritance; the constructor discards the name, so no value is stored.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Delegate | System.AttributeTargets.Enum | System.AttributeTargets.Event | System.AttributeTargets.Field | System.AttributeTargets.Interface | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
internal sealed class ElementNameAttribute : System.Attribute
{
	public ElementNameAttribute(string name)
	{
	}
}
