/*
 * A parameter attribute, single-use and not inherited, that stores the name given to its
 * constructor and returns it through Name().
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
internal sealed class ParameterNameAttribute : Attribute
{
    public ParameterNameAttribute(String name)
    {
        this.name = name;
    }

    public String Name()
    {
        return name;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly String name;
}
