using System;

/// <summary>
/// Marks a class; it carries no data and no code reads it.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
internal sealed class CodecMarkerAttribute : Attribute
{
}
