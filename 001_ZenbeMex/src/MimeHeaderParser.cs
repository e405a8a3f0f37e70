/*
 * Parses a block of header lines taken from a region of a string into a YVa instance. ParseHeaders
 * cuts the region at the end of the headerEndRegex match, splits it into lines and then into
 * name/value pairs, and hands each pair to ApplyHeader, which routes five recognised names to the
 * content-type, disposition or plain setters. Parameter lists are walked with parameterRegex and
 * read through GetParameterValue, and encoded words are decoded by DecodeHeaderValue and
 * DecodeEncodedText. Any aWa thrown along this path is caught in ParseHeaders, which either
 * rethrows it as InvalidOperationException or reports the failure through da(false).
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;

internal static class MimeHeaderParser
{
	private static readonly Regex headerEndRegex = new Regex(iEb.i(-612419195), RegexOptions.Compiled);

	private static readonly Regex headerSplitRegex = new Regex(iEb.i(-612419082), RegexOptions.Compiled);

	private static readonly Regex nameValueRegex = new Regex(iEb.i(-612419112), RegexOptions.Compiled);

	private static readonly Regex valueCleanupRegex = new Regex(iEb.i(-612419114), RegexOptions.Compiled);

	private static readonly Regex encodedWordCleanupRegex = new Regex(iEb.i(-612419271), RegexOptions.Compiled);

	private static readonly Regex typeRegex = new Regex(iEb.i(-612419294), RegexOptions.Compiled);

	private static readonly Regex parameterRegex = new Regex(iEb.i(-612419316));

	private static readonly Regex encodedWordRegex = new Regex(iEb.i(-612419403), RegexOptions.Compiled);

	private static readonly Regex fallbackRegex = new Regex(iEb.i(-612419349), RegexOptions.Compiled);

	internal static YVa ParseHeaders(string text, int start, int length, bool throwOnError)
	{
		// An empty region, or one whose first character is a line break, has no header lines, so
		// an empty YVa flagged with da(true) is returned without running any pattern.
		if (length == 0 || (start < text.Length && (text[start] == '\r' || text[start] == '\n')))
		{
			YVa emptyHeaders = new YVa(0);
			emptyHeaders.da(true);
			return emptyHeaders;
		}
		// The headers end where the headerEndRegex match ends, so headerLength counts from start
		// through the end of that match; for example, start 5 with a match at index 40 of length 4
		// gives 39.
		Match match = headerEndRegex.Match(text, start, length);
		int headerLength = match.Index + match.Length - start;
		YVa headers = new YVa(headerLength);
		bool valid = true;
		string errorMessage = string.Empty;
		int appliedCount = 0;
		string[] lines = headerSplitRegex.Split(text.Substring(start, headerLength).Trim());
		foreach (string line in lines)
		{
			// Split with a count of 2 yields at most a name and a value, so a value that itself
			// contains the separator stays whole; a line with no separator gives one element and
			// is skipped.
			string[] parts = nameValueRegex.Split(line, 2);
			if (parts.Length == 1)
			{
				continue;
			}
			if (parts.Length < 2)
			{
				valid = false;
				break;
			}
			try
			{
				// Only names that ApplyHeader recognises count toward appliedCount; unknown names
				// are ignored and do not invalidate the block.
				if (ApplyHeader(parts[0], parts[1], headers))
				{
					appliedCount++;
				}
			}
			catch (aWa ex)
			{
				// The first failing line stops the loop, and its message is kept for the exception
				// below.
				valid = false;
				errorMessage = ex.Message;
				break;
			}
		}
		// With throwOnError set, the failure surfaces as InvalidOperationException whose message
		// ends with the caught aWa text; otherwise only the flag below reports it.
		if (!valid & throwOnError)
		{
			throw new InvalidOperationException(iEb.i(-612419362) + errorMessage);
		}
		// da receives true only when every processed line succeeded and at least one known header
		// was applied, so a block holding only unknown names reports false.
		headers.da(valid && appliedCount > 0);
		return headers;
	}

	/// <summary>
	/// The name is lower-cased before the ordinal == comparisons, so header case does not matter on
	/// the input side. A false return marks an unrecognised name and keeps it out of the caller's
	/// count.
	/// </summary>
	private static bool ApplyHeader(string name, string value, YVa headers)
	{
		value = valueCleanupRegex.Replace(value, iEb.i(-612928693));
		bool result = true;
		string headerName = name.ToLowerInvariant();
		if (headerName == iEb.i(-612412020))
		{
			ParseContentType(value, headers);
		}
		else if (headerName == iEb.i(-612419544))
		{
			headers.U(value.ToLowerInvariant());
		}
		else if (headerName == iEb.i(-612419576))
		{
			headers.V(TrimAngleBrackets(value));
		}
		else if (headerName == iEb.i(-612419461))
		{
			// A value wrapped in double quotes is unwrapped before decoding, so "report" becomes
			// report; a single quote character of length 1 is left as it is.
			if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
			{
				value = value.Substring(1, value.Length - 2);
			}
			// W gets the decoded text, while X keeps the unquoted but undecoded text.
			headers.W(DecodeHeaderValue(value));
			headers.X(value);
		}
		else if (headerName == iEb.i(-612419488))
		{
			ParseDisposition(value, headers);
			// ea(true) is set even when ParseDisposition finds no type and returns early.
			headers.ea(true);
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// A value with no typeRegex match throws aWa. Otherwise group 1 is stored lower-cased,
	/// classified by GetMultipartKind, and the parameters after the type are scanned; the first
	/// recognised parameter keeps its case, and the other four are lower-cased.
	/// </summary>
	private static void ParseContentType(string value, YVa headers)
	{
		Match match = typeRegex.Match(value);
		if (!match.Success)
		{
			throw new aWa(iEb.i(-612419510));
		}
		headers.P(match.Groups[1].Value.ToLowerInvariant());
		headers.ca(GetMultipartKind(headers.D()));
		int position = match.Length;
		match = parameterRegex.Match(value, position);
		while (match.Success)
		{
			string parameterName = match.Groups[1].Value.ToLowerInvariant();
			if (parameterName == iEb.i(-612423762))
			{
				headers.Q(GetParameterValue(match));
			}
			else if (parameterName == iEb.i(-613353304))
			{
				headers.R(GetParameterValue(match).ToLowerInvariant());
			}
			else if (parameterName == iEb.i(-612944724))
			{
				headers.S(GetParameterValue(match).ToLowerInvariant());
			}
			else if (parameterName == iEb.i(-612926691))
			{
				headers.T(GetParameterValue(match).ToLowerInvariant());
			}
			else if (parameterName == iEb.i(-613182570))
			{
				headers.aa(TrimAngleBrackets(GetParameterValue(match).ToLowerInvariant()));
			}
			// position advances by the length of each match, so the next search starts further
			// right.
			position += match.Length;
			match = parameterRegex.Match(value, position);
		}
		// An empty E() together with a nonzero ba() is rejected with aWa, which ParseHeaders
		// catches and treats as an invalid block.
		if (headers.E().Length == 0 && headers.ba() != 0)
		{
			throw new aWa(iEb.i(-612423777));
		}
	}

	/// <summary>
	/// When VO.d rejects the value, an empty string is returned. One enclosing pair of angle
	/// brackets is stripped without trimming, so &lt;id1&gt; becomes id1; any other value is
	/// returned trimmed.
	/// </summary>
	private static string TrimAngleBrackets(string value)
	{
		if (!VO.d(value))
		{
			return string.Empty;
		}
		if (value[0] == '<' && value[value.Length - 1] == '>')
		{
			return value.Substring(1, value.Length - 2);
		}
		return value.Trim();
	}

	/// <summary>
	/// Values that fail the ordinal prefix test give None. Otherwise the text from index 10 onward
	/// is compared with three literals, and any other subtype gives Other.
	/// </summary>
	private static bWa GetMultipartKind(string contentType)
	{
		if (!contentType.StartsWith(iEb.i(-612423724), StringComparison.Ordinal))
		{
			return bWa.None;
		}
		string subtype = contentType.Substring(10);
		if (subtype == iEb.i(-612423737))
		{
			return bWa.Related;
		}
		if (subtype == iEb.i(-612423883))
		{
			return bWa.Alternative;
		}
		if (subtype == iEb.i(-612423897))
		{
			return bWa.Mixed;
		}
		return bWa.Other;
	}

	/// <summary>
	/// Unlike ParseContentType, a value with no typeRegex match is ignored silently. Any
	/// disposition type other than the one literal checked is stored as a single fixed alternative
	/// literal. Only one parameter name is read, and it is decoded through DecodeHeaderValue.
	/// </summary>
	private static void ParseDisposition(string value, YVa headers)
	{
		Match match = typeRegex.Match(value);
		if (!match.Success)
		{
			return;
		}
		string dispositionType = match.Groups[1].Value.ToLowerInvariant();
		if (dispositionType == iEb.i(-612418995))
		{
			headers.Z(iEb.i(-612418995));
		}
		else
		{
			headers.Z(iEb.i(-613143557));
		}
		int position = match.Length;
		for (match = parameterRegex.Match(value, position); match.Success; match = parameterRegex.Match(value, position))
		{
			string parameterName = match.Groups[1].Value.ToLowerInvariant();
			if (parameterName == iEb.i(-612423918))
			{
				headers.Y(DecodeHeaderValue(GetParameterValue(match)));
			}
			position += match.Length;
		}
	}

	/// <summary>
	/// Text between encodedWordRegex matches is copied verbatim, each match is replaced by its
	/// decoded text, and the tail after the last match is appended. A value with no match gets only
	/// the fallbackRegex replacement.
	/// </summary>
	private static string DecodeHeaderValue(string value)
	{
		value = encodedWordCleanupRegex.Replace(value, iEb.i(-612900202));
		Match match = encodedWordRegex.Match(value);
		if (match.Success)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int position = 0;
			do
			{
				stringBuilder.Append(value, position, match.Index - position);
				string charset = match.Groups[1].Value.ToLowerInvariant();
				string encodingMark = match.Groups[2].Value;
				// Either of the two marker literals selects the XVa.c decoder; any other mark uses
				// XVa.b.
				bool quoted = encodingMark == iEb.i(-612983378) || encodingMark == iEb.i(-612983674);
				string encodedText = match.Groups[3].Value;
				string decodedText = DecodeEncodedText(encodedText, charset, quoted);
				stringBuilder.Append(decodedText);
				position = match.Index + match.Length;
				match = encodedWordRegex.Match(value, position);
			}
			while (match.Success);
			stringBuilder.Append(value, position, value.Length - position);
			value = stringBuilder.ToString();
		}
		else
		{
			value = fallbackRegex.Replace(value, iEb.i(-612423933));
		}
		return value;
	}

	private static string DecodeEncodedText(string text, string charset, bool quoted)
	{
		Encoding encoding = XVa.e(charset);
		// A charset that XVa.e cannot resolve yields an empty string, so that encoded word's text
		// drops out of the result.
		if (encoding == null)
		{
			return string.Empty;
		}
		MemoryStream memoryStream = new MemoryStream();
		if (quoted)
		{
			XVa.c(memoryStream, text, 0, text.Length);
		}
		else
		{
			XVa.b(memoryStream, text, 0, text.Length);
		}
		// The stream is rewound after writing; without this, ReadToEnd would start at the end and
		// return nothing.
		memoryStream.Position = 0L;
		StreamReader streamReader = new StreamReader(memoryStream, encoding);
		return streamReader.ReadToEnd();
	}

	/// <summary>
	/// Returns the value of the first of groups 2, 3 and 4 that took part in the match. If none
	/// did, it throws aWa, which reaches the catch in ParseHeaders.
	/// </summary>
	private static string GetParameterValue(Match match)
	{
		int[] groupIndexes = new int[3] { 2, 3, 4 };
		Group group;
		foreach (int groupIndex in groupIndexes)
		{
			group = match.Groups[groupIndex];
			if (group.Success)
			{
				return group.Value;
			}
		}
		throw new aWa(iEb.i(-612423811));
	}
}
