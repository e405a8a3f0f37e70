using System;

/// <summary>
/// Gives one priority byte to a type or method; it may be applied once and is not inherited.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
AllowMultiple = false, Inherited = false)]
[MarkerAttribute2]
internal sealed class PriorityAttribute : Attribute
{
    /// <summary>
    /// The priority.
    /// </summary>
    public readonly byte Priority;

    /// <summary>
    /// Initializes a new instance of the <see cref="PriorityAttribute"/> class.
    /// </summary>
    /// <param name="amount">The priority.</param>
    public PriorityAttribute(byte amount)
    {
        this.Priority = amount;
    }
}
