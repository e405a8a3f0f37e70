using System;

/// <summary>
/// Marks a type; it carries no data and no code reads it.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
internal sealed class SerializationMarkerAttribute : Attribute
{
}
