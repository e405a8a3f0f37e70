/*
 * Parses a URL query string into a case-insensitive name-value collection and returns the first
 * value for one key, or for the first of several keys that is present. Names and values are
 * percent-decoded, with plus signs read as spaces.
 */
using System;
using System.Collections.Specialized;

internal static class QueryStringParser2
{
    /// <summary>
    /// Returns null for null or blank input; otherwise it returns a collection, which is empty when
    /// nothing follows the first '?'.
    /// </summary>
    private static NameValueCollection ParseQueryString(string query)
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(query))
        {
            return null;
        }
        int num;
        int num2;
        var queryIndex = query.IndexOf('?');
        if ((queryIndex > -1))
        {
            query = query.Substring((queryIndex + 1));
        }

        NameValueCollection result = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
        var length = query.Length;
        // Each pass of the outer loop reads one '&'-separated segment, and only its first '='
        // splits name from value, so later '=' stay in the value. E.g. "a=1&b=x=y&c" gives a:"1",
        // b:"x=y", and the value "c" under a null name.
        for (num = 0; (num < length); num++)
        {
            int startIndex = num;
            num2 = -1;
            for (; (num < length); num++)
            {
                switch (query[num])
                {
                    case '=':
                        if ((num2 < 0))
                        {
                            num2 = num;
                        }
                        continue;

                    case '&':
                        break;

                    default:
                        continue;
                }
                break;
            }
            string name = null;
            string str2 = null;
            if ((num2 >= 0))
            {
                name = query.Substring(startIndex, (num2 - startIndex));
                str2 = query.Substring((num2 + 1), ((num - num2) - 1));
            }
            else
            {
                str2 = query.Substring(startIndex, (num - startIndex));
            }
            result.Add(DecodeComponent(name), DecodeComponent(str2));
            // A trailing '&' adds one more null-named empty entry, since the loop ends without
            // starting another segment.
            if (((num == (length - 1)) && (query[num] == '&')))
            {
                result.Add(null, string.Empty);
            }
        }
        return result;
    }

    internal static string GetQueryValue(string queryString, string key)
    {
        if (string.IsNullOrEmpty(key))
            return null;
        if (TextDirectionAlt.IsNullOrWhiteSpace(queryString))
            return null;
        var string2 = ParseQueryString(queryString).GetValues(key);
        if (string2 == null || string2.Length == 0)
            return null;
        return string2[0];
    }

    internal static string GetFirstQueryValue(string queryString, string[] keys)
    {
        if (keys == null || keys.Length == 0)
            return null;
        if (TextDirectionAlt.IsNullOrWhiteSpace(queryString))
            return null;
        var query = ParseQueryString(queryString);
        string[] item;
        // Keys are tried in the order given, so an earlier key wins even if a later one also
        // appears.
        foreach (var key in keys)
        {
            item = query.GetValues(key);
            if (item != null && item.Length > 0)
            {
                return item[0];
            }
        }
        return null;
    }

    internal static string DecodeComponent(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        // Plus signs become spaces before unescaping, so an encoded plus survives: "a+b%2Bc"
        // decodes to "a b+c".
        return Uri.UnescapeDataString(((string)(str.Replace('+', ' '))));
    }
}
