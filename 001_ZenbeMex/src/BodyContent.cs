/*
 * Reads a run of attribute names and values from a TokenReader2 into four string fields, then
 * classifies the result. Parse consumes names until the reader runs out or meets a name it does
 * not handle, which it pushes back with Unread so the caller reads it next. GetKind checks the
 * Name field first and falls back to the Content text, and GetVersion pulls a number out of the
 * Content text.
 */
using System;

internal sealed class BodyContent
{
	public BodyContent()
	{
	}

	internal static BodyContent Parse(TokenReader2 reader)
	{
		BodyContent content = new BodyContent();
		for (string name = reader.ReadName(); name != null; name = reader.ReadName())
		{
			// For this name a missing value is replaced first by ReadUnquotedValue and then by a
			// fixed table string, so DecodeEntities always gets a non-null string; only this field
			// is entity-decoded.
			if (name == StringTable.GetString(1247173076))
			{
				string value = reader.ReadValue();
				if (value == null)
					value = reader.ReadUnquotedValue();
				if (value == null)
					value = StringTable.GetString(1247165298);
				content.Content = TokenReader2.DecodeEntities(value);
			}
			else if (name == StringTable.GetString(1247136171))
			{
				content.HttpEquiv = reader.ReadValue();
			}
			else if (name == StringTable.GetString(1247165318))
			{
				content.Charset = reader.ReadValue();
			}
			else if (name == StringTable.GetString(1247170014))
			{
				content.Name = reader.ReadValue();
			}
			else if (name == StringTable.GetString(1247178874))
			{
				// This name takes no value, and continue still runs the loop's ReadName, so
				// parsing moves straight to the next name.
				continue;
			}
			else
			{
				// The unhandled name is pushed back for the caller, while a null name ends the
				// loop below instead.
				reader.Unread();
				return content;
			}
		}
		return content;
	}

	internal ContentValue GetKind()
	{
		if (IsEmpty())
			return ContentValue.None;

		// Name-based kinds win over content-based ones; GetKindFromName returns None only when
		// Name is null, and both None and Unknown fall through to the content check.
		ContentValue kind = GetKindFromName();
		if (kind != ContentValue.Unknown && kind != ContentValue.None)
			return kind;

		kind = GetKindFromContent();
		if (kind != ContentValue.Unknown && kind != ContentValue.None)
			return kind;

		return ContentValue.Unknown;
	}

	internal int GetVersion()
	{
		if (Content == null)
			return -1;

		int start = Content.IndexOf(StringTable.GetString(1247165286), StringComparison.Ordinal);
		if (start == -1)
			return -1;

		// Moves 35 characters past where the marker begins, then to the next non-whitespace index,
		// where -1 means nothing follows.
		start = TextUtilities.FirstNonWhitespaceIndexFrom(Content, start + 35);
		if (start == -1)
			return -1;

		int end = start;
		while (end < Content.Length && TextUtilities.IsAsciiDigit(Content[end]))
			end++;

		// For example, the digits "12" give 12, and any negative parse result is reported as -1.
		int version = DateFormatter2.ParseNumber(Content.Substring(start, end - start));
		if (version >= 0)
			return version;

		return -1;
	}

	internal string Content
	{
		get { return mContent; }
		private set { mContent = value; }
	}

	internal string HttpEquiv
	{
		get { return mHttpEquiv; }
		private set { mHttpEquiv = value; }
	}

	internal string Charset
	{
		get { return mCharset; }
		private set { mCharset = value; }
	}

	internal string Name
	{
		get { return mName; }
		private set { mName = value; }
	}

	private ContentValue GetKindFromName()
	{
		if (Name == null)
			return ContentValue.None;

		string name = Name;
		if (name == StringTable.GetString(1247165244))
			return ContentValue.Type1;
		if (name == StringTable.GetString(1247165214))
			return ContentValue.Type2;
		if (name == StringTable.GetString(1247165176))
			return ContentValue.Type3;
		if (name == StringTable.GetString(1247165141))
			return ContentValue.Type4;
		if (name == StringTable.GetString(1247165119))
			return ContentValue.Type5;
		if (name == StringTable.GetString(1247165094))
			return ContentValue.Type7;

		return ContentValue.Unknown;
	}

	private ContentValue GetKindFromContent()
	{
		if (Content == null)
			return ContentValue.None;

		// The case-insensitive prefix test runs before the case-sensitive Contains test, so text
		// matching both yields Type6.
		if (Content.StartsWith(StringTable.GetString(1247165064), StringComparison.InvariantCultureIgnoreCase))
			return ContentValue.Type6;

		if (Content.Contains(StringTable.GetString(1247165027)))
			return ContentValue.Type1;

		return ContentValue.Unknown;
	}

	private bool IsEmpty()
	{
		return Name == null && Content == null && HttpEquiv == null && Charset == null;
	}

	private string mContent;
	private string mHttpEquiv;
	private string mCharset;
	private string mName;
}
