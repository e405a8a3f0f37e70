using System;

/// <summary>
/// Parameter-only attribute, once per parameter and not inherited, that stores its constructor
/// string and returns it from v().
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class pFG : Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string d;
    public pFG(string d)
    {
        this.d = d;
    }
    public string v()
    {
        return d;
    }
}
