/*
 * Marker attribute with no members, allowed on constructors, methods and properties.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
[PortingNote("Autoporter attribute - not needed in java.")]
internal sealed class NotPortedAttribute : System.Attribute
{
}
