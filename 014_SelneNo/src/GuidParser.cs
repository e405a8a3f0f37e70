/*
 * Returns false for null or empty text, or for text the decoded regular expression rejects;
 * otherwise it builds the Guid from the text as given.
 */
using System;
using System.Text.RegularExpressions; 

internal static class GuidParser
{
    public static bool TryParseGuid(string value, out Guid uid)
    {
        uid = Guid.Empty;
        if (string.IsNullOrEmpty(value))
            return false;

        var r = new Regex(StringDecoder.DecodeString(313145880));
        if (r.Match(value).Success)
        {
            uid = new Guid(value);
            return true;
        }

        return false;
    }
}
