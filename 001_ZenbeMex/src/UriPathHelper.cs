using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Helper methods for URIs and file paths.
/// </summary>
internal static class UriPathHelper
{
	/// <summary>
	/// Characters allowed to continue a URI after its scheme in FindUriStartFrom; letters and
	/// digits are accepted separately.
	/// </summary>
	private static readonly char[] ReservedChars = { '-', '.', '_', '~', ':', '/', '?', '#', '[', ']', '@', '!', '$', '&', '\'', '(', ')', '*', '+', ',', ';', '%', '=' };

	private static readonly char[] ExtraEncodeChars = StringTable2.Lookup(-2076745979).Replace(StringTable2.Lookup(-2076896335), string.Empty).ToCharArray();
	private static readonly char[] Delimiters = { '/', '\\' };

	public static string GetFileExtension(string basePath, string relativePath)
	{
		string resolvedUri = ResolvePath(basePath, relativePath);
		if (!StringHelper.IsValid(resolvedUri))
			return string.Empty;

		string localPath = GetFileName(resolvedUri);
		if (!StringHelper.IsValid(localPath))
			return string.Empty;

		if (localPath.StartsWith(StringTable2.Lookup(-2076844885), StringComparison.Ordinal) || localPath.EndsWith(StringTable2.Lookup(-2076844885), StringComparison.Ordinal))
			return string.Empty;

		int dotIndex = localPath.LastIndexOf('.');
		if (dotIndex < 0)
			return string.Empty;

		return localPath.Substring(dotIndex + 1);
	}

	public static string GetFileName(string uri)
	{
		int pathEnd = uri.Length;

		if (HasUriScheme(uri))
		{
			// Only a query mark after the scheme colon ends the path, so a '?' inside the scheme
			// part is ignored.
			int colonIdx = uri.IndexOf(':');
			int questionIdx = uri.IndexOf('?');

			if (questionIdx > colonIdx)
				pathEnd = questionIdx;
		}

		if (pathEnd <= 0)
			return string.Empty;

		string res = uri;

		// Scans backward from the end of the path part, so only the segment after the last slash
		// or backslash is kept; with no delimiter the whole string is returned.
		for (int i = pathEnd - 1; i >= 0; i--)
		{
			char ch = uri[i];
			if (ch == '\\' || ch == '/')
			{
				res = uri.Substring(i + 1, pathEnd - i - 1);
				break;
			}
		}

		return (res == StringTable2.Lookup(-2076844885) || res == StringTable2.Lookup(-2076745943)) ? string.Empty : res;
	}

	public static string ResolvePath(string basePath, string relativePath)
	{
		// A rooted Unix path against a base with a scheme is combined rather than returned, so it
		// stays under the base's scheme.
		if (IsUriLike(relativePath) && !IsRootedOnSchemeBase(basePath, relativePath))
			return relativePath;

		return CombinePaths(basePath, relativePath);
	}

	/// <summary>
	/// Resolves the path and unescapes it when it has no scheme.
	/// </summary>
	public static string ResolveLocalPath(string basePath, string relativePath)
	{
		string path = ResolvePath(basePath, relativePath);
		if (!HasUriScheme(path))
			path = UnescapeHex(path);

		return path;
	}

	public static string StripFragment(string uri)
	{
		int poundIndex = uri.IndexOf('#');
		if (poundIndex < 0)
			return uri;

		return uri.Substring(0, poundIndex);
	}

	public static string GetFragment(string uri)
	{
		int poundIndex = uri.IndexOf('#');
		if (poundIndex < 0)
			return string.Empty;

		return uri.Substring(poundIndex + 1).TrimEnd(new char[] { '\'', '"' });
	}

	public static string AppendSegment(string uri, string fragment)
	{
		if (uri == null)
			uri = string.Empty;

		if (StringHelper.IsValid(fragment))
			uri = uri + StringTable2.Lookup(-2076957806) + fragment;

		return uri;
	}

	public static bool HasUriScheme(string uri)
	{
		if (!StringHelper.IsValid(uri))
			return false;
		if (uri.StartsWith(StringTable2.Lookup(-2076745952), StringComparison.Ordinal))
			return false;
		// Requiring the colon past index 1 keeps a one-letter drive such as "C:" from counting as
		// a scheme.
		return uri.IndexOf(':') > 1;
	}

	public static bool IsRooted(string uri)
	{
		return IsPathRooted(uri) || IsUncPath(uri);
	}

