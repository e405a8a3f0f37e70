using System;

/// <summary>
/// Marks a type or member; it carries nothing and nothing reads it at run time.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
internal sealed class MarkerAttribute2 : Attribute
{
}
