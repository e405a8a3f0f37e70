/*
 * Marker attribute with no members, for parameters, fields and properties; not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property, Inherited = false)]
internal sealed class TagAttribute4 : Attribute
{
}
