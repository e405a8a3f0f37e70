using System;
using System.Collections.Specialized;
using System.Linq;

/// @x Helper methods for processing URIs.
internal static class QueryStringParser
{
    /// @x Parses the collection of HTTP query string variables.
    /// @param uri The HTTP query string.
    /// @returns \link NameValueCollection\endlink instance containing the query string.
    private static NameValueCollection ParseQuery(string uri)
    {
        if (TextFlow.IsBlank(uri)) return null;

        const char identifierAssignment = '=';
        const char pairAssignment = '&';

        // Everything up to the first '?' is dropped. A string without '?' is parsed whole.
        int index = uri.IndexOf('?');
        if (index > -1)
            uri = uri.Substring(index + 1);

        // Names are matched ignoring case.
        var result = new NameValueCollection(StringComparer.OrdinalIgnoreCase);

        var l = uri.Length;
        for (var i = 0; i < l; i++)
        {
            var si = i;
            var ti = -1;

            while (i < l)
            {
                var ch = uri[i];
                if (ch == identifierAssignment)
                {
                    // Only the first '=' splits the pair, so "a=b=c" gives name a and value "b=c".
                    if (ti < 0) ti = i;
                }
                else if (ch == pairAssignment)
                {
                    break;
                }

                i++;
            }

            string name = null;
            string value = null;
            if (ti >= 0)
            {
                name = uri.Substring(si, ti - si);
                value = uri.Substring(ti + 1, i - ti - 1);
            }
            else
            {
                // A pair without '=' is stored under a null name.
                value = uri.Substring(si, i - si);
            }
            result.Add(UnescapeValue(name), UnescapeValue(value));

            // A trailing '&' adds one more null-named empty value; "a=1&" gives a=1 plus (null,
            // "").
            if (i == l - 1 && uri[i] == pairAssignment)
                result.Add(null, string.Empty);
        }

        return result;
    }

    /// @x Returns the specified HTTP query string variable.
    /// @param uri The HTTP query string.
    /// @param id The name.
    /// @returns The specified string variable.
    internal static string GetQueryValue(string uri, string id)
    {
        if (string.IsNullOrEmpty(id)) return null;
        if (TextFlow.IsBlank(uri)) return null;

        // ParseQuery returns null only for blank input, which is ruled out above.
        string[] values = ParseQuery(uri).GetValues(id);
        if (values is null || values.Length == 0) return null;

        // When a name repeats, its first value wins.
        return values.First();
    }

    /// @x Returns the first found HTTP query string variable.
    /// @param uri The HTTP query string.
    /// @param ids The names.
    /// @returns The specified string variable.
    internal static string GetFirstQueryValue(string uri, string[] ids)
    {
        if (EnumerableExtensions.IsEmptySequence(ids)) return null;
        if (TextFlow.IsBlank(uri)) return null;

        var collection = ParseQuery(uri);

        // ids are tried in the given order; the first id that has a value wins, not the first one
        // in the query.
        foreach (var id in ids)
        {
            string[] value = collection.GetValues(id);
            if (value != null && value.Length != 0)
                return value.First();
        }

        return null;
    }

    /// @x Decodes the specified URL-encoded string.
    /// @remarks [W3C Recommendation "HTML 4.01 Specification - Appendix B.2.1 Query Strings"](http://www.w3.org/TR/html401/appendix/notes.html#h-B.2.1) notes as follows,
    /// @remarks > The query component is a string of information ... the encoding method is described in "Query Strings".
    /// @remarks Hence, the `+` in the query string is interpreted as ` ` and replaced before [System.String.UnescapeDataString](http://msdn.microsoft.com/en-us/library/system.uri.unescapedatastring.aspx).
    internal static string UnescapeValue(string urlString)
    {
        if (string.IsNullOrEmpty(urlString)) return urlString; // takes care of null or empty string

        // '+' becomes a space before percent-decoding, so "a+b%2B" gives "a b+".
        urlString = urlString.Replace('+', ' ');
        return Uri.UnescapeDataString(urlString);
    }
}
