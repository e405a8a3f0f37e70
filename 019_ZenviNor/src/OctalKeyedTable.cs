/*
 * Maps integer keys to text, filling itself from a fixed list of digit codes that are each read as
 * base 8 to form the key. LoadDefaultEntries feeds every pair through AddOctalEntry, which
 * converts the code and writes through the typed indexer, so a code that appears twice just
 * rewrites its slot. StoreText and the indexer take an already numeric key and do no base-8
 * conversion, so a caller must pass the converted number to reach a loaded entry. A read of a key
 * that was never stored returns null.
 */
using System;
using System.Collections;

/// <summary>
/// Keys are boxed ints; a lookup through the inherited object indexer must also pass an int,
/// because a long or a string with the same value is a different Hashtable key.
/// </summary>
internal sealed class OctalKeyedTable : Hashtable
{
    /// <summary>
    /// The key is used as given: StoreText(18, text) replaces the entry loaded from the code "22",
    /// since 2*8 + 2 = 18.
    /// </summary>
    public void StoreText(int key, string value)
    {
        this[key] = value;
    }

    public string this[int key]
    {
        // Hashtable yields null for a missing key and the cast passes null through; a non-string
        // value stored through the inherited indexer would make this cast throw
        // InvalidCastException.
        get { return (string)base[key]; }
        // Assignment replaces any existing value instead of throwing as Hashtable.Add would on a
        // duplicate key.
        set { base[key] = value; }
    }

