using System;

/// <summary>
/// Marks a module with a version number.
/// </summary>
[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[InternalMarker]
internal sealed class ModuleVersionAttribute : Attribute
{
    /// <summary>
    /// The version number.
    /// </summary>
    public readonly int Value;

    /// <summary>
    /// Only one such attribute is allowed per module, and it is not inherited.
    /// </summary>
    public ModuleVersionAttribute(int value)
    {
        Value = value;
    }
}
