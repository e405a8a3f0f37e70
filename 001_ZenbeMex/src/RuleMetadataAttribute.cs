/*
 * Attaches a label, a resolver category and a required flag to a class or interface. The
 * parameterless constructor leaves them as null, the enum's zero value and false until named
 * arguments set them.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Only one instance is allowed per type, and types derived from a marked type do not inherit it.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
internal sealed class RuleMetadataAttribute : AttributeBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    string label;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ResolverKind category;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool isRequired;

    public RuleMetadataAttribute() { }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Label
    {
        get { return label; }
        set { label = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResolverKind Category
    {
        get { return category; }
        set { category = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsRequired
    {
        get { return isRequired; }
        set { isRequired = value; }
    }
}
