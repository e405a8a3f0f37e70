using System;

/// <summary>
/// Applies to properties and fields only, at most once per member.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class PersistedAttribute : AttributeBase
{
    public PersistedAttribute()
    {
    }
}
