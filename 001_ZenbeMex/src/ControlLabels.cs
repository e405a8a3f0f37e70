/*
 * Maps each ControlKind value to a display name looked up by numeric key in StringTable2; any
 * other value throws ArgumentOutOfRangeException with a looked-up parameter name and message.
 */
using System;
internal sealed class ControlLabels
{
    public static string GetControlKindName(ControlKind type)
    {
        switch (type)
        {
            case ControlKind.TextInput:
                return StringTable2.Lookup(-2076830821);
            case ControlKind.CheckBox:
                return StringTable2.Lookup(-2076830837);
            case ControlKind.DropDown:
                return StringTable2.Lookup(-2076830844);
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076830795), StringTable2.Lookup(-2076830814));
        }
    }
}
