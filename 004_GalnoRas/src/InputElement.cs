/*
 * Represents an HTML input element whose kind comes from the InputType enumeration. The
 * constructor accepts only declared enumeration values. All other fields keep their defaults: null
 * strings, zero numbers and false.
 */
using System;
using System.ComponentModel;

internal sealed class InputElement : HtmlElementBase2, IFinalizable
{
    public const String TagName = "input";

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private String firstText = default(string);
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private InputElement.InputType inputType = default(InputElement.InputType);
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private String secondText = default(string);
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private String thirdText = default(string);
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ushort firstNumber = default(ushort);
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ushort secondNumber = default(ushort);
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flag = default(bool);
    public InputElement(InputElement.InputType type)
    {
        // Enum.IsDefined rejects casts such as (InputType)14. The InvalidEnumArgumentException
        // then reports the raw value narrowed to a byte.
        if (!System.Enum.IsDefined(type.GetType(), type))
        {
            throw new InvalidEnumArgumentException(nameof(type), (byte)type, type.GetType());
        }

        this.inputType = type;
    }

    /// <summary>
    /// Stored as a byte, and its values run from 0 to 13 without gaps.
    /// </summary>
    public enum InputType : byte
    {
        Text = 0,
        Password = 1,
        Radio = 2,
        Checkbox = 3,
        Hidden = 4,
        Button = 5,
        Submit = 6,
        Reset = 7,
        File = 8,
        Image = 9,
        Number = 10,
        Date = 11,
        Time = 12,
        DateTimeLocal = 13
    }
}
