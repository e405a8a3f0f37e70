/*
 * Holds one reserved name from the string table. IsReserved upper-cases the input before an exact
 * list match, so the stored entry matches only if it is upper case, and null input throws.
 * JoinReservedNames joins the list with a string-table separator.
 */
using System;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class ReservedNames
{
    static private System.Collections.Generic.List<string> reservedNames;

    static ReservedNames()
    {
        reservedNames = new System.Collections.Generic.List<string>();
        reservedNames.Add(StringTable.GetString(1522684787));
    }

    public ReservedNames()
    {
    }

    public static bool IsReserved(string a)
    {
        return reservedNames.Contains(a.ToUpper());
    }
    public static string JoinReservedNames()
    {
        return string.Join(StringTable.GetString(1522870010), reservedNames.ToArray());
    }
}
