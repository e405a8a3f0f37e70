using System;

/// <summary>
/// Marker attribute with no data.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class ExecutionHintAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ExecutionHintAttribute"/> class.
    /// </summary>
    public ExecutionHintAttribute()
    {
    }
}
