/*
 * Declares an empty marker attribute that may be placed on classes, methods or the assembly.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Method)]
internal sealed class ScopeMarkerAttribute : Attribute
{
    public ScopeMarkerAttribute()
    {
    }
}
