using System;

/// <summary>
/// Marks a method whose reads are followed; it carries no data and changes nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
internal sealed class TrackedAttribute : Attribute
{
}
