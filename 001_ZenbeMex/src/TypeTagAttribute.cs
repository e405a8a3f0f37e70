/*
 * An attribute that may appear several times on one class, carrying a TagName string and a
 * ScopeKind TagValue that are set through named arguments.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
internal sealed class TypeTagAttribute : BaseMarkerAttribute
{
    /// <summary>
    /// DebuggerBrowsable(Never) hides both backing fields and both properties from debugger
    /// variable windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string tagName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ScopeKind tagValue;

    public TypeTagAttribute(Type type)
    {
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string TagName
    {
        get
        {
            return tagName;
        }

        set
        {
            tagName = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ScopeKind TagValue
    {
        get
        {
            return tagValue;
        }

        set
        {
            tagValue = value;
        }
    }
}
