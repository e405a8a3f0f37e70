/*
 * Maps three nln values to StringTable labels; any other value, including an undefined cast,
 * throws ArgumentOutOfRangeException.
 */
using System;

internal sealed class EnumLabelMapper
{
    public static string LabelFor(nln type)
    {
        switch (type)
        {
            case nln.TextInput:
                return StringTable.cgza(1247229499);
            case nln.CheckBox:
                return StringTable.cgza(1247229483);
            case nln.DropDown:
                return StringTable.cgza(1247229476);
            default:
                throw new ArgumentOutOfRangeException(StringTable.cgza(1247229461), StringTable.cgza(1247229442));
        }
    }
}
