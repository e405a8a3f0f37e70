using System;

/// <summary>
/// Marks the constructor that the serialized form is restored through.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor)]
internal sealed class ConstructorAttribute : Attribute
{
}
