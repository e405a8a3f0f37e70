/*
 * Attribute carrying a text note; it can be applied several times to classes, structs,
 * constructors, methods and interfaces. The parameterless constructor sets the text to an empty
 * string rather than null, and the other constructor stores whatever is passed.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Attaches a free-form note to a code element.
/// </summary>
[AttributeUsage(System.AttributeTargets.Class | AttributeTargets.Struct | System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Interface, AllowMultiple = true)]
internal sealed class NoteAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string text;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Text
    {
        get
        {
            return text;
        }

        set
        {
            text = value;
        }
    }

    public NoteAttribute()
    {
        Text = "";
    }

    public NoteAttribute(string text)
    {
        Text = text;
    }
}
