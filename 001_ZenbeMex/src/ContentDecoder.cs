/*
 * Parses a "data:" URI into its payload bytes, charset and media type. Parse returns null for
 * input that is null or does not start with the scheme. It returns the shared EmptyContent
 * instance when there is no comma, the payload is empty, a parameter is malformed, the decoded
 * payload is empty, or the text contains characters outside the byte range. The header after
 * "data:" supplies the media type, the first charset parameter and the base64 flag, and the
 * payload is then built by CreateFromBase64 or CreateFromText. GetDecodedData later re-encodes the
 * stored bytes from the charset to UTF-8.
 */
using ZenbeMex;
using System;


internal sealed class ContentDecoder
{
	#region fields

	private readonly byte[] data;
	private readonly string charset;
	private readonly string mediaType;

	private ContentDecoder(byte[] data, string charset, string mediaType)
	{
		this.data = data;
		this.charset = charset;
		this.mediaType = mediaType;
	}

	#endregion

	#region other

	/// <summary>
	/// One shared instance with an empty array and empty strings, returned for every empty or
	/// rejected payload.
	/// </summary>
	private static readonly ContentDecoder EmptyContent = new ContentDecoder(new byte[0], string.Empty, string.Empty);

	internal byte[] GetData()
	{
		return this.data;
	}

	internal string GetCharset()
	{
		return this.charset;
	}

	internal string GetMediaType()
	{
		return this.mediaType;
	}

	/// <summary>
	/// If the charset is unknown (TryGetEncoding gives null) or is UTF-8, the stored array itself
	/// is returned unconverted.
	/// </summary>
	internal byte[] GetDecodedData()
	{
		byte[] contentBytes = this.GetData();
		if (StringHelper.IsValid(GetCharset()))
		{
			System.Text.Encoding dataEncoding = TryGetEncoding(GetCharset());
			if (dataEncoding != null && !dataEncoding.Equals(System.Text.Encoding.UTF8))
				contentBytes = System.Text.Encoding.Convert(dataEncoding, System.Text.Encoding.UTF8, contentBytes);
		}

		return contentBytes;
	}

	internal static ContentDecoder Parse(string uri)
	{
		if (uri == null)
			return null;

		uri = uri.Trim();

		if (!uri.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
			return null;

		string encoding, data;

		// The search starts after "data:". For example, "data:,abc" gives index 5, an empty header
		// and payload "abc".
		int indx = uri.IndexOf(',', 5);
		if (indx < 0)
			return EmptyContent;

		data = uri.Substring(indx + 1);
		if (data.Length == 0)
			return EmptyContent;

		data = UriPathHelper.UnescapeHex(data);

		string header = uri.Substring(5, indx - 5);
		string mimeType = String.Empty;
		encoding = String.Empty;

		bool isBase64 = false;
		string[] headerItems = header.Split(new char[] { ';' });
		// The first header item counts as the media type only if it contains '/'. For example,
		// "data:;base64,..." leaves the media type empty.
		if ((headerItems.Length > 0) && headerItems[0].Contains("/"))
		{
			mimeType = headerItems[0];
		}

		for (int n = 1; n < headerItems.Length; n++)
		{
			string item = headerItems[n];
			if (String.Equals(item.Trim(), "base64", StringComparison.OrdinalIgnoreCase))
			{
				isBase64 = true;
			}
			else
			{
				int pos = item.IndexOf('=');
				if (pos >= 0)
				{
					// A named parameter with nothing after '=' (for example "charset=") rejects
					// the whole URI. A lone "=" at position 0 is not rejected here.
					if ((pos > 0) && (pos == item.Length - 1))
						return EmptyContent;

					// Only the first charset parameter is kept; its name is unescaped and compared
					// lower-cased, and its value is stored lower-cased.
					if ((encoding == string.Empty) && (UriPathHelper.UnescapeHex(item.Substring(0, pos)).ToLowerInvariant() == "charset"))
					{
						encoding = item.Substring(pos + 1);
						encoding = UriPathHelper.UnescapeHex(encoding);
						encoding = encoding.ToLowerInvariant();
					}
				}
			}
		}


		return isBase64
			? CreateFromBase64(data, encoding, mimeType)
			: CreateFromText(data, encoding, mimeType);
	}

	private static ContentDecoder CreateFromBase64(string text, string charset, string mediaType)
	{
		byte[] data = StringHelper.DecodeBase64(text);
		if (data.Length == 0)
			return EmptyContent;

		return new ContentDecoder(data, charset, mediaType);
	}

	private static ContentDecoder CreateFromText(string text, string charset, string mediaType)
	{
		byte[] data = new byte[text.Length];
		for (int charIndex = 0; charIndex<text.Length; charIndex++)
		{
			char curChar = text[charIndex];
			// Each character becomes one byte. Any character above 255 empties the result, except
			// U+E00B, which becomes 0x0B.
			if (curChar > byte.MaxValue)
			{
				if (curChar == '\uE00B')
					curChar = Convert.ToChar(0x0B);
				else
					return EmptyContent;
			}
			data[charIndex] = (byte) curChar;
		}

		return new ContentDecoder(data, charset, mediaType);
	}

	private static System.Text.Encoding TryGetEncoding(string name)
	{
		// An unknown encoding name raises ArgumentException, which is turned into null so the
		// caller keeps the raw bytes.
		try
		{
			return System.Text.Encoding.GetEncoding(name);
		}
		catch (ArgumentException)
		{
			return null;
		}
	}

	#endregion
}
