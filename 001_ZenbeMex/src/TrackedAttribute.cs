/*
 * Marker attribute with no data, allowed on fields, parameters and properties, and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
internal sealed class TrackedAttribute : Attribute {
	public TrackedAttribute()
	{
	}
}
