/*
 * Turns a resource file extension into a short output file name. Both tables map known extensions
 * to a one-letter prefix pattern. In the plain table {0} is the extension; in the indexed table
 * {0} is the index and {1} the extension. The .css and .svg entries use fixed names instead of the
 * given extension.
 */
using System;
using System.Collections.Generic;

internal static class ResourceNameResolver
{
    private static readonly Dictionary<string, string> nameFormats = new Dictionary<string, string>
    {
        { ".css", "s.css" },
        { ".woff", "f{0}" },
        { ".eot", "f{0}" },
        { ".ttf", "f{0}" },
        { ".svg", "g.svg" },
        { ".jpg", "i{0}" },
        { ".jpeg", "i{0}" },
        { ".png", "i{0}" },
        { ".bmp", "i{0}" },
        { ".wmf", "i{0}" },
        { ".emf", "i{0}" },
        { ".gif", "i{0}" },
        { ".dib", "i{0}" }
    };

    private static readonly Dictionary<string, string> indexedNameFormats = new Dictionary<string, string>
    {
        { ".css", "s{0}.css" },
        { ".woff", "f{0}{1}" },
        { ".eot", "f{0}{1}" },
        { ".ttf", "f{0}{1}" },
        { ".svg", "g{0}.svg" },
        { ".jpg", "i{0}{1}" },
        { ".jpeg", "i{0}{1}" },
        { ".png", "i{0}{1}" },
        { ".bmp", "i{0}{1}" },
        { ".wmf", "i{0}{1}" },
        { ".emf", "i{0}{1}" },
        { ".gif", "i{0}{1}" },
        { ".dib", "i{0}{1}" }
    };

    /// <summary>
    /// The pattern is formatted with the extension, so ".png" gives "i.png" while ".css" gives
    /// "s.css", because that pattern has no placeholder.
    /// </summary>
    public static string GetNameFormat(string extension)
    {
        if (string.IsNullOrEmpty(extension))
        {
            throw new ArgumentException("Extension should not be null or empty.");
        }
        if (!extension.StartsWith("."))
        {
            throw new ArgumentException("Extension should start with dot.");
        }
        // Unknown extensions fall back to "r" plus the extension, e.g. ".pelvilia" gives "r.pelvilia".
        // Lookup is case-sensitive, so ".PNG" also falls back.
        return string.Format(ResourceNameResolver.nameFormats.ContainsKey(extension) ? ResourceNameResolver.nameFormats[extension] : "r{0}", extension);
    }

    public static string GetIndexedNameFormat(string extension, int num)
    {
        if (string.IsNullOrEmpty(extension))
        {
            throw new ArgumentException("Extension should not be null or empty.");
        }
        if (!extension.StartsWith("."))
        {
            throw new ArgumentException("Extension should start with dot.");
        }
        // An index of 0 returns the plain name, so ".png" with 0 gives "i.png" but with 3 gives
        // "i3.png".
        if (num == 0)
        {
            return ResourceNameResolver.GetNameFormat(extension);
        }
        // num fills {0} and the extension fills {1}, so ".css" with 2 gives "s2.css", ".svg" with
        // 2 gives "g2.svg" and an unknown ".xyz" with 2 gives "r2.xyz".
        return string.Format(ResourceNameResolver.indexedNameFormats.ContainsKey(extension) ? ResourceNameResolver.indexedNameFormats[extension] : "r{0}{1}", num, extension);
    }
}
