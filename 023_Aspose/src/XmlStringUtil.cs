/*
 * Escapes text for XML through SecurityElement.Escape, and strips a looked-up prefix by splitting
 * on colons and rejoining the later segments.
 */
using System;
using System.Security;

internal static class XmlStringUtil
{
    public static string EscapeXml(string text, bool flag)
    {
        return SecurityElement.Escape(text);
    }

    public static string RemovePrefixSegment(string text)
    {
        if (text.StartsWith(ResourceCache.Lookup(596806426)))
        {
            string[] parts = text.Split(':');
            string result = string.Empty;
            for (int i = 1; i < parts.Length; i = i + 1)
            {
                // Segments are joined with colons, so parts a, b and c yield b:c.
                result = result + (i > 1 ? ":" : string.Empty) + parts[i];
            }
            return result;
        }
        return text;
    }
}
