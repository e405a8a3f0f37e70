/*
 * Data-free marker attribute for fields, parameters and properties; not inherited by derived
 * members.
 */
using System;

[AttributeUsage(
    AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property,
    Inherited = false)]
internal sealed class ValueAnnotationAttribute : Attribute {
    public ValueAnnotationAttribute() { }
}
