using System;

/// <summary>
/// Marks a field or a property.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
internal sealed class SingleTargetAttribute : Attribute
{
	/// <summary>
	/// Takes no arguments; AttributeUsage allows one use per field or property.
	/// </summary>
	public SingleTargetAttribute()
	{
	}
}
