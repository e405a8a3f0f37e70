/*
 * A TiffTagEntry whose name comes from ResourceStrings2 and whose TypeMap assigns a type to each
 * of nine looked-up field names: two SByte, two Ascii and five Rational. The three uint arguments
 * pass straight to the base.
 */
using System.Collections.Generic;

internal sealed class NamedCodeMap : TiffTagEntry
{
    public NamedCodeMap(uint first, uint second, uint third)
        : base(ResourceStrings2.GetString(-923530263), first, second, third)
    {
        InitializeEntries();
    }

    protected void InitializeEntries()
    {
        // A fresh dictionary replaces any earlier map, and Add throws if two names resolve to the
        // same string.
        TypeMap = new Dictionary<string, FieldType>();
        TypeMap.Add(ResourceStrings2.GetString(-923341998), FieldType.SByte);
        TypeMap.Add(ResourceStrings2.GetString(-923531440), FieldType.SByte);
        TypeMap.Add(ResourceStrings2.GetString(-923531474), FieldType.Ascii);
        TypeMap.Add(ResourceStrings2.GetString(-923531514), FieldType.Ascii);
        TypeMap.Add(ResourceStrings2.GetString(-923451260), FieldType.Rational);
        TypeMap.Add(ResourceStrings2.GetString(-923528385), FieldType.Rational);
        TypeMap.Add(ResourceStrings2.GetString(-923528436), FieldType.Rational);
        TypeMap.Add(ResourceStrings2.GetString(-923528423), FieldType.Rational);
        TypeMap.Add(ResourceStrings2.GetString(-923527945), FieldType.Rational);
    }
}
