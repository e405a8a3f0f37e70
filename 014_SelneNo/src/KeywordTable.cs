/*
 * Builds a fixed, ordered set of decoded keys once, in the static constructor, and maps each key
 * to a decoded value. IsKnownKey tests membership against the key list. JoinValues walks that list
 * in insertion order, looks up each key's value in the map and concatenates the values with a
 * decoded separator.
 */
using System;
using System.Collections.Generic;

internal sealed class KeywordTable
{
    /// <summary>
    /// Holds the key order, because the dictionary alone does not promise an enumeration order;
    /// JoinValues iterates this list.
    /// </summary>
    private static List<string> keys;
    private static Dictionary<string, string> ident;

    /// <summary>
    /// Each key is decoded a second time for the dictionary, so IsKnownKey and the lookup in
    /// JoinValues rely on DecodeString giving equal strings for the same number.
    /// </summary>
    static KeywordTable()
    {
        KeywordTable.keys = new List<string>();
        KeywordTable.ident = new Dictionary<string, string>();
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966344));
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966365));
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966382));
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966371));
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966388));
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966281));
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966298));
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966319));
        KeywordTable.keys.Add(StringDecoder.DecodeString(312966304));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966344), StringDecoder.DecodeString(312966325));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966365), StringDecoder.DecodeString(312966215));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966382), StringDecoder.DecodeString(312966237));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966371), StringDecoder.DecodeString(312966227));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966388), StringDecoder.DecodeString(312966247));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966281), StringDecoder.DecodeString(312966267));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966298), StringDecoder.DecodeString(312966159));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966319), StringDecoder.DecodeString(312966147));
        KeywordTable.ident.Add(StringDecoder.DecodeString(312966304), StringDecoder.DecodeString(312966207));
    }

    public static bool IsKnownKey(string key)
    {
        return KeywordTable.keys.Contains(key);
    }

    public static string JoinValues()
    {
        string str = string.Empty;
        for (int index = 0; index < KeywordTable.keys.Count; ++index)
            str = str + KeywordTable.ident[KeywordTable.keys[index]] + StringDecoder.DecodeString(312507021);
        // Drops the last character of the built string. The nine keys added above keep the string
        // from being empty, so Remove always gets a valid index.
        return str.Remove(str.Length - 1, 1);
    }
}
