/// <summary>
/// Parses a header block of comma-separated name=value fields into an ECh object. O cuts out a span
/// of the text, splits it into fields and passes each one to ApplyHeader. ApplyHeader sends the
/// five Content-* names it knows to parsers that fill ECh through its setters. Content-Location and
/// filename values go through DecodeEncodedWords, which expands encoded words with DecodeWord and
/// PCh. qCo is an NUO subclass whose static helpers pass WCo.K(context) to uCk, and qCp fills int
/// and byte arrays with a single value by doubling copies.
/// </summary>
internal static class qCh
{
	private static readonly System.Text.RegularExpressions.Regex headerBlockRegex = new System.Text.RegularExpressions.Regex("(^[ \\t]+)", System.Text.RegularExpressions.RegexOptions.Compiled);

	private static readonly System.Text.RegularExpressions.Regex listSeparatorRegex = new System.Text.RegularExpressions.Regex("\\s*,\\s*", System.Text.RegularExpressions.RegexOptions.Compiled);

	private static readonly System.Text.RegularExpressions.Regex keyValueSeparatorRegex = new System.Text.RegularExpressions.Regex("\\s*=\\s*", System.Text.RegularExpressions.RegexOptions.Compiled);

	private static readonly System.Text.RegularExpressions.Regex whitespaceRegex = new System.Text.RegularExpressions.Regex("\\s+", System.Text.RegularExpressions.RegexOptions.Compiled);

	private static readonly System.Text.RegularExpressions.Regex commentRegex = new System.Text.RegularExpressions.Regex("\\(.*\\)", System.Text.RegularExpressions.RegexOptions.Compiled);

	private static readonly System.Text.RegularExpressions.Regex mimeTypeRegex = new System.Text.RegularExpressions.Regex("\"?([\\w\\-_]+/[\\w\\-_]+)\"?", System.Text.RegularExpressions.RegexOptions.Compiled);

	private static readonly System.Text.RegularExpressions.Regex encodedWordRegex = new System.Text.RegularExpressions.Regex("=\\?(unknown|([\\w_-]+))\\?(B|Q)\\?([^\\?]+)\\?=", System.Text.RegularExpressions.RegexOptions.Compiled);

	private static readonly System.Text.RegularExpressions.Regex encodedWordGapRegex = new System.Text.RegularExpressions.Regex("\\?=\\s+=\\?", System.Text.RegularExpressions.RegexOptions.Compiled);

	internal static ECh O(string text, int start, int length, bool throwOnError)
	{
		// An empty span, or one that starts at a line break, returns a zero-size ECh flagged
		// through B3 with true, without any parsing.
		if (length == 0 || start < text.Length && (text[start] == '\r' || text[start] == '\n'))
		{
			ECh emptyHeader = new ECh(0);
			emptyHeader.B3(B3: true);
			return emptyHeader;
		}
		System.Text.RegularExpressions.Match match = headerBlockRegex.Match(text, start, length);
		// The span length runs from start to the end of the headerBlockRegex match. For example, a
		// match at start with length 3 gives num 3, which is used both as the ECh size and as the
		// substring parsed below.
		int num = match.Index + match.Length - start;
		ECh eCh = new ECh(num);
		bool flag = true;
		string mSG = string.Empty;
		int num2 = 0;
		string headerText = text.Substring(start, num).Trim();
		string[] array = listSeparatorRegex.Split(headerText);
		foreach (string input in array)
		{
			// The split uses a limit of 2, so only the first '=' separates name from value. A
			// piece with no '=' is skipped instead of treated as an error.
			string[] array2 = keyValueSeparatorRegex.Split(input, 2);
			if (array2.Length == 1)
			{
				continue;
			}
			if (array2.Length < 2)
			{
				flag = false;
				break;
			}
			try
			{
				// ApplyHeader returns true only for a recognised name, so num2 counts recognised
				// fields and ignores unknown ones.
				if (ApplyHeader(array2[0], array2[1], eCh))
				{
					num2++;
				}
			}
			catch (MimeHeaderException ex)
			{
				flag = false;
				mSG = ex.Message;
				break;
			}
		}
		// When throwOnError is false, a failure still returns the partly filled ECh, with B3 set
		// to false at the end.
		if (!flag && throwOnError)
		{
			throw new System.InvalidOperationException("Not a valid MIME header header " + mSG);
		}
		// B3 is true only when no field failed and at least one field was recognised.
		eCh.B3(flag && num2 > 0);
		return eCh;
	}

