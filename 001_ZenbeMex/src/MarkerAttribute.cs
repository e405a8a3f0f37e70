/*
 * Empty marker attribute for properties, fields, parameters and return values, not inherited by
 * derived members.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class MarkerAttribute : Attribute
{
    public MarkerAttribute()
    { }

}
