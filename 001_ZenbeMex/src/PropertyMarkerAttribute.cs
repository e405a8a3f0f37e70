/*
 * Data-free marker for properties, fields and parameters; derived members do not inherit it.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
internal sealed class PropertyMarkerAttribute : Attribute
{
	public PropertyMarkerAttribute()
	{
	}
}