	public static bool IsPathRooted(string uri)
	{
		return IsDrivePath(uri) || IsUnixRootedPath(uri);
	}

	/// <summary>	Returns true if the path starts with a disk letter.	</summary>
	public static bool IsDrivePath(string uri)
	{
		// Needs at least three characters, a letter, a colon and a slash or backslash, e.g.
		// "C:\x".
		return (uri.Length > 2 && IsLetter(uri[0]) && uri[1] == ':' && (uri[2] == '\\' || uri[2] == '/'));
	}

	public static bool IsUnixRootedPath(string uri)
	{
		// A leading single slash counts as rooted only on Unix-like systems; a double slash is
		// excluded.
		return (uri.Length > 1 && uri[0] == '/' && uri[1] != '/' && Downloader.IsUnixLike());
	}

	public static bool IsUncPath(string uri)
	{
		return uri.StartsWith(StringTable2.Lookup(-2076896326), StringComparison.Ordinal);
	}

	private static bool IsRootedOnSchemeBase(string basePath, string relativePath)
	{
		return IsUnixRootedPath(relativePath) && HasUriScheme(basePath);
	}

	public static bool IsFileScheme(string uri)
	{
		return uri.StartsWith(StringTable2.Lookup(-2076745891), StringComparison.Ordinal);
	}

	private static bool IsLetter(char ch)
	{
		return (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z');
	}

	public static string CombinePaths(string absoluteUri, string relativeUri)
	{
		if (!StringHelper.IsValid(absoluteUri))
			return relativeUri;

		// The base decides the delimiter: any backslash in it makes backslash the delimiter, and
		// both inputs are rewritten to it.
		char delimeter = absoluteUri.IndexOf('\\') >= 0 ? '\\' : '/';
		char invertedDelimeter = (delimeter == '\\') ? '/' : '\\';

		absoluteUri = absoluteUri.Replace(invertedDelimeter, delimeter);
		relativeUri = relativeUri.Replace(invertedDelimeter, delimeter);

		if (HasUriScheme(absoluteUri) && relativeUri.StartsWith(StringTable2.Lookup(-2076745910), StringComparison.Ordinal))
		{
			absoluteUri = absoluteUri.Replace('\\', '/');
			relativeUri = relativeUri.Replace('\\', '/');
			return GetSchemeName(absoluteUri) + StringTable2.Lookup(-2076895508) + relativeUri;
		}

		if (HasUriScheme(absoluteUri) && relativeUri.StartsWith(StringTable2.Lookup(-2076934812), StringComparison.Ordinal))
		{
			absoluteUri = absoluteUri.Replace('\\', '/');
			relativeUri = relativeUri.Replace('\\', '/');

			string hostName = MatchLeadingPath(absoluteUri);
			if (StringHelper.IsValid(hostName))
				return hostName + relativeUri;

			return absoluteUri + relativeUri;
		}

		// Assumes a non-empty base, which the validity check above guarantees.
		bool absoluteUriEndsWithDelimeter = (absoluteUri[absoluteUri.Length - 1] == delimeter);
		bool relativeUriStartsWithDelimeter = relativeUri.StartsWith(delimeter.ToString(), StringComparison.Ordinal);

		// When both sides carry a delimiter, trailing ones on the base are trimmed so exactly the
		// relative path's delimiter remains.
		if (absoluteUriEndsWithDelimeter && relativeUriStartsWithDelimeter)	// none of them need a delimiter - remove it
			return absoluteUri.TrimEnd(delimeter) + relativeUri;

		if (absoluteUriEndsWithDelimeter || relativeUriStartsWithDelimeter)	// at least one has delimiter - leave them as they are
			return absoluteUri + relativeUri;

		return absoluteUri + delimeter + relativeUri;		// need to add a delimiter to combine them
	}

	/// <summary>
	/// Gets the part of the uri before the first colon.
	/// </summary>
	public static string GetSchemeName(string absoluteUri)
	{
		// Throws when there is no colon; callers reach here only after HasUriScheme returned true.
		int index = absoluteUri.IndexOf(':');
		return absoluteUri.Substring(0, index);
	}

	/// <summary>
	/// Gets the leading part of the path matched by the prefix pattern.
	/// Returns empty string if nothing matches.
	/// </summary>
	public static string MatchLeadingPath(string absoluteUri)
	{
		Match prefixMatch = Regex.Match(absoluteUri, StringTable2.Lookup(-2076745919));
		if (!prefixMatch.Success)
			return string.Empty;

		return prefixMatch.Value;
	}

	/// <summary>
	/// Extracts the parent directory from the uri.
	/// </summary>
	public static string GetParentDirectory(string uri)
	{
		int lastDelimiterIndex = uri.LastIndexOfAny(Delimiters);
		if (lastDelimiterIndex >= 0)
			return uri.Substring(0, Math.Max(lastDelimiterIndex, 1));

		return StringTable2.Lookup(-2076844885);
	}

	/// <summary>
	/// Extracts the leading part of the path up to and including its last delimiter.
	/// </summary>
	public static string GetRootedPrefix(string uri)
	{
		string hostUri = MatchLeadingPath(uri);
		// Everything after the matched prefix is searched for its last delimiter, which is kept in
		// the result.
		string localPath = uri.Substring(hostUri.Length);

		int newDelimeterIndex = localPath.LastIndexOfAny(Delimiters);

		if (newDelimeterIndex == -1)
			return hostUri;

		return hostUri + localPath.Substring(0, newDelimeterIndex + 1);
	}

	/// <summary>
	/// Determines whether the last path component has an extension.
	/// </summary>
	public static bool IsFileNameLike(string localPath)
	{
		int dot = localPath.LastIndexOf('.');
		int slash = localPath.LastIndexOfAny(Delimiters);

		int dotIdx = localPath.IndexOf(StringTable2.Lookup(-2076745878), StringComparison.Ordinal);

		// True only when the last dot comes after the last delimiter, i.e. within the final
		// component.
		return dot > slash && (dotIdx < 0 || dotIdx + 2 != slash);
	}

	public static bool IsPrefixedPath(string uri)
	{
		return uri.StartsWith(StringTable2.Lookup(-2076957806), StringComparison.Ordinal);
	}

	public static string EscapeIfNeeded(string uri)
	{
		if (!NeedsEscaping(uri))
			return uri;

		return EscapeAllChars(uri);
	}

	/// <summary>
	/// Input is trimmed first; each matching character is written as one percent escape of its low
	/// byte.
	/// </summary>
	public static string EscapeAllChars(string uri)
	{
		uri = uri.Trim();
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < uri.Length; i++)
		{
			char ch = uri[i];
			if (IsSpecialChar(ch))
				EncodeEachByteToHex(builder, ch);
			else
				builder.Append(ch);
		}

		return builder.ToString();
	}

