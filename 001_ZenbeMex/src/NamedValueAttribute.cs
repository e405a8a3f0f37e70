/*
 * Attribute holding a name and value fixed at construction plus four optional strings, repeatable
 * on any kind of target and not inherited; every member is hidden from debugger variable views.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
internal sealed class NamedValueAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string label;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string hint;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string tag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string note;

    /// <summary>
    /// Name and value are set only here; Label, Hint, Tag and Note are set as named arguments where
    /// the attribute is applied, and stay null otherwise.
    /// </summary>
    public NamedValueAttribute(string name, string value)
    {
        this.name = name;
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Name => name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Value => value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Label
    {
        get
        {
            return label;
        }

        set
        {
            label = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Hint
    {
        get
        {
            return hint;
        }

        set
        {
            hint = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Tag
    {
        get
        {
            return tag;
        }

        set
        {
            tag = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Note
    {
        get
        {
            return note;
        }

        set
        {
            note = value;
        }
    }
}
