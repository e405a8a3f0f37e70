using System;

/// <summary>
/// Marks a field or property whose value is serialized with its object; Order places it among the others.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
internal sealed class SerializedAttribute : Attribute
{
    private int order;

    public int Order
    {
        get { return this.order; }
        set { this.order = value; }
    }
}
