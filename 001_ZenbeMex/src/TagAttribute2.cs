using System;

/// <summary>
/// Marks a property, field, parameter or return value.
/// </summary>
[AttributeUsage(AttributeTargets.Property |
    AttributeTargets.Field |
    AttributeTargets.Parameter |
    AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class TagAttribute2 : Attribute
{
    /// <summary>
    /// Inherited is false, so overriding members do not carry the mark.
    /// </summary>
    public TagAttribute2()
    {
    }
}
