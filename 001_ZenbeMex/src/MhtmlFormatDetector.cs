/*
 * Decides whether a stream looks like MHTML by scanning its leading header block. DetectFormat
 * reads one header name at a time with ReadHeaderName, skips lines that do not parse as headers,
 * and reads values with ReadHeaderValue. A header matching either of two looked-up names settles
 * the answer, while a blank line or a null value ends the search with null. A match yields a
 * FileFormatInfo set to LoadFormat.Mhtml with ASCII encoding.
 */
using System;
using System.Text;
using ZenbeMex;

internal static class MhtmlFormatDetector
{
	internal static FileFormatInfo DetectFormat(DocumentStream d)
	{
		d.bqiy();
		bool flag = false;
		while (!flag)
		{
			string text;
			uxh result = MhtmlFormatDetector.ReadHeaderName(d, out text);
			if (result == uxh.BlankLine)
			{
				return null;
			}
			if (result == uxh.NotHeader)
			{
				continue;
			}
			string text2 = MhtmlFormatDetector.ReadHeaderValue(d);
			if (text2 == null)
			{
				return null;
			}
			// The first name needs a value beginning with one of knownContentTypes, ignoring case;
			// the second name is accepted whatever its value.
			if (StringHelper.brpv(text, StringTable2.Lookup(-2076232176)))
			{
				if (!MhtmlFormatDetector.IsKnownContentType(text2))
				{
					return null;
				}
				flag = true;
			}
			else if (StringHelper.brpv(text, StringTable2.Lookup(-2076253843)))
			{
				flag = true;
			}
			d.bqjb();
		}
		FileFormatInfo fileFormatInfo = new FileFormatInfo();
		fileFormatInfo.ffpb(LoadFormat.Mhtml);
		fileFormatInfo.ffpb(Encoding.ASCII);
		return fileFormatInfo;
	}

	private static uxh ReadHeaderName(DocumentStream d, out string name)
	{
		bool flag = false;
		StringBuilder stringBuilder = new StringBuilder();
		name = string.Empty;
		uxh result = uxh.HeaderName;
		// flag records whitespace already seen, and any later name character then marks the line
		// NotHeader. Whitespace just before the colon is dropped and still accepted, so "X-Id :"
		// yields the name X-Id.
		while (d.bqjg())
		{
			char c = d.bqjd();
			switch (c)
			{
			case '\t':
			case ' ':
				flag = true;
				break;
			case '\r':
				if (d.bqjg())
				{
					c = d.bqjd();
					if (c != '\n')
					{
						d.bqje();
					}
				}
				return MhtmlFormatDetector.EndLine(stringBuilder, out name);
			case '\n':
				return MhtmlFormatDetector.EndLine(stringBuilder, out name);
			case ':':
				// An empty name before the colon, as in ":value", gives null and NotHeader.
				name = ((stringBuilder.Length != 0) ? stringBuilder.ToString() : null);
				if (stringBuilder.Length == 0 || result != uxh.HeaderName)
				{
					return uxh.NotHeader;
				}
				return uxh.HeaderName;
			default:
				if (!MhtmlFormatDetector.IsHeaderNameChar(c) || flag)
				{
					result = uxh.NotHeader;
				}
				stringBuilder.Append(c);
				break;
			}
		}
		// Running out of input without a colon or line end returns the running result, which is
		// HeaderName if nothing disqualified the text.
		return result;
	}

	private static uxh EndLine(StringBuilder d, out string name)
	{
		name = ((d.Length != 0) ? d.ToString() : null);
		if (d.Length == 0)
		{
			return uxh.BlankLine;
		}
		return uxh.NotHeader;
	}

	private static string ReadHeaderValue(DocumentStream d)
	{
		bool flag = false;
		// flag2 stays true only while every character passes StringHelper.brpr. flag becomes true
		// at the first printable ASCII character that is not a backslash or line break. A value
		// with neither is rejected.
		bool flag2 = true;
		StringBuilder stringBuilder = new StringBuilder();
		while (d.bqjg())
		{
			char c = d.bqjd();
			if (c == '\0')
			{
				return null;
			}
			stringBuilder.Append(c);
			if (flag2 && !StringHelper.brpr((int)c))
			{
				flag2 = false;
			}
			if (c != '\\' && c != '\r' && c != '\n')
			{
				if (!flag)
				{
					flag = MhtmlFormatDetector.IsPrintableAscii(c);
				}
			}
			else if (d.bqjg())
			{
				char c2 = d.bqjd();
				if (c != '\\')
				{
					if (c2 == '\0')
					{
						return null;
					}
					d.bqje();
					// A CR followed by LF does not end the value here, because the LF is handled
					// on a later pass. A line break followed by a space or tab folds the next line
					// into the value.
					if (c != '\r' || c2 != '\n')
					{
						if (c2 != ' ' && c2 != '\t')
						{
							if (!flag && !flag2)
							{
								return null;
							}
							return stringBuilder.ToString().Trim();
						}
						d.bqjb();
					}
				}
			}
		}
		// Input that ends before a line break followed by another character yields null.
		return null;
	}

	private static bool IsHeaderNameChar(char d)
	{
		return StringHelper.IsValid((int)d) || StringHelper.brpw((int)d) || d == '-';
	}

	private static bool IsPrintableAscii(char d)
	{
		return (d >= ' ' && d <= '~') || d == '\t';
	}

	private static bool IsKnownContentType(string d)
	{
		foreach (string text in MhtmlFormatDetector.knownContentTypes)
		{
			if (d.StartsWith(text, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}
		return false;
	}

	private static readonly string[] knownContentTypes = new string[]
	{
		StringTable2.Lookup(-2076253886),
		StringTable2.Lookup(-2076253839),
		StringTable2.Lookup(-2076437747)
	};
}
