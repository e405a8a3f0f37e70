/*
 * Marker attribute with no data, for properties, fields, parameters and return values; not
 * inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class MetadataTagAttribute : Attribute
{
    public MetadataTagAttribute()
    {
    }
}
