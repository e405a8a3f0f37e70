using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Contains utility methods to work with file URIs.
/// </summary>
internal sealed class PathUtil
{
    private static readonly string[] KnownSchemes = new string[] 
    { 
        StringTable2.Lookup(-2076320774),
        StringTable2.Lookup(-2076320858),
        StringTable2.Lookup(-2076320796),
    };

    /// <summary>
    /// Performs "a relative Uri against a supplied base Uri" algirithm as described in RFC 2396 (except for excess "../" are ignored).
    /// Supports only file Uris.
    /// </summary>
    internal static string CombinePath(string baseUri, string relativUri)
    {
        if (!StringHelper.IsValid(baseUri) || !StringHelper.IsValid(relativUri))
            return string.Empty;

        string baseDirectory = UriPathHelper.GetParentDirectory(baseUri);

        if (baseDirectory == StringTable2.Lookup(-2076844885))
            baseDirectory = string.Empty;

        string source = relativUri.Replace('\\', '/');
        source = UriPathHelper.CombinePaths(baseDirectory, source);
        return NormalizePath(source.ToLowerInvariant());
    }

    /// <summary>
    /// Performs "a relative Uri against a supplied base Uri" algirithm as described in RFC 2396 (except for excess "../" are ignored).
    /// </summary>
    internal static string ResolveRelative(string baseUri, string relativUri)
    {
        // First, let's process the situations where the relativeUri actually is an absolute path.
        // If it doesn't have any obvious attributes of an absolute path
        // simply treat it as a relative path.

        bool isalsoAbsolutePath = false;

        // A leading marker or a colon before the first slash marks the value as absolute, so it is
        // not joined to the base.
        if (relativUri.StartsWith(StringTable2.Lookup(-2076934812), StringComparison.Ordinal))
        {
            isalsoAbsolutePath = true;
        }
        else
        {
            // Do not search beyond the first slash.
            int searchLen = relativUri.IndexOf('/');
            if (searchLen < 0)
                searchLen = relativUri.Length;

            // Only the part before the first slash is searched, so a colon later in the path does
            // not make it absolute.
            if (relativUri.IndexOf(':', 0, searchLen) >= 0)
                isalsoAbsolutePath = true;
        }

        string result;
        if (isalsoAbsolutePath)
        {
            // The leading marker character is dropped from absolute values.
            result = relativUri.StartsWith(StringTable2.Lookup(-2076934812), StringComparison.Ordinal) ? relativUri.Substring(1) : relativUri;
        }
        else
        {
            // Everything after the base's last slash is replaced; a base with no slash leaves the
            // relative value alone.
            int i = baseUri.LastIndexOf('/');
            if (i >= 0)
                result = baseUri.Substring(0, i + 1) + relativUri;
            else
                result = relativUri;
        }

        result = NormalizePath(result);
        return result;
    }

    /// <summary>
    /// False when the table name is invalid, the base has no known scheme, or the separator is
    /// missing or leaves an empty host or tail part.
    /// </summary>
    internal static bool IsSamePath(string baseUri, string table)
    {
        if (!StringHelper.IsValid(table))
            return false;

        string driver = GetScheme(baseUri);
        if (driver == null)
            return false;

        int tableStart = baseUri.IndexOf(StringTable2.Lookup(-2076262140), StringComparison.Ordinal);
        if (tableStart < 0)
            return false;

        int hostnameLen = tableStart - driver.Length;
        if (hostnameLen <= 0)
            return false;

        int urlLen = baseUri.Length - tableStart - 3;
        if (urlLen <= 0)
            return false;

        // Only the part between the scheme and the separator is compared, unescaped and
        // lowercased.
        string url = UriPathHelper.UnescapeHex(baseUri.Substring(driver.Length, hostnameLen)).ToLowerInvariant();

        table = table.ToLowerInvariant();

        if (UriPathHelper.IsDrivePath(url))
        {
            if (UriPathHelper.IsDrivePath(table))
            {
                // Full path vs full path.
                return url == table;
            }
            else
            {
                // Simple file vs full path - compare just the file names.
                return UriPathHelper.GetFileName(url) == System.IO.Path.GetFileName(table);
            }
        }
        else
        {
            // File name vs file name - compare just the file names.
            return System.IO.Path.GetFileName(url) == System.IO.Path.GetFileName(table);
        }
    }

    internal static string GetPathSuffix(string uri)
    {
        if (!StringHelper.IsValid(uri))
            return null;

        string driver = GetScheme(uri);
        if (driver == null)
            return null;

        int i = uri.IndexOf(StringTable2.Lookup(-2076262140), StringComparison.Ordinal);
        if (i < 0)
            return null;

        // Everything after the 3-character separator; null if there is no known scheme or no
        // separator.
        return uri.Substring(i + 3, uri.Length - (i + 3));
    }

    internal static string ToUriString(string uri)
    {
        try
        {
            Uri u = new Uri(uri, UriKind.RelativeOrAbsolute);
            // Returns the input unchanged when Uri cannot parse it.
            return u.IsAbsoluteUri ? u.AbsoluteUri : Uri.EscapeUriString(uri);
        }
        catch (UriFormatException)
        {
            return uri;
        }
    }

    /// <summary>
    /// Removes/processes '..' and '.' sections of the specified file path.
    /// </summary>
    private static string NormalizePath(string path)
    {
        if (!path.Contains(StringTable2.Lookup(-2076262094)))
            return path;

        List<string> sections = new List<string>();

        int cur_section_start = 0;
        int cur_section_len = 0;

        // Runs one past the end so the last section is flushed like those ending at a slash.
        for (int i = 0; i < path.Length + 1; i++)
        {
            if (i >= path.Length || path[i] == '/')
            {
                string cur_section = path.Substring(cur_section_start, cur_section_len);
                if (cur_section != StringTable2.Lookup(-2076844885))
                {
                    if (cur_section == StringTable2.Lookup(-2076745943))
                    {
                        // Extra parent sections above the root are dropped rather than kept.
                        if (sections.Count > 0)
                            sections.RemoveAt(sections.Count - 1);
                    }
                    else
                    {
                        sections.Add(cur_section);
                    }
                }

                cur_section_start = i + 1;
                cur_section_len = 0;
            }
            else
            {
                cur_section_len++;
            }
        }

        // Rejoined with single slashes, so a leading slash or empty sections from doubled slashes
        // are not kept exactly.
        StringBuilder processed_path = new StringBuilder();
        bool isFirst = true;
        foreach (string section in sections)
        {
            if (!isFirst) processed_path.Append('/');
            isFirst = false;
            processed_path.Append(section);
        }
        return processed_path.ToString();
    }

    /// <summary>
    /// Checks whether the string is uri with known driver and returns driver name.
    /// </summary>
    private static string GetScheme(string uri)
    {
        foreach (string driver in KnownSchemes)
        {
            if (StringHelper.HasPrefix(uri, driver))
                return driver;
        }

        return null;
    }
}
