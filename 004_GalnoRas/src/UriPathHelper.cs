using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

    /// <summary>
    /// Helpers for resolving, splitting and escaping file paths and URIs; most methods treat a
    /// colon past index 1 as the mark of a scheme.
    /// </summary>
    internal static class UriPathHelper
    {
        private static readonly char[] UnsafeChars;
        private static readonly char[] PathSeparators;

        #region Split And Scheme
        /// <summary>
        /// Extracts the file extension from the specified path or uri.
        /// </summary>
        public static string GetExtension(string basePath, string path)
        {
            // Get absolute path from joined path.
            string fullPath = ResolveUri(basePath, path);

            if (!TextUtilities.HasText(fullPath))
            {
                // Stop execution if path is invalid.
                return string.Empty;
            }

            int index;
            int end = fullPath.Length;
            char ch;
            if (HasDriveLetter(fullPath))
            {
                // Cut the query part off.
                int queryIndex;
                int schemeIndex = fullPath.IndexOf(':');
                queryIndex = fullPath.IndexOf('?');

                // This is also false when there is no '?' (index -1), so the end stays at the full
                // length.
                if (queryIndex > schemeIndex)
                {
                    end = queryIndex;
                }
            }

            if (end <= 0)
                return string.Empty;

            // Scanning backwards, the last '.' wins, so "a.tar.gz" gives "gz". If a '/' or '\'
            // comes first, the last segment has no dot, as in "dir.d/file", and the result is
            // empty.
            for (index = end - 1; index >= 0; index--)
            {
                ch = fullPath[index];
                if (ch == '.')
                {
                    return fullPath.Substring(index + 1, end - index - 1);
                }

                /* Stop at a path separator or Uri scheme-host separator. */
                if (ch == '\\' || ch == '/')
                    break;
            }

            /* No file extension was found. */
            return string.Empty;
        }

        /// <summary>
        /// Gets the absolute path based on the base path and the relative path provided.
        /// </summary>
        /// <param name="basePath">The base path. For example, a local path or the entire URI of the page.</param>
        /// <param name="path">The path to resolve.</param>
        public static string ResolveUri(string basePath, string path)
        {
            // A relative path, or a rooted unix path on a base with a scheme, is joined with the base path.
            if (!IsWindowsRootedOrUnc(path) || IsUnixRootedOnSchemeBase(basePath, path))
                return CombineUriPath(basePath, path);

            // Otherwise the path is already absolute.
            return path;
        }

        public static string ResolveAndUnescape(string basePath, string path)
        {
            string tempUrl = ResolveUri(basePath, path);

            // Unescape paths without a scheme.
            if (!HasDriveLetter(tempUrl))
                tempUrl = UnescapePercent(tempUrl);

            return tempUrl;
        }

        public static string StripFragment(string uri)
        {
            int index = uri.IndexOf('#');
            if (index < 0)
                return uri;
            return uri.Substring(0, index);
        }

        public static string GetFragment(string uri)
        {
            int index = uri.IndexOf('#');
            if (index < 0)
                return string.Empty;
            // Trailing single or double quotes are dropped, so "a#top'" gives "top".
            return uri.Substring(index + 1).TrimEnd(new char[2] { '\'', '"' });
        }

        public static string AppendFragment(string uri, string fragment)
        {
            if (uri == null)
                uri = string.Empty;
            // An empty fragment adds no '#'. A null uri becomes empty, so the result is never
            // null.
            if (TextUtilities.HasText(fragment))
                return uri + "#" + fragment;
            return uri;
        }

        public static bool HasDriveLetter(string path)
        {
            // Extended-length paths like \\?\C:\x have a colon past index 1 and would otherwise
            // count as having a scheme.
            if (path.StartsWith(@"\\?\"))
                return false;

            // See if the Uri has a scheme
            return path.IndexOf(':') > 1;
        }

        public static bool IsRootedOrUnc(string path)
        {
            // Network file path and local file path can be both represented as a file URI
            if (IsRootedPath(path) || IsUncPath(path))
                return true;

            return false;
        }

        public static bool IsRootedPath(string path)
        {
            if (IsWindowsDriveRooted(path) || IsUnixRooted(path))
                return true;

            return false;
        }

        /// <summary>
        /// Needs a Latin letter, a colon and a separator. "C:\" and "c:/x" match, while a bare "C:"
        /// or "C:x" does not.
        /// </summary>
        public static bool IsWindowsDriveRooted(string path)
        {
            // Check for better performance first
            if (path.Length > 2 &&
                IsLatinLetter(path[0]) &&
                path[1] == ':' &&
                (path[2] == '\\' || path[2] == '/'))
            {
                return true;
            }

            return false;
        }

        [MarkerAttribute2(false)]
        public static bool IsUnixRooted(string path)
        {
            // A leading "//" is excluded. Even "/x" counts as rooted only when the platform is
            // Unix-like.
            if (path.Length > 1 &&
                path[0] == '/' &&
                path[1] != '/')
            {
                return PlatformUtils.IsUnixLike();
            }

            return false;
        }

        public static bool IsUncPath(string path)
        {
            return path.StartsWith(@"\\");
        }

        /// <summary>
        /// A rooted Unix path over a base with a scheme is host-relative, so ResolveUri joins it
        /// with the base instead of returning it alone.
        /// </summary>
        private static bool IsUnixRootedOnSchemeBase(string basePath, string path)
        {
            if (IsUnixRooted(path))
                return HasDriveLetter(basePath);

            return false;
        }

        public static bool IsContentId(string uri)
        {
            return uri.StartsWith("cid:");
        }

        private static bool IsLatinLetter(char ch)
        {
            return (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z');
        }

        /// <summary>
        /// This method will make sure the back slashes are the same in both path types,
        /// and to make it handle cases such as having a base path with forward slashes and a relative path with back-slashes.
        /// </summary>
        public static string CombineUriPath(string basePath, string path)
        {
            // If the base path is empty then it's not longer the base ...
            if (!TextUtilities.HasText(basePath))
                return path;

            // Find the type of back-slashes being used
            char separator = basePath.IndexOf('\\') >= 0 ? '\\' : '/';
            // Any backslash in the base makes backslash the separator for the whole result.
            char otherSeparator = separator == '\\' ? '/' : '\\';

            // Make sure the paths match
            path = path.Replace(otherSeparator, separator);

            // Reached only when the base has no backslash; otherwise the path's leading '/' was
            // just turned into '\'.
            if (HasDriveLetter(basePath) && TextUtilities.HasText(path) && path[0] == '/')
            {
                // if it's a file location with a leading slash then replace all the backslashes with forwardslahes (Linux and windows are ok with file:///d:/path/dir/file.EXT)
                basePath = basePath.Replace('\\', '/');
                path = path.Replace('\\', '/');

                // When it is a relative path, a base path from the "location" having the host name should be used
                if (path.StartsWith("//", StringComparison.Ordinal))
                {
                    // Extract Scheme Name
                    int schemeIndex = basePath.IndexOf(':');

                    return basePath.Substring(0, schemeIndex + 1) + path;
                }

                // Otherwise, extract from the scheme and make sure the host won't changes
                Match match = Regex.Match(basePath, "^[^:]*:[/]*[^/]+");
                if (match.Success)
                    return match.Value + path;
                return basePath + path;
            }

            // In the proper case ont he LHS, don't add another seearator or scheme will be lost
            if (basePath[basePath.Length - 1] != separator)
                return string.Concat(basePath, separator.ToString(), path);
            // The base already ends in the separator, so no second one is added.
            return basePath + path;
        }

        public static string GetDirectoryName(string path)
        {
            int index = path.LastIndexOfAny(PathSeparators);
            // A separator at index 0 keeps one character, so the root is not returned empty. With
            // no separator, "." is returned.
            if (index >= 0)
                return path.Substring(0, System.Math.Max(index, 1));
            return ".";
        }

        /// <summary>
        /// Checks whether supplied URI is of file (the '.' used as indicator).
        /// <para>Note that '.' can be used as location (current directory), so it's quite risky to use this method widely.</para>
        /// </summary>
        /// <returns>
        /// <c>True</c> only if the last path element of the supplied URI contains the '.'.
        /// <para>Otherwise returns <c>false</c>.</para>
        /// </returns>
        public static bool HasExtension(string uri)
        {
            // Last part of the URI must be checked
            int dotIndex = uri.LastIndexOf('.'); // The index of '.'

            int dividerIndex = uri.LastIndexOfAny(PathSeparators); // The index of dir divider

            int hostIndex = uri.IndexOf("://"); // The index of domain divider. Or -1 if it's a local path.

            // Check the '.' index
            if (dotIndex > dividerIndex)
            {
                if (hostIndex >= 0)
                {
                    return !(hostIndex + 2 == dividerIndex); // "ftp://example.com/test.file" is wrong, but it's not wrong to use "ftp://somefile"
                }

                // not a web url, just a path
                return true;
            }
            return false;
        }

        public static bool IsFragmentOnly(string uri)
        {
            return uri.StartsWith("#");
        }

        public static string EncodeIfNeeded(string uri)
        {
            if (NeedsEncoding(uri))
                return PercentEncodeUnsafe(uri);
            return uri;
        }

        public static string PercentEncodeUnsafe(string uri)
        {
            // Escape certain characters of the supplied URI.
            // Some cases such as empty strings return empty strings.
            uri = uri.Trim();

            // This method will escape certain characters such as space, <, >, ", %
            StringBuilder result = new StringBuilder();
            // Each char in the unsafe set becomes one %xx escape, so "a b" gives "a%20b".
            // Surrounding whitespace was trimmed first and is never escaped.
            for (int i = 0; i < uri.Length; i++)
            {
                char ch = uri[i];
                if (IsUnsafeChar(ch))
                    AppendPercentEncoded(result, ch);
                else
                    result.Append(ch);
            }
            return result.ToString();
        }

        /// <summary>
        /// Unescape the supplied item
        /// </summary>
        /// <returns>A unescaped version of the given URL string.</returns>
        public static string UnescapePercent(string uri)
        {
            if (!TextUtilities.HasText(uri))
                return uri;

            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < uri.Length)
            {
                char ch = uri[i];
                if (ch == '%')
                    if (i + 2 < uri.Length)
                    {
                        // Three chars are needed from the '%'. A '%' too close to the end, or one
                        // without two hex digits as in "%zz", is copied unchanged.
                        string escape = uri.Substring(i, 3);
                        if (IsPercentEscape(escape))
                        {
                            // Consecutive escapes are decoded together as UTF-8 bytes, so "%41"
                            // gives "A" and "%C3%A9" gives one char.
                            System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
                            while (i + 2 < uri.Length && IsPercentEscape(uri.Substring(i, 3)))
                            {
                                bytes.Add((byte)DecodePercentEscape(uri.Substring(i, 3)));
                                i += 3;
                            }
                            result.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                            continue;
                        }
                    }
                result.Append(ch);
                i++;
            }
            return result.ToString();
        }

        private static bool IsUnsafeChar(char ch)
        {
            // Space, <, >, {, }, |, ^, [, ], `, " and % are escaped.
            return " <>{}|^[]`\"%".IndexOf(ch) >= 0;
        }

        private static bool NeedsEncoding(string uri)
        {
            if (!TextUtilities.HasText(uri))
                return false;

            if (IsWindowsDriveRooted(uri))
                return false;

            if (IsUncPath(uri))
                return false;

            // Any unsafe char forces encoding. Drive and UNC paths were excluded above and are
            // returned as they are.
            if (uri.IndexOfAny(UnsafeChars) >= 0)
                return true;

            for (int i = 0; i < uri.Length; i++)
            {
                // A '%' that does not start a valid escape needs encoding, as in "50%off". A '%'
                // within the last two chars is not checked.
                if (uri[i] == '%' && i + 2 < uri.Length && !IsPercentEscape(uri.Substring(i, 3)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike IsRootedOrUnc, a colon past index 1 (a scheme) also counts here.
        /// </summary>
        public static bool IsWindowsRootedOrUnc(string path)
        {
            if (HasDriveLetter(path))
                return true;

            if (IsRootedPath(path))
                return true;

            if (IsUncPath(path))
                return true;

            return false;
        }

        private static bool IsPercentEscape(string value)
        {
            if (value.Length == 3 &&
                value[0] == '%' &&
                TextUtilities.IsHexDigit(value[1]) &&
                TextUtilities.IsHexDigit(value[2]))
            {
                return true;
            }
            return false;
        }

        private static char DecodePercentEscape(string value)
        {
            // The high nibble is shifted by four and the low nibble added, so "%2F" gives 2*16+15
            // = 47, which is '/'.
            return (char)((TextUtilities.HexValue(value[1]) << 4) + TextUtilities.HexValue(value[2]));
        }

        private static void AppendPercentEncoded(StringBuilder builder, char ch)
        {
            // The cast keeps only the low byte. Callers here pass only ASCII chars, so nothing is
            // lost.
            AppendPercentEncoded(builder, (byte)ch);
        }

        private static void AppendPercentEncoded(StringBuilder builder, byte value)
        {
            builder.Append('%');
            builder.Append(TextUtilities.ByteToHexChars(value));
        }
        #endregion

        public static string ReplaceFileName(string basePath, string fileName)
        {
            // Only a bare file name is placed in the base's directory. A name with a directory
            // part, or a null base, is returned unchanged.
            if (basePath != null && System.IO.Path.GetFileName(fileName) == fileName)
            {
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(basePath), System.IO.Path.GetFileName(fileName));
            }

            return fileName;
        }

        public static Uri ParseUri(string uriString)
        {
            Uri uri = null;

            // Empty input and strings System.Uri rejects both give null rather than an exception.
            if (!TextUtilities.HasText(uriString))
                return null;

            try
            {
                Uri parsed = new Uri(uriString, UriKind.RelativeOrAbsolute);
                uri = parsed;
            }
            catch (UriFormatException)
            {
                Uri parsed = null;
                uri = parsed;
            }

            return uri;
        }

        public static bool IsFileUri(string uri)
        {
            return uri.StartsWith("file:///");
        }

        /// <summary>
        /// Converts a 'file:///' uri to a path.
        /// </summary>
        public static string FileUriToPath(string uri)
        {
            string raw = uri.Substring(8);
            if (raw.Length > 1)
            {
                if (raw[0] == '\\' && raw[1] != '\\')
                {
                    raw = raw.Insert(0, "\\");
                }
            }
            return raw;
        }

        /// <summary>
        /// Converts an UNC path to a file uri; other paths are returned as they are.
        /// </summary>
        public static string ConvertUncToFileUri(string path)
        {
            string temp;
            if (IsUncPath(path))
            {
                temp = PercentEncodeUnsafe(WrapAsFileUri(path)).Replace('\\', '/');
            }
            else
            {
                temp = path;
            }

            return temp;
        }

        /// <summary>
        /// Wraps the given path into a 'file:///' uri.
        /// </summary>
        public static string WrapAsFileUri(string path)
        {
            string format = "file:///{0}";
            return string.Format(format, path);
        }

        /// <summary>
        /// Removes the 'file:///' prefix.
        /// </summary>
        public static string StripFileUriPrefix(string uri)
        {
            // Every occurrence is removed, not only a leading one.
            return uri.Replace("file:///", string.Empty);
        }

        /// <summary>
        /// Escapes the given url string.
        /// </summary>
        /// <returns>A escaped version of the given URL string.</returns>
        public static string NormalizeUri(string uri)
        {
            if (!TextUtilities.HasText(uri))
                return uri;

            // A literal '%' in a local file name is data, not an escape, so it becomes "%25"
            // before any further escaping.
            if (IsWindowsDriveRooted(uri) || IsUncPath(uri))
            {
                // Escape the percent sign of the local path.
                string escapedPath = uri.Replace("%", "%25");
                string escapedUri = EscapeAbsoluteUri(escapedPath);
                if (escapedUri != null)
                    return escapedUri;
                return EscapePath(WrapAsFileUri(escapedPath));
            }

            // Absolute URIs are escaped through System.Uri; anything else goes through EscapePath.
            string escaped = EscapeAbsoluteUri(uri);
            if (escaped != null)
                return escaped;
            return EscapePath(uri);
        }

        private static string EscapeAbsoluteUri(string uri)
        {
            string tempPath = null;
            Uri temp = ParseUri(uri);

            // Only well formed absolute uris are escaped here.
            if (temp == null || !temp.IsAbsoluteUri)
            {
                // Null tells the caller to fall back to EscapePath.
                return null;
            }

            try
            {
                // Escaping can still throw UriFormatException, which also falls back.
                string escaped = temp.GetComponents(UriComponents.AbsoluteUri, UriFormat.UriEscaped);
                tempPath = escaped;
            }
            catch (UriFormatException)
            {
                return null;
            }

            return EscapeNonAscii(tempPath);
        }

        /// <summary>
        /// Backslashes become '/'. Space, DEL and control chars become %xx, other printable ASCII
        /// is kept, and non-ASCII is left for EscapeNonAscii. So "a b\c" gives "a%20b/c".
        /// </summary>
        private static string EscapePath(string path)
        {
            StringBuilder result = new StringBuilder();

            string raw = path;
            foreach (char ch in raw)
            {
                if (ch == '\\')
                {
                    result.Append('/');
                }
                else if (IsPrintableAscii(ch) && ch != ' ') // except space
                {
                    result.Append(ch);
                }
                else if (IsAscii(ch)) // control characters and space are escaped.
                {
                    AppendPercentEncoded(result, ch);
                }
                else
                {
                    result.Append(ch);
                }
            }

            return EscapeNonAscii(result.ToString());
        }

        /// <summary>
        /// Tests whether the specified character is a printable ASCII character.
        /// </summary>
        private static bool IsPrintableAscii(char ch)
        {
            // The range is 0x20 to 0x7E, so space counts as printable and DEL (0x7F) does not.
            return ch >= ' ' && ch <= '~';
        }

        /// <summary>
        /// Tests whether the specified character is an ASCII character.
        /// </summary>
        private static bool IsAscii(char ch)
        {
            return ch < 128;
        }

        /// <summary>
        /// Escapes a string's non-ascii characters as percent-encoded UTF-8 bytes.
        /// </summary>
        private static string EscapeNonAscii(string uri)
        {
            if (!ContainsNonAscii(uri))
                return uri;

            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < uri.Length)
            {
                char ch = uri[i++];
                if (IsAscii(ch)) // If it's not a unicode char, it must have been already escaped.
                {
                    result.Append(ch);
                    continue;
                }

                string text = new string(ch, 1);
                // i already points past ch, so i - 1 is its index. A surrogate pair is encoded
                // together as one four-byte UTF-8 sequence, and i skips its low half.
                if (CodePoints.IsSurrogatePairAt(uri, i - 1))
                {
                    text = uri.Substring(i - 1, 2);
                    ++i;
                }
                // Each UTF-8 byte becomes one escape, so U+00E9 gives two escapes, for bytes C3
                // and A9.
                AppendPercentEncoded(result, text);
            }
            return result.ToString();
        }

        /// <summary>
        /// Check if the given url contains raw unicode to save GC from copy all never escaped part.
        /// </summary>
        private static bool ContainsNonAscii(string uri)
        {
            for (int i = 0; i < uri.Length; i++)
            {
                if (!IsAscii(uri[i]))
                    return true;
            }
            return false;
        }

        private static void AppendPercentEncoded(StringBuilder builder, string text)
        {
            foreach (byte value in new UTF8Encoding().GetBytes(text))
            {
                AppendPercentEncoded(builder, value);
            }
        }
    }