    public void LoadDefaultEntries()
    {
        // Every repeated code in this list pairs with the same text as its first use, and distinct
        // valid codes parse to distinct keys, so the finished table does not depend on the order
        // of these calls.
        AddOctalEntry("2326", "CAD2326");
        AddOctalEntry("2327", "CAD2327");
        AddOctalEntry("2333", "CAD2333");
        AddOctalEntry("2337", "CAD2337");
        AddOctalEntry("2341", "CAD2341");
        AddOctalEntry("2345", "CAD2345");
        AddOctalEntry("2363", "CAD2363");
        AddOctalEntry("2367", "CAD2367");
        AddOctalEntry("2373", "CAD2373");
        AddOctalEntry("2377", "CAD2377");
        AddOctalEntry("2411", "CAD2411");
        AddOctalEntry("2415", "CAD2415");
        AddOctalEntry("2423", "CAD2423");
        AddOctalEntry("2447", "CAD2447");
        AddOctalEntry("2457", "CAD2457");
        AddOctalEntry("2465", "CAD2465");
        AddOctalEntry("2501", "CAD2501");
        AddOctalEntry("2506", "CAD2506");
        AddOctalEntry("2510", "CAD2510");
        AddOctalEntry("2733", "CAD2733");
        AddOctalEntry("2737", "CAD2737");
        AddOctalEntry("2741", "CAD2741");
        AddOctalEntry("2747", "CAD2747");
        AddOctalEntry("2753", "CAD2753");
        AddOctalEntry("2755", "CAD2755");
        AddOctalEntry("2761", "CAD2761");
        AddOctalEntry("2763", "CAD2763");
        AddOctalEntry("2765", "CAD2765");
        AddOctalEntry("2771", "CAD2771");
        AddOctalEntry("2777", "CAD2777");
        AddOctalEntry("2561", "CAD2561");
        AddOctalEntry("2773", "CAD2773");
        AddOctalEntry("2355", "CAD2355");
        // 2811 and 2817 contain the digit 8, and 2729 below contains a 9, so these calls add
        // nothing to the table.
        AddOctalEntry("2811", "CAD2811");
        AddOctalEntry("2817", "CAD2817");
        AddOctalEntry("2007", "CAD2007");
        AddOctalEntry("2775", "CAD2775");
        AddOctalEntry("2701", "CAD2701");
        AddOctalEntry("2043", "CAD2043");
        AddOctalEntry("2729", "CAD2729");
        AddOctalEntry("2703", "CAD2703");
        AddOctalEntry("2133", "CAD2133");
        AddOctalEntry("2715", "CAD2715");
        AddOctalEntry("2137", "CAD2137");
        AddOctalEntry("2147", "CAD2147");
        AddOctalEntry("2151", "CAD2151");
        AddOctalEntry("2537", "CAD2537");
        AddOctalEntry("2153", "CAD2153");
        AddOctalEntry("1037", "CAD1037");
        AddOctalEntry("1041", "CAD1041");
        AddOctalEntry("1057", "CAD1057");
        AddOctalEntry("2777", "CAD2777");
        AddOctalEntry("2161", "CAD2161");
        AddOctalEntry("2163", "CAD2163");
        AddOctalEntry("2165", "CAD2165");
        AddOctalEntry("2177", "CAD2177");
        AddOctalEntry("2175", "CAD2175");
        AddOctalEntry("2167", "CAD2167");
        AddOctalEntry("2203", "CAD2203");
        AddOctalEntry("2773", "CAD2773");
        AddOctalEntry("2207", "CAD2207");
        AddOctalEntry("2341", "CAD2341");
        AddOctalEntry("2231", "CAD2231");
        AddOctalEntry("2765", "CAD2765");
        AddOctalEntry("2237", "CAD2237");
        AddOctalEntry("2741", "CAD2741");
        AddOctalEntry("2243", "CAD2243");
        AddOctalEntry("1025", "CAD1025");
        AddOctalEntry("2255", "CAD2255");
        AddOctalEntry("2255", "CAD2255");
        AddOctalEntry("2267", "CAD2267");
        AddOctalEntry("2271", "CAD2271");
        AddOctalEntry("2275", "CAD2275");
        AddOctalEntry("2275", "CAD2275");
        AddOctalEntry("2731", "CAD2731");
        AddOctalEntry("2721", "CAD2721");
        AddOctalEntry("2411", "CAD2411");
        AddOctalEntry("2735", "CAD2735");
        AddOctalEntry("2750", "CAD2750");
        AddOctalEntry("1061", "CAD1061");
        AddOctalEntry("2753", "CAD2753");
        AddOctalEntry("2767", "CAD2767");
        AddOctalEntry("2771", "CAD2771");
        AddOctalEntry("2721", "CAD2721");
        AddOctalEntry("2765", "CAD2765");
        AddOctalEntry("2731", "CAD2731");
        AddOctalEntry("2731", "CAD2731");
        AddOctalEntry("2316", "CAD2316");
        AddOctalEntry("2335", "CAD2335");
        AddOctalEntry("2355", "CAD2355");
        AddOctalEntry("2321", "CAD2321");
        AddOctalEntry("2331", "CAD2331");
        AddOctalEntry("2361", "CAD2361");
        AddOctalEntry("2341", "CAD2341");
        AddOctalEntry("2371", "CAD2371");
        AddOctalEntry("2401", "CAD2401");
        AddOctalEntry("2311", "CAD2311");
        AddOctalEntry("2721", "CAD2721");
        AddOctalEntry("2351", "CAD2351");
        AddOctalEntry("1057", "CAD1057");
        AddOctalEntry("2405", "CAD2405");
        AddOctalEntry("2745", "CAD2745");
        AddOctalEntry("2307", "CAD2307");
        AddOctalEntry("2727", "CAD2727");
        AddOctalEntry("2331", "CAD2331");
        AddOctalEntry("2014", "CAD2014");
        AddOctalEntry("2022", "CAD2022");
        AddOctalEntry("2771", "CAD2771");
        AddOctalEntry("2006", "CAD2006");
        AddOctalEntry("2765", "CAD2765");
        AddOctalEntry("2014", "CAD2014");
        AddOctalEntry("2762", "CAD2762");
        AddOctalEntry("2742", "CAD2742");
        AddOctalEntry("2022", "CAD2022");
        AddOctalEntry("2722", "CAD2722");
        AddOctalEntry("2002", "CAD2002");
        AddOctalEntry("1102", "CAD1102");
        AddOctalEntry("2221", "CAD2221");
        AddOctalEntry("2151", "CAD2151");
        AddOctalEntry("2447", "CAD2447");
        AddOctalEntry("2014", "CAD2014");
        // Codes need no fixed width: "22" becomes key 18 and "35" becomes 3*8 + 5 = 29.
        AddOctalEntry("22", "CAD22");
        AddOctalEntry("35", "CAD35");
        AddOctalEntry("1036", "CAD1036");
        AddOctalEntry("1040", "CAD1040");
        AddOctalEntry("1026", "CAD1026");
        AddOctalEntry("1034", "CAD1034");
        AddOctalEntry("1036", "CAD1036");
        AddOctalEntry("1046", "CAD1046");
        AddOctalEntry("1052", "CAD1052");
        AddOctalEntry("1064", "CAD1064");
        AddOctalEntry("1026", "CAD1026");
        AddOctalEntry("2002", "CAD2002");
        AddOctalEntry("1002", "CAD1002");
        AddOctalEntry("1012", "CAD1012");
        AddOctalEntry("1032", "CAD1032");
        AddOctalEntry("2102", "CAD2102");
        AddOctalEntry("2112", "CAD2112");
        AddOctalEntry("2126", "CAD2126");
        AddOctalEntry("2132", "CAD2132");
        AddOctalEntry("2), ", "CAD2132");
        AddOctalEntry("2152", "CAD2152");
        AddOctalEntry("2162", "CAD2162");
        AddOctalEntry("2011", "CAD2011");
        AddOctalEntry("2001", "CAD2001");
        AddOctalEntry("2021", "CAD2021");
        AddOctalEntry("2022", "CAD2022");
        AddOctalEntry("2023", "CAD2023");
        AddOctalEntry("2024", "CAD2024");
    }

    /// <summary>
    /// The key is the code read as base 8, so "2326" is stored under 2*512 + 3*64 + 2*8 + 6 = 1238.
    /// The text keeps the code's written digits, so key and text do not share a numeric value.
    /// A code with any character outside 0-7 is not valid base 8 and is skipped.
    /// </summary>
    protected void AddOctalEntry(string octalNumber, string stringValue)
    {
        // Only FormatException is caught; a code too long for Int32, such as twelve 7s, would
        // raise OverflowException out of LoadDefaultEntries with the earlier entries already
        // stored.
        int intValue;
        try
        {
            intValue = Convert.ToInt32(octalNumber, 8);
        }
        catch (FormatException)
        {
            // Returning here leaves the table unchanged for this code.
            return;
        }
        // Written through the typed indexer, so a code seen earlier has its text replaced rather
        // than causing an error.
        this[intValue] = stringValue;
    }
}