	private static bool ApplyHeader(string name, string value, ECh header)
	{
		// Runs of whitespace, including folded line breaks, collapse to single spaces before any
		// value is stored.
		value = whitespaceRegex.Replace(value, " ");
		bool result = true;
		switch (name.ToLowerInvariant())
		{
		case "content-type":
			ParseContentType(value, header);
			break;
		case "content-transfer-encoding":
			header.o(value.ToLowerInvariant());
			break;
		case "content-id":
			header.J(StripAngleBrackets(value));
			break;
		case "content-location":
			// Surrounding quotes are removed only when both ends are quotes. G receives the
			// decoded value and Z the raw value.
			if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
			{
				value = value.Substring(1, value.Length - 2);
			}
			header.G(DecodeEncodedWords(value));
			header.Z(value);
			break;
		case "content-disposition":
			ParseContentDisposition(value, header);
			header.b3(B3: true);
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	private static void ParseContentType(string value, ECh header)
	{
		// The first word/word token, optionally quoted, is the type, stored lowercased. For
		// example, "Text/HTML; charset=x" gives "text/html".
		System.Text.RegularExpressions.Match match = mimeTypeRegex.Match(value);
		if (!match.Success)
		{
			throw new MimeHeaderException("Missing MIME type");
		}
		header.q(match.Groups[1].Value.ToLowerInvariant());
		header.n3(GetMultipartKind(header.Q()));
		hCh[] array = CCh.n(value);
		foreach (hCh parameter in array)
		{
			// Parameter names are matched case-sensitively here. The charset value keeps its case,
			// while the other parameter values are lowercased.
			switch (parameter.c())
			{
			case "charset":
				header.D(parameter.t());
				break;
			case "name":
				header.h(parameter.t().ToLowerInvariant());
				break;
			case "boundary":
				header.C(parameter.t().ToLowerInvariant());
				break;
			case "start":
				header.W(parameter.t().ToLowerInvariant());
				break;
			case "micalg":
				header.c3(StripAngleBrackets(parameter.t().ToLowerInvariant()));
				break;
			}
		}
		// Throws when a() is empty while t3() is nonzero, even if the type itself parsed.
		if (header.a().Length == 0 && header.t3() != 0)
		{
			throw new MimeHeaderException("Content-Type missing charset");
		}
	}

	private static string StripAngleBrackets(string value)
	{
		if (!MN.t(value))
		{
			return string.Empty;
		}
		// Brackets are removed only when both ends have one, and the result is not trimmed.
		// Otherwise the value is trimmed as it stands.
		if (value[0] == '<' && value[value.Length - 1] == '>')
		{
			return value.Substring(1, value.Length - 2);
		}
		return value.Trim();
	}

	private static WCh GetMultipartKind(string mimeType)
	{
		if (!mimeType.StartsWith("multipart/", System.StringComparison.Ordinal))
		{
			return WCh.K;
		}
		// 10 is the length of "multipart/". For example, "multipart/related" falls to the default
		// and gives WCh.N.
		switch (mimeType.Substring(10))
		{
		case "mixed":
			return WCh.u;
		case "parallel":
			return WCh.n;
		case "alternative":
			return WCh.J;
		default:
			return WCh.N;
		}
	}

	private static void ParseContentDisposition(string value, ECh header)
	{
		System.Text.RegularExpressions.Match match = mimeTypeRegex.Match(value);
		// When the regex does not match, nothing is set. When it does, any token other than
		// "attachment" maps to "inline".
		if (match.Success)
		{
			if (match.Groups[1].Value.ToLowerInvariant() == "attachment")
			{
				header.v3("attachment");
			}
			else
			{
				header.v3("inline");
			}
			hCh[] array = CCh.n(value);
			foreach (hCh parameter in array)
			{
				// Parameter names are compared lowercased here, unlike in ParseContentType.
				if (parameter.c().ToLowerInvariant() == "filename")
				{
					header.d3(DecodeEncodedWords(parameter.t()));
				}
			}
		}
	}

	private static string DecodeEncodedWords(string value)
	{
		// The greedy pattern replaces everything from the first '(' to the last ')' with "?==?".
		value = commentRegex.Replace(value, "?==?");
		System.Text.RegularExpressions.Match match = encodedWordRegex.Match(value);
		if (match.Success)
		{
			int num = 0;
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			do
			{
				// Text between encoded words is copied unchanged. For example, in "a =?x?Q?y?= b"
				// the parts "a " and " b" keep their places around the decoded word.
				stringBuilder.Append(value, num, match.Index - num);
				string charset = match.Groups[1].Value.ToLowerInvariant();
				string encoding = match.Groups[3].Value;
				bool isBase64 = encoding == "B" || encoding == "b";
				string decoded = DecodeWord(match.Groups[4].Value, charset, isBase64);
				stringBuilder.Append(decoded);
				num = match.Index + match.Length;
				match = match.NextMatch();
			}
			while (match.Success);
			stringBuilder.Append(value, num, value.Length - num);
			value = stringBuilder.ToString();
		}
		else
		{
			// When there is no encoded word, each "?=" followed by whitespace and "=?" is replaced
			// by a single space.
			value = encodedWordGapRegex.Replace(value, " ");
		}
		return value;
	}

	private static string DecodeWord(string text, string charset, bool isBase64)
	{
		System.Text.Encoding encoding = PCh.n(charset);
		// An unresolved charset decodes the word to an empty string.
		if (encoding == null)
		{
			return string.Empty;
		}
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		if (isBase64)
		{
			PCh.c(memoryStream, text, 0, text.Length);
		}
		else
		{
			PCh.v(memoryStream, text, 0, text.Length);
		}
		// The stream is rewound after PCh fills it, because otherwise ReadToEnd would start at the
		// end and return nothing.
		memoryStream.Position = 0L;
		return new System.IO.StreamReader(memoryStream, encoding).ReadToEnd();
	}
}
internal sealed class qCo : NUO
{
	internal qCo(CUC d, yUO v, RCo c)
		: base(d, v, c)
	{
	}

	protected override bool NUOiFt(string text, HUE factory)
	{
		// Always reports false, whatever the text and factory.
		return false;
	}

	internal static void d(CUC context)
	{
		uCk.d(WCo.K(context));
	}

	internal static void v(CUC context)
	{
		uCk.v(WCo.K(context));
	}
}
internal sealed class qCp
{
	public qCp()
	{
	}

	public static void d(int[] array, int val)
	{
		int num = array.Length;
		int i;
		if (num < 8)
		{
			// Arrays shorter than 8 are filled directly. An empty array falls through here
			// unchanged.
			for (i = num - 1; i >= 0; i--)
			{
				array[i] = val;
			}
			return;
		}
		int num2 = num >> 1;
		for (i = 0; i < 4; i++)
		{
			array[i] = val;
		}
		// Each pass copies the filled prefix [0,i) onto [i,2i) and doubles i. For example, with a
		// length of 20: 4→8, 8→16, then stop because 16 > 10.
		while (i <= num2)
		{
			System.Array.Copy(array, 0, array, i, i);
			i <<= 1;
		}
		if (i < num)
		{
			// Because i is now greater than num/2, the tail is shorter than the filled prefix, so
			// source and target never overlap. In the length-20 example, 4 elements are copied.
			System.Array.Copy(array, 0, array, i, num - i);
		}
	}

	public static void v(byte[] array, byte val)
	{
		int num = array.Length;
		int i;
		if (num < 8)
		{
			for (i = num - 1; i >= 0; i--)
			{
				array[i] = val;
			}
			return;
		}
		// Follows the same doubling scheme as the int overload above.
		int num2 = num >> 1;
		for (i = 0; i < 4; i++)
		{
			array[i] = val;
		}
		while (i <= num2)
		{
			System.Array.Copy(array, 0, array, i, i);
			i <<= 1;
		}
		if (i < num)
		{
			System.Array.Copy(array, 0, array, i, num - i);
		}
	}
}
