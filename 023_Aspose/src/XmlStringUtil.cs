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
            // Segments are joined with colons, so parts a, b and c yield b:c.
            return string.Join(":", parts, 1, parts.Length - 1);
        }
        return text;
    }
}
