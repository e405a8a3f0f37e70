using System;

/// <summary>
/// Marks a property that holds one attribute of an IFC entity.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
internal sealed class zkb : Attribute
{
}
