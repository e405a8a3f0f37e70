/*
 * Empty marker attribute for properties, fields and parameters, not inherited by overriding
 * members.
 */
using System;

[AttributeUsage(
    AttributeTargets.Property |
	AttributeTargets.Field |
	AttributeTargets.Parameter,
	Inherited              = false)]
internal sealed class MarkerAttribute : Attribute
{
}
