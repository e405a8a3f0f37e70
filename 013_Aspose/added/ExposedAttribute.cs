using System;

/// <summary>
/// Marks a field or property that takes part in the serialized form, optionally at a given position.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
internal sealed class ExposedAttribute : Attribute
{
    public int Order { get; set; }
}
