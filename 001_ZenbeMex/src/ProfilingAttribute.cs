/*
 * Marker attribute with no members, applicable to classes, structs, constructors and methods.
 */
using System;

/// <summary>
/// Inherited = false: derived classes and overriding methods do not pick it up through inherited
/// attribute lookup.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method, Inherited = false)]
internal sealed class ProfilingAttribute : Attribute
{
    public ProfilingAttribute()
    {
    }
}
