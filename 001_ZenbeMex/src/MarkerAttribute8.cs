/*
 * Marker attribute with no members, for properties, fields, parameters and return values, and not
 * inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class MarkerAttribute8 : Attribute
{
	public MarkerAttribute8()
	{ }
}
