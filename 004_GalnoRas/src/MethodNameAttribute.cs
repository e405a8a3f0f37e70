/*
 * Marks a method with a settable name string; it is allowed only on methods and is not inherited
 * by overrides.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class MethodNameAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string methodName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string MethodName
    {
        get { return methodName; }
        set { methodName = value; }
    }
}
