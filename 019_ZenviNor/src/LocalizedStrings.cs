/*
 * Keeps texts of four kinds, each in its own dictionary keyed by an integer locale. Writers add
 * texts per kind and locale. Readers take a single locale, the default, or all values. BuildPairs
 * matches multi-line texts with variable texts by locale. Any kind outside the four makes readers
 * return null and writers do nothing.
 */
using System;
using System.Collections.Generic;

internal sealed class LocalizedStrings {
    private readonly Dictionary<int, string> variableTexts = new Dictionary<int, string>();
    private readonly Dictionary<int, string> attributes = new Dictionary<int, string>();
    private readonly Dictionary<int, string> multiLineTexts = new Dictionary<int, string>();
    private readonly Dictionary<int, string> descriptions = new Dictionary<int, string>();

    /// <summary>
    /// Texts rejected by HasText are dropped and never stored. A second text for the same kind and
    /// locale replaces the first.
    /// </summary>
    public void SetString(NameId kind, int locale, string text) {
        if (!ConversionUtilities.HasText(text))
            return;
        Dictionary<int, string> dictionary = GetDictionary(kind);
        if (dictionary == null)
            return;
        dictionary[locale] = text;
    }

    /// <summary>
    /// Throws when the kind is unknown or has no texts, because GetDefaultString returns null in
    /// both cases.
    /// </summary>
    public string GetRequiredString(NameId kind) {
        string empty = GetDefaultString(kind);
        if (empty == null)
            throw new InvalidOperationException("No text could be read for the given text container type.");
        return empty;
    }

    /// <summary>
    /// Returns the text under key 1033 when there is one, and otherwise the first value the
    /// dictionary enumerates.
    /// </summary>
    public string GetDefaultString(NameId kind) {
        Dictionary<int, string> dictionary = GetDictionary(kind);
        if (dictionary == null || dictionary.Count <= 0)
            return null;
        string str;
        if (!dictionary.TryGetValue(1033, out str))
            str = GetFirstValue(dictionary);
        return str;
    }

    /// <summary>
    /// Returns null for an unknown kind, an empty dictionary, or a missing locale.
    /// </summary>
    public string GetString(NameId kind, int locale) {
        Dictionary<int, string> dictionary = GetDictionary(kind);
        if (dictionary == null || dictionary.Count <= 0)
            return null;
        string str;
        dictionary.TryGetValue(locale, out str);
        return str;
    }

    /// <summary>
    /// An unknown kind gives null, while a known kind with no texts gives an empty array.
    /// </summary>
    public string[] GetAllStrings(NameId kind) {
        Dictionary<int, string> dictionary = GetDictionary(kind);
        if (dictionary == null)
            return null;
        string[] strArray = new string[dictionary.Count];
        int num = 0;
        foreach (string str in dictionary.Values)
            strArray[num++] = str;
        return strArray;
    }

    /// <summary>
    /// Builds one pair per multi-line text, or returns null if either dictionary is empty. The
    /// variable text is looked up by the same key, then by 1033, then as the first value. With
    /// multi-line {1031:"A", 1033:"B"} and variable {1033:"X"}, the result is ("X","A") and
    /// ("X","B").
    /// </summary>
    internal LabelRecord2[] BuildPairs() {
        Dictionary<int, string> dictionary1 = GetDictionary(NameId.MultiLineText);
        Dictionary<int, string> dictionary2 = GetDictionary(NameId.VariableText);
        if (dictionary1.Count == 0 || dictionary2.Count == 0)
            return null;
        var totArray = new LabelRecord2[dictionary1.Count];
        int num = 0;
        foreach (var keyValuePair in dictionary1) {
            string str;
            if (!dictionary2.TryGetValue(keyValuePair.Key, out str) && !dictionary2.TryGetValue(1033, out str))
                str = GetFirstValue(dictionary2);
            totArray[num++] = new LabelRecord2(str, keyValuePair.Value);
        }
        return totArray;
    }

    private Dictionary<int, string> GetDictionary(NameId kind) {
        switch (kind) {
            case NameId.VariableText:
                return variableTexts;
            case NameId.Attribute:
                return attributes;
            case NameId.MultiLineText:
                return multiLineTexts;
            case NameId.Description:
                return descriptions;
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the first value in enumeration order, or null for an empty dictionary.
    /// </summary>
    private static string GetFirstValue(Dictionary<int, string> dictionary) {
        foreach (string str in dictionary.Values)
            return str;
        return null;
    }
}