	/// <summary>
	/// Replaces the hex escape sequences (%##) by the characters they stand for.
	/// </summary>
	public static string UnescapeHex(string uri)
	{
		if (!StringHelper.IsValid(uri))
			return uri;

		StringBuilder builder = new StringBuilder();
		int i = 0;
		while (i < uri.Length)
		{
			char ch = uri[i];
			// A '%' needs two more characters to form an escape; otherwise it is copied as is.
			if (ch == '%' && i + 2 < uri.Length)
			{
				string escape = uri.Substring(i, 3);
				if (IsHexEscape(escape))
				{
					// Consecutive escaped bytes are decoded together as UTF-8.
					System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
					while (i + 2 < uri.Length && IsHexEscape(uri.Substring(i, 3)))
					{
						bytes.Add((byte)DecodeHexEscape(uri.Substring(i, 3)));
						i += 3;
					}
					builder.Append(Encoding.UTF8.GetString(bytes.ToArray()));
					continue;
				}
			}

			builder.Append(ch);
			i++;
		}

		return builder.ToString();
	}

	private static bool IsSpecialChar(char ch)
	{
		return StringTable2.Lookup(-2076745979).IndexOf(ch) >= 0;
	}

	/// <summary>
	/// Returns true if the uri has a character that needs to be encoded.
	/// </summary>
	public static bool NeedsEscaping(string uri)
	{
		if (!StringHelper.IsValid(uri))
			return false;

		// Drive and UNC paths are never reported as needing escaping.
		if (IsDrivePath(uri) || IsUncPath(uri))
			return false;

		if (uri.IndexOfAny(ExtraEncodeChars) >= 0)
			return true;

		for (int i = 0; i < uri.Length; i++)
		{
			// A '%' not followed by two hex digits marks the string as not yet escaped.
			if (uri[i] == '%' && i + 2 < uri.Length && !IsHexEscape(uri.Substring(i, 3)))
				return true;
		}

		return false;
	}

	public static bool IsUriLike(string uri)
	{
		return (HasUriScheme(uri) || IsPathRooted(uri) || IsUncPath(uri));
	}

