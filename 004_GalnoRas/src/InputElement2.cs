/*
 * Defines an HTML input element whose control type is fixed at construction and checked against
 * the InputType enum. It holds fields for name, value, placeholder, size, maximum length and
 * checked state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

sealed class InputElement2 : HtmlElementBase
{
    public const string TagName = "input";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private InputType type;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string placeholder;

    /// <summary>
    /// As a ushort, size is limited to the range 0 to 65535.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort size;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort maxLength;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isChecked;

    public enum InputType
    {
        Text,

        Password,

        Radio,

        Checkbox,

        Hidden,

        Button,

        Submit,

        Reset,

        File,

        Image,
        
        Number,

        Date,

        Time,

        DateTimeLocal
    }

    /// <summary>
    /// Enum.IsDefined rejects out-of-range casts such as (InputType)99, which then throw
    /// InvalidEnumArgumentException naming the "type" parameter.
    /// </summary>
    public InputElement2(InputType type) {
        if (!Enum.IsDefined(type.GetType(), type))
            throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
        this.type = type;
    }
}
