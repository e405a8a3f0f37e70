/*
 * Marker attribute with no members, allowed once on a class or struct.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false)]
internal sealed class SingleInstanceAttribute : Attribute
{
}
