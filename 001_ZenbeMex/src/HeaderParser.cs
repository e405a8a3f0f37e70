/*
 * Parses a block of header text into a ContentHeader. ParseHeader finds where the header ends with
 * a regex, splits the trimmed block into fields and each field into a name and a value, and passes
 * them to ParseField, which dispatches on the lowercased name to ContentHeader setters or helper
 * parsers. The media-type field goes to parseKeyData and the disposition field to
 * ParseDisposition, while descriptions and file names pass through DecodeWords, which uses
 * DecodeWord and EncodedContentWriter to decode encoded words. Helpers signal bad input with
 * ParseException, which ParseHeader catches and either rethrows as InvalidOperationException or
 * records by marking the header invalid.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Low-level header syntax parser.
/// </summary>
internal static class HeaderParser
{
	/// <summary>
	/// Compiled once and shared by all calls; every pattern comes from StringTable.
	/// </summary>
	static readonly Regex headerEndRegex = new Regex(StringTable.GetString(1247788030), RegexOptions.Compiled);
	static readonly Regex headerSplitRegex = new Regex(StringTable.GetString(1247788003), RegexOptions.Compiled);
	static readonly Regex nameValueRegex = new Regex(StringTable.GetString(1247787985), RegexOptions.Compiled);
	static readonly Regex normalizeValueRegex = new Regex(StringTable.GetString(1247787971), RegexOptions.Compiled);
	static readonly Regex wordGapRegex = new Regex(StringTable.GetString(1247787954), RegexOptions.Compiled);
	static readonly Regex typeValueRegex = new Regex(StringTable.GetString(1247787935), RegexOptions.Compiled);
	static readonly Regex encodedWordRegex = new Regex(StringTable.GetString(1247787909), RegexOptions.Compiled);
	static readonly Regex plainTextRegex = new Regex(StringTable.GetString(1247787839), RegexOptions.Compiled);

	/// <summary>
	/// Parses a header block.
	/// </summary>
	/// <param name="text">Text that holds the header block.</param>
	/// <returns>Parsed header.</returns>
	internal static ContentHeader ParseHeader(string text, int startIndex, int length, bool throwOnError)
	{
		// Empty input, or input starting with a line break, yields a valid header with no fields;
		// otherwise validity requires at least one recognised field.
		if (length == 0 || (startIndex < text.Length && (text[startIndex] == '\r' || text[startIndex] == '\n')))
		{
			// Return empty result.
			var data = new ContentHeader(0);
			data.SetIsValid(true);

			return data;
		}

		bool success = true;
		string[] parts;
		ContentHeader header;
		int itemCount;
		Match match = headerEndRegex.Match(text, startIndex, length);
		// Covers text from startIndex through the end of the terminator match; e.g. startIndex 10
		// and a match at 40 of length 4 give 34.
		int headerLength = match.Index + match.Length - startIndex;

		header = new ContentHeader(headerLength);
		success = true;
		string errorMessage = string.Empty;
		itemCount = 0;

		// Split header onto fields.
		string query = text.Substring(startIndex, headerLength).Trim();
		foreach (var s in headerSplitRegex.Split(query))
		{
			// Skip fields without a separator.
			parts = nameValueRegex.Split(s, 2);
			// Segments with no name/value separator are skipped without failing.
			if (parts.Length == 1)
				continue;

			if (parts.Length < 2)
			{
				success = false;
				break;
			}

			// Parse field.
			try
			{
				// Unrecognised names return false: they are not counted but do not fail the parse.
				if (ParseField(parts[0], parts[1], header))
					itemCount++;
			}
			catch (ParseException error)
			{
				success = false;
				errorMessage = error.Message;
				break;
			}
		}

		// errorMessage stays empty unless a ParseException set it.
		if (!success & throwOnError)
			throw new InvalidOperationException(StringTable.GetString(1247787810) + errorMessage);

		header.SetIsValid((success && itemCount > 0));
		return header;
	}

	/// <summary>
	/// Parses single header field.
	/// </summary>
	/// <param name="key">The name of field.</param>
	/// <param name="value">The value of field.</param>
	/// <param name="data">Receives the parsed values.</param>
	static bool ParseField(string key, string value, ContentHeader data)
	{
		// Try to normalize value.
		value = normalizeValueRegex.Replace(value, StringTable.GetString(1247032340));

		bool success = true;
		string name = key.ToLowerInvariant();
		if (name == StringTable.GetString(1247678104))
		{
			parseKeyData(value, data);
		}
		else if (name == StringTable.GetString(1247787768))
		{
			data.SetTransferEncoding(value.ToLowerInvariant());
		}
		else if (name == StringTable.GetString(1247787736))
		{
			data.SetContentId(StripAngleBrackets(value));
		}
		else if (name == StringTable.GetString(1247787727))
		{
			// Removes one pair of surrounding double quotes; the raw description keeps the
			// unquoted but undecoded text.
			if (value.Length > 1 && value[0] == '\"' && value[value.Length - 1] == '\"')
				value = value.Substring(1, value.Length - 2);

			data.SetDescription(DecodeWords(value));
			data.SetRawDescription(value);
		}
		else if (name == StringTable.GetString(1247787696))
		{
			ParseDisposition(value, data);
			// Set even when ParseDisposition returns early because its regex found no match.
			data.SetHasDisposition(true);
		}
		else
		{
			success = false;
		}

		return success;
	}

	/// <summary>
	/// Parses a type value and its parameters.
	/// </summary>
	static void parseKeyData(string value, ContentHeader data)
	{
		// A ParseException here stops ParseHeader's field loop and marks the parse as failed.
		Match match = typeValueRegex.Match(value);
		if (!match.Success)
			throw new ParseException(StringTable.GetString(1247787678));

		data.SetMediaType(match.Groups[1].Value.ToLowerInvariant());
		data.SetEncodingKind(GetEncodingKind(data.GetMediaType()));

		// Parse and add parameters
		foreach (HeaderParameter param in HeaderTokenizer.GetParameters(value))
		{
			// Names are compared as GetName returns them, while ParseDisposition lowercases them
			// first; boundary keeps its case, the other values are lowercased.
			string name = param.GetName();

			if (name == StringTable.GetString(1247787634))
				data.SetBoundary(param.GetValue());
			else if (name == StringTable.GetString(1247592992))
				data.SetCharset(param.GetValue().ToLowerInvariant());
			else if (name == StringTable.GetString(1247136171))
				data.SetFormat(param.GetValue().ToLowerInvariant());
			else if (name == StringTable.GetString(1247144043))
				data.SetName(param.GetValue().ToLowerInvariant());
			else if (name == StringTable.GetString(1246911068))
				data.SetStart(StripAngleBrackets(param.GetValue().ToLowerInvariant()));
		}

		// Validate header.
		if (data.GetBoundary().Length == 0 && data.GetEncodingKind() != EncodingKind2.None)
			throw new ParseException(StringTable.GetString(1247787619));
	}

	/// <summary>
	/// Removes surrounding angle brackets.
	/// </summary>
	static string StripAngleBrackets(string idString)
	{
		if (!StringHelper.HasText(idString))
			return string.Empty;

		// Brackets are removed only as a pair and without trimming; e.g. "<a@b>" gives "a@b",
		// while " <x> " is only trimmed to "<x>".
		if (idString[0] == '<' && idString[idString.Length - 1] == '>')
			return idString.Substring(1, idString.Length - 2);

		return idString.Trim();
	}

	/// <summary>
	/// Gets the kind of a media type.
	/// </summary>
	static EncodingKind2 GetEncodingKind(string mediaType)
	{
		// Types without the StringTable prefix map to None; otherwise the text after the first ten
		// characters picks one of three kinds, with anything else mapping to Other.
		if (!mediaType.StartsWith(StringTable.GetString(1247790425), StringComparison.Ordinal))
			return EncodingKind2.None;

		string Mode = mediaType.Substring(10);

		if (Mode == StringTable.GetString(1247787556))
			return EncodingKind2.UTF8;
		if (Mode == StringTable.GetString(1247787542))
			return EncodingKind2.UTF16;
		if (Mode == StringTable.GetString(1247787524))
			return EncodingKind2.ASCII;
		return EncodingKind2.Other;
	}

	/// <summary>
	/// Parses a disposition value and its file name.
	/// </summary>
	static void ParseDisposition(string args, ContentHeader data)
	{
		Match match = typeValueRegex.Match(args);
		if (!match.Success)
			return;

		string owner = match.Groups[1].Value.ToLowerInvariant();
		// Normalises the disposition to the first StringTable value on a match and to the second
		// for any other type.
		data.SetDisposition(owner == StringTable.GetString(1247272468) ? StringTable.GetString(1247272468) : StringTable.GetString(1247183858));

		foreach (var kvp in HeaderTokenizer.GetParameters(args))
		{
			if (kvp.GetName().ToLowerInvariant() == StringTable.GetString(1247571858))
				data.SetFileName(DecodeWords(kvp.GetValue()));
		}
	}

	/// <summary>
	/// Decodes encoded words in a header value.
	/// </summary>
	/// <param name="value">Value to be decoded.</param>
	/// <returns>Decoded value.</returns>
	static string DecodeWords(string value)
	{
		// Gaps matched by wordGapRegex are replaced before encoded words are searched.
		value = wordGapRegex.Replace(value, StringTable.GetString(1247108831));

		Match wordMatch = encodedWordRegex.Match(value);
		// plainTextRegex applies only when no encoded word is present; text around encoded words
		// is copied unchanged.
		if (!wordMatch.Success)
			return plainTextRegex.Replace(value, StringTable.GetString(1247787511));

		StringBuilder data = new StringBuilder();
		int startIndex = 0;
		for (; ; )
		{
			// Append text before match.
			data.Append(value, startIndex, wordMatch.Index - startIndex);
			string decoded;

			// Decode encoded value.
			string charset = wordMatch.Groups[1].Value.ToLowerInvariant();
			string encoding = wordMatch.Groups[2].Value;
			// Group 2 equal to either StringTable value selects base64; anything else is decoded
			// as quoted-printable.
			bool isBase64 = (encoding == StringTable.GetString(1247024545) || encoding == StringTable.GetString(1247037710));
			decoded = DecodeWord(wordMatch.Groups[3].Value, charset, isBase64);
			data.Append(decoded);
			startIndex = wordMatch.Index + wordMatch.Length;
			wordMatch = encodedWordRegex.Match(value, startIndex);
			if (!wordMatch.Success)
				break;
		}

		// Append text after last match.
		data.Append(value, startIndex, value.Length - startIndex);

		return data.ToString();
	}

	static string DecodeWord(string word, string charset, bool isBase64)
	{
		Encoding encoding = EncodedContentWriter.GetEncodingByName(charset);
		// An unknown charset makes the word decode to an empty string, so it disappears from the
		// result.
		if (encoding == null)
			return string.Empty;

		var stream = new MemoryStream();

		if (isBase64)
			EncodedContentWriter.WriteBase64(stream, word, 0, word.Length);
		else
			EncodedContentWriter.WriteQuotedPrintable(stream, word, 0, word.Length);

		// Rewinds the stream so the reader starts at the first decoded byte.
		stream.Position = 0;
		return new StreamReader(stream, encoding).ReadToEnd();
	}
}
