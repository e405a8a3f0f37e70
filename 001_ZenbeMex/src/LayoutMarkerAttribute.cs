/*
 * A marker with no data for properties, fields and parameters; overriding members do not inherit
 * it.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
internal sealed class LayoutMarkerAttribute : Attribute
{
    public LayoutMarkerAttribute()
    {
    }
}
