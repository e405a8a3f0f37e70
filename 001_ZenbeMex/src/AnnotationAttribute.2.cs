/*
 * Attribute with no data for fields, properties and parameters; Inherited = false stops it passing
 * to overriding members.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter, Inherited = false)]
internal sealed class AnnotationAttribute : Attribute
{
    /// <summary>
    /// Ctor.
    /// </summary>
    public AnnotationAttribute()
    {
    }
}
