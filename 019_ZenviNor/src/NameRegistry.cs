/*
 * Holds a fixed, ordered set of nine names, each with a matching value, all filled once from
 * resource strings by the static constructor. IsKnown checks membership against the name list.
 * JoinValues concatenates the mapped values in list order with a separator between them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static System.String;

internal sealed class NameRegistry
{
    private static List<string> s_mDataDPDatNameTable;
    private static Dictionary<string, string> s_mDataDPDatEnumerationPairTable;

    static NameRegistry()
    {
        // The list keeps insertion order for JoinValues, and the dictionary provides the lookup.
        // Every name added to the list must also be a dictionary key, or JoinValues throws
        // KeyNotFoundException.
        s_mDataDPDatNameTable = new List<string>();
        s_mDataDPDatEnumerationPairTable = new Dictionary<string, string>();

        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302077));
        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302609));
        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302588));
        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302297));
        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302294));
        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302275));
        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302336));
        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302317));
        s_mDataDPDatNameTable.Add(ResourceStrings2.GetString(-923302362));

        // Dictionary.Add throws on a repeated key, so two equal resource strings here would fail
        // the type initializer, and every later use of NameRegistry would throw
        // TypeInitializationException.
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302077), ResourceStrings2.GetString(-923298075));
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302609), ResourceStrings2.GetString(-923298101));
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302588), ResourceStrings2.GetString(-923298139));
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302297), ResourceStrings2.GetString(-923298133));
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302294), ResourceStrings2.GetString(-923298113));
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302275), ResourceStrings2.GetString(-923298173));
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302336), ResourceStrings2.GetString(-923298153));
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302317), ResourceStrings2.GetString(-923288939));
        s_mDataDPDatEnumerationPairTable.Add(ResourceStrings2.GetString(-923302362), ResourceStrings2.GetString(-923288975));
    }

    public static bool IsKnown(string value)
    {
        // List.Contains uses default string equality, so the match is ordinal and case-sensitive.
        return s_mDataDPDatNameTable.Contains(value);
    }

    public static string JoinValues()
    {
        String tmpLabel = Empty;
        for (int i = 0; i < s_mDataDPDatNameTable.Count; i++)
        {
            tmpLabel += s_mDataDPDatEnumerationPairTable[s_mDataDPDatNameTable[i]] + ResourceStrings2.GetString(-923309299);
        }
        // Removing only the last character strips the trailing separator when that separator is
        // one character long. For values A and B with separator ',' the text goes from 'A,B,' to
        // 'A,B'.
        return tmpLabel.Remove(tmpLabel.Length - 1, 1);
    }
}
