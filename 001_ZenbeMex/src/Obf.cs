/*
 * Declares a node type whose clone is a fresh empty instance, and a marker attribute for
 * properties, fields, parameters and return values.
 */
#pragma warning disable CS1591

internal sealed class CopyableNode : CloneableBase
{
    public CopyableNode()
    {
    }

    internal override ICloneable acsf()
    {
        return new CopyableNode();
    }
}

[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class ExcludeAttribute : System.Attribute
{
    public ExcludeAttribute()
    {
    }
}
