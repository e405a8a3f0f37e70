/*
 * Declares a marker attribute with no members, allowed on fields, properties, return values and
 * parameters, and not inherited by derived members.
 */
#pragma warning disable 1591

[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property |
                       System.AttributeTargets.ReturnValue | System.AttributeTargets.Parameter,
                       Inherited = false)]
sealed class AnnotationAttribute : System.Attribute
{
}
