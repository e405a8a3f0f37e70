/*
 * Attribute applied at most once to a field, property or parameter, and not inherited, carrying a
 * key and format arguments. The key-only constructor stores an empty array, so GetArguments never
 * returns null for it. Both fields are hidden from the debugger.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
internal sealed class ResourceKeyAttribute : Attribute
{
    public ResourceKeyAttribute(string key)
    {
        this.key = key;
        arguments = Array.Empty<object>();
    }

    public ResourceKeyAttribute(string key, params object[] arguments)
    {
        this.key = key;
        this.arguments = arguments;
    }

    public string GetKey()
    {
        return key;
    }

    public object[] GetArguments()
    {
        return arguments;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string key;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object[] arguments;
}
