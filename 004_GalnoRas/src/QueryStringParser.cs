/*
 * Parses URL query strings and looks up values by name. ParseQuery drops everything up to the
 * first '?', splits on '&', splits each segment at its first '=', and decodes both parts into a
 * NameValueCollection whose names ignore case. The two lookups return the first value of the first
 * matching name, and they return null when the input is whitespace-only, no names are given, or
 * nothing matches. Lookups reparse the string on every call.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

internal static class QueryStringParser {
    private static NameValueCollection ParseQuery(string query) {
        if (TextDirectionHelper.IsWhiteSpaceOnly(query))
            return null;
        int queryStart = query.IndexOf('?');
        if (queryStart > -1)
            query = query.Substring(queryStart + 1);
        NameValueCollection nameValueCollection = new NameValueCollection((IEqualityComparer)StringComparer.OrdinalIgnoreCase);
        int length = query.Length;
        for (int index = 0; index < length; ++index) {
            int startIndex = index;
            int separatorIndex = -1;
            // This scans to the next '&' and records only the first '='. Later '=' characters stay
            // in the value, so "b=x=y" gives b = "x=y".
            for (; index < length; ++index) {
                char ch = query[index];
                if (ch == '=') {
                    if (separatorIndex < 0)
                        separatorIndex = index;
                } else if (ch == '&')
                    break;
            }
            string name = null;
            string val;
            if (separatorIndex >= 0) {
                name = query.Substring(startIndex, separatorIndex - startIndex);
                val = query.Substring(separatorIndex + 1, index - separatorIndex - 1);
            } else
                val = query.Substring(startIndex, index - startIndex);
            nameValueCollection.Add(QueryStringParser.DecodeValue(name), QueryStringParser.DecodeValue(val));
            // The outer ++index steps past each '&', so a trailing '&' would otherwise give no
            // entry for the empty segment after it.
            if (index == length - 1 && query[index] == '&')
                nameValueCollection.Add(null, string.Empty);
        }
        return nameValueCollection;
    }

    internal static string GetQueryValue(string query, string key) {
        if (string.IsNullOrEmpty(key) || TextDirectionHelper.IsWhiteSpaceOnly(query))
            return null;
        string[] values = QueryStringParser.ParseQuery(query).GetValues(key);
        return values == null || values.Length == 0 ? null : values[0];
    }

    internal static string GetFirstQueryValue(string query, string[] keys) {
        if (CollectionExtensions.IsNullOrEmpty<string>(keys) || TextDirectionHelper.IsWhiteSpaceOnly(query))
            return null;
        NameValueCollection nameValueCollection = QueryStringParser.ParseQuery(query);
        // Keys are tried in array order, and the first key that has any value wins, even when a
        // later key also matches.
        foreach (string name in keys) {
            string[] values = nameValueCollection.GetValues(name);
            if (values != null && values.Length != 0)
                return values[0];
        }
        return null;
    }

    internal static string DecodeValue(string value) {
        if (string.IsNullOrEmpty(value))
            return value;
        // Plus signs become spaces before percent-decoding, so "a+b%2B" decodes to "a b+".
        value = value.Replace('+', ' ');
        return Uri.UnescapeDataString(value);
    }
}
