/*
 * Method-level attribute, at most one per method and not inherited, with a required name plus
 * optional Alias, Converter, TargetType and IsRequired set as named arguments. Every backing field
 * and property is hidden from the debugger's variable display.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MethodBindingAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _method;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EventHandlerKind _kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Type _type;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _static;

    /// <summary>
    /// The name is the only positional argument; the others stay null, the enum default and false
    /// until set.
    /// </summary>
    public MethodBindingAttribute(string name)
    {
        _name = name;
    }

    public string GetName()
    {
        return _name;
    }

    /// <summary>
    /// Alias reads and writes _method; IsRequired below likewise reads and writes _static.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Alias
    {
        get { return _method; }
        set { _method = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public EventHandlerKind Converter
    {
        get { return _kind; }
        set { _kind = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Type TargetType
    {
        get { return _type; }
        set { _type = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsRequired
    {
        get { return _static; }
        set { _static = value; }
    }
}
