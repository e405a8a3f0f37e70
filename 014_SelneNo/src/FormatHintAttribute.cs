/*
 * Marker attribute without data, allowed once per property.
 */
using System;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
internal sealed class FormatHintAttribute : Attribute
{
    public FormatHintAttribute() {}
}