	/// <summary>
	/// Checks the format of the string to make sure it's already encoded which is the form %##.
	/// </summary>
	private static bool IsHexEscape(string uri)
	{
		return uri.Length == 3 && uri[0] == '%' && StringHelper.IsHexDigit(uri[1]) && StringHelper.IsHexDigit(uri[2]);
	}

	/// <summary>
	/// Returns the char from a hex representation of the string (%##).
	/// </summary>
	private static char DecodeHexEscape(string uri)
	{
		// Two hex digits give a value 0 to 255, e.g. "%41" gives 4*16+1 = 65.
		return (char)(StringHelper.HexDigitValue(uri[1]) * 16 + StringHelper.HexDigitValue(uri[2]));
	}

	private static void EncodeEachByteToHex(StringBuilder builder, char b)
	{
		// The cast keeps only the low byte of the character.
		EncodeEachByteToHex(builder, (byte)b);
	}

	private static void EncodeEachByteToHex(StringBuilder builder, byte b)
	{
		builder.Append('%');
		builder.Append(StringHelper.ToHex(b));
	}

	/// <summary>
	/// Replaces the file name of the base path by the target when the target is a bare file name.
	/// </summary>
	public static string ReplaceFileName(string baseUrl, string targetUrl)
	{
		// Applies only when the target has no directory part, e.g. base "a/b.doc" with target
		// "c.doc" gives "a/c.doc".
		if ((baseUrl != null) && (Path.GetFileName(targetUrl) == targetUrl))
			return Path.Combine(Path.GetDirectoryName(baseUrl), Path.GetFileName(targetUrl));

		return targetUrl;
	}

	/// <summary>
	/// Creates a URI from the specified string or NULL.
	/// </summary>
	public static Uri TryParseUri(string uriString)
	{
		if (!StringHelper.IsValid(uriString))
			return null;

		try
		{
			return new Uri(uriString, UriKind.RelativeOrAbsolute);
		}
		catch (UriFormatException)
		{
			return null;
		}
	}

	public static bool IsFileUriPrefix(string uri)
	{
		return uri.StartsWith(StringTable2.Lookup(-2076745888), StringComparison.Ordinal);
	}

	public static string StripFileUriPrefix(string uri)
	{
		// Removes a fixed eight-character prefix; the input must be at least that long.
		string ret = uri.Substring(8);
		// A single leading backslash left after the prefix gets an extra prefix, while a double
		// one is left as is.
		if (ret.Length > 1 && ret[0] == '\\' && ret[1] != '\\')
			ret = StringTable2.Lookup(-2076896382) + ret;

		return ret;
	}

	public static string AddFileUriPrefix(string uri)
	{
		return StringTable2.Lookup(-2076745888) + uri;
	}

	public static string RemoveFileUriPrefix(string uri)
	{
		return uri.Replace(StringTable2.Lookup(-2076745888), string.Empty);
	}

	public static string NormalizeUri(string uri)
	{
		if (!StringHelper.IsValid(uri))
			return uri;

		string escapedUri;

		// Drive and UNC paths get the file prefix when the Uri class cannot treat them as
		// absolute.
		if (IsDrivePath(uri) || IsUncPath(uri))
		{
			escapedUri = uri.Replace(StringTable2.Lookup(-2076896335), StringTable2.Lookup(-2076745839));
			string returnString = EscapeAbsoluteUri(escapedUri);
			if (returnString != null)
				return returnString;
			return EncodeChars(AddFileUriPrefix(escapedUri));
		}

		string rs = EscapeAbsoluteUri(uri);
		if (rs != null)
			return rs;

		return EncodeChars(uri);
	}

	public static int FindSchemeStart(string text, out string scheme)
	{
		return FindSchemeStartFrom(text, 0, out scheme);
	}

	/// <summary>
	/// Finds the start of a scheme (letters followed by letters, digits, '.', '+' or '-' and a colon).
	/// Returns -1 if there is none.
	/// </summary>
	public static int FindSchemeStartFrom(string text, int startIndex, out string scheme)
	{
		scheme = string.Empty;
		int i = startIndex;
	restart:
		// Skips to the first letter, since a scheme must start with one.
		while (i < text.Length && !char.IsLetter(text[i]))
			i++;

		int start = i;
		i++;
		char ch = '\0';
		for (; i < text.Length; i++)
		{
			ch = text[i];
			if (!char.IsLetterOrDigit(ch) && ch != '.' && ch != '+' && ch != '-')
				break;
		}

		// If the run does not end at a colon, the search restarts past the breaking character.
		if (ch != ':')
		{
			i++;
			if (i < text.Length)
				goto restart;

			return -1;
		}

		// The scheme excludes the colon; its start index is returned.
		scheme = text.Substring(start, i - start);
		return start;
	}

