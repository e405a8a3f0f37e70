using System;

/// <summary>
/// Marks the constructor that gives a settings type its default values.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor)]
internal sealed class DefaultCtorAttribute : Attribute
{
}
