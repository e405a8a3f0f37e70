using System;

/// <summary>
/// AttributeTarget
/// </summary>
[AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class PersistedAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PersistedAttribute"/> class.
    /// </summary>
    public PersistedAttribute()
    {
    }
}
