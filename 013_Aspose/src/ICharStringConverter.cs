/*
 * Converts between a single char and text, with each direction also taking an index argument.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface ICharStringConverter
{
    string ToText(char value, int index);
    char ToChar(string text, int index);
}
