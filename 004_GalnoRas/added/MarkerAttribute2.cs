using System;

/// <summary>
/// Marks a member with one flag; it is read by no code of the library.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
internal sealed class MarkerAttribute2 : Attribute
{
	public readonly bool Value;

	public MarkerAttribute2(bool value)
	{
		Value = value;
	}
}
