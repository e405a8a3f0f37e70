/*
 * Defines an attribute that may appear at most once on a method and is not inherited. The
 * constructor fixes the method name; display name, kind, value type and the enabled flag are set
 * through named arguments. The fields and properties are hidden from the debugger's variable
 * views. Named arguments left unset keep their defaults: null strings and type, the default kind,
 * and Enabled false.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MethodBindingAttribute2 : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string methodName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string displayName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private kfn kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Type valueType;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool enabled;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string MethodName => methodName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string DisplayName
    {
        get
        {
            return displayName;
        }
        set
        {
            displayName = value;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public kfn Kind
    {
        get
        {
            return kind;
        }
        set
        {
            kind = value;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Type ValueType
    {
        get
        {
            return valueType;
        }
        set
        {
            valueType = value;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Enabled
    {
        get
        {
            return enabled;
        }
        set
        {
            enabled = value;
        }
    }
    /// <summary>
    /// This is the only required argument, and it is stored exactly as given, including null.
    /// </summary>
    public MethodBindingAttribute2(string d)
    {
        methodName = d;
    }
}
