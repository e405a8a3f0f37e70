/*
 * Marker attribute with no data, for properties, fields and parameters, and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
internal sealed class RequiredMarkerAttribute : Attribute
{
    public RequiredMarkerAttribute()
    {
    }
}