	public static int FindUriStart(string text, out string uri)
	{
		return FindUriStartFrom(text, 0, out uri);
	}

	public static int FindUriStartFrom(string text, int startIndex, out string uri)
	{
		uri = string.Empty;
		string scheme;
		int start = FindSchemeStartFrom(text, startIndex, out scheme);
		if (start == -1)
			return -1;

		// The URI runs from the scheme through reserved characters, letters and digits until the
		// first other character.
		int end = start + scheme.Length;
		for (; end < text.Length; end++)
		{
			char ch = text[end];
			if (!char.IsLetterOrDigit(ch) && !ArrayUtil2.Contains(ReservedChars, ch))
				break;
		}

		uri = text.Substring(start, end - start);
		return start;
	}

	public static string ReplaceWhenContains(string uri)
	{
		if (!StringHelper.Contains(uri, StringTable2.Lookup(-2076745841)))
			return uri;

		return StringTable2.Lookup(-2076745795);
	}

	/// <summary>
	/// Returns the escaped form of an absolute uri, or null if the string is not an absolute uri.
	/// </summary>
	private static string EscapeAbsoluteUri(string url)
	{
		Uri myUri = TryParseUri(url);
		if (myUri == null || !myUri.IsAbsoluteUri)
			return null;

		string absoluteUri;
		try
		{
			absoluteUri = myUri.GetComponents(UriComponents.AbsoluteUri, UriFormat.UriEscaped);
		}
		catch (UriFormatException)
		{
			return null;
		}

		return FinalPassHexForEscapedUri(absoluteUri);
	}

	/// <summary>
	/// Hex encodes the specified string to the UTF-8 format.
	/// </summary>
	private static string EncodeChars(string uri)
	{
		StringBuilder builder = new StringBuilder();
		string s = uri;
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c == '\\')
			{
				builder.Append('/');
			}
			else if (IsPrintableAscii(c) && c != ' ')
			{
				builder.Append(c);
			}
			else if (IsAscii(c))
			{
				// ASCII control characters and space are escaped; backslash becomes '/' and
				// non-ASCII is left for the final pass.
				EncodeEachByteToHex(builder, c);
			}
			else
			{
				builder.Append(c);
			}
		}

		return FinalPassHexForEscapedUri(builder.ToString());
	}

	/// <summary>
	/// Determine if the char is an ascii char that isn't a control character or a DEL.
	/// </summary>
	private static bool IsPrintableAscii(char b)
	{
		return ' ' <= b && b <= '~';
	}

	/// <summary>
	/// Determine if the char is an ascii char.
	/// </summary>
	private static bool IsAscii(char b)
	{
		return b < 128;
	}

	/// <summary>
	/// Returns true if the string has a char that isn't ascii.
	/// </summary>
	private static bool ContainsNonAscii(string str)
	{
		string str1 = str;
		for (int i = 0; i < str1.Length; i++)
		{
			if (!IsAscii(str1[i]))
				return true;
		}
		return false;
	}

	private static void EncodeEachByteToHex(StringBuilder builder, string url)
	{
		foreach (byte byteChar in new UTF8Encoding().GetBytes(url))
		{
			EncodeEachByteToHex(builder, byteChar);
		}
	}

	/// <summary>
	/// Hex encodes each character that isn't ascii in the UTF-8 format.
	/// </summary>
	private static string FinalPassHexForEscapedUri(string uri)
	{
		if (!ContainsNonAscii(uri))
			return uri;

		StringBuilder builder = new StringBuilder();
		int len = uri.Length;

		int i = 0;
		while (i < len)
		{
			char charAtIndex = uri[i++];
			// Non-ASCII characters are written as UTF-8 percent escapes; ASCII passes through.
			if (!IsAscii(charAtIndex))
			{
				string hex = new string(charAtIndex, 1);
				// A surrogate pair is encoded together so its UTF-8 bytes form one code point.
				if (UnicodeHelper2.IsSurrogatePairAt(uri, i - 1))
				{
					hex = uri.Substring(i - 1, 2);
					i++;
				}

				EncodeEachByteToHex(builder, hex);
			}
			else
			{
				builder.Append(charAtIndex);
			}
		}

		return builder.ToString();
	}
}
