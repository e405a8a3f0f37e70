/*
 * Marker attribute without data for properties, fields, parameters and return values; it is not
 * inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class LayoutHintAttribute : Attribute
{
    public LayoutHintAttribute()
    {
    }
}
