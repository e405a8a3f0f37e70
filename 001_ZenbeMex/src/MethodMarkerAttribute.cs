/*
 * Attribute that can be placed once on a method and is not inherited by overriding methods. It
 * carries a method name fixed at construction plus four settable values: a description, a
 * PropertyKind handler, a value Type and an enabled flag. Every member is marked
 * DebuggerBrowsableState.Never, which hides them from debugger variable windows. Any value not set
 * in the attribute usage keeps its type default: null, default(PropertyKind) or false.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MethodMarkerAttribute : Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string methodName;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string description;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PropertyKind handler;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Type valueType;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isEnabled;

    /// <summary>
    /// The name is stored as given; null or empty strings are accepted without checks.
    /// </summary>
    public MethodMarkerAttribute(string methodName)
    {
        this.methodName = methodName;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string MethodName
    {
        get { return methodName; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public PropertyKind Handler
    {
        get { return handler; }
        set { handler = value; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Type ValueType
    {
        get { return valueType; }
        set { valueType = value; }
    }

    /// <summary>
    /// False unless the attribute usage sets it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }
}
