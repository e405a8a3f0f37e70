/*
 * Wraps an XmlTextWriter over a stream, with namespace handling off and optional tab indentation.
 * It adds helpers that write whole elements, skip empty values, emit binary data as Base64 lines
 * and remove characters XML cannot hold. Text and attribute values go through EscapeText. It
 * returns the input as is when every character is allowed, and otherwise rebuilds it in a shared
 * StringBuilder, keeping surrogate pairs. SanitizeKeys maps dictionary keys that are not valid XML
 * names to unique replacement names. A document is written with WriteDocumentStart, then element
 * and text calls, then WriteDocumentEnd, which closes the root and flushes.
 */
using System;

internal sealed class XmlWriterWrapper
{
	private readonly System.Xml.XmlTextWriter writer;

	private readonly System.Text.StringBuilder buffer;

	public XmlWriterWrapper(System.IO.Stream stream, System.Text.Encoding encoding, bool indent)
	{
		// For code page 65000 with no preamble, the signature from TextEncodingDetector is written
		// before the writer exists, so it comes before all XML output.
		if (encoding.CodePage == 65000)
		{
			byte[] preamble = encoding.GetPreamble();
			if (preamble.Length == 0)
			{
				preamble = TextEncodingDetector.GetUtf7Signature();
				stream.Write(preamble, 0, preamble.Length);
			}
		}
		writer = XmlHelper.CreateWriter(stream, encoding);
		buffer = new System.Text.StringBuilder(2048);
		writer.Namespaces = false;
		if (indent)
		{
			writer.Formatting = System.Xml.Formatting.Indented;
			// One tab per nesting level.
			writer.Indentation = 1;
			writer.IndentChar = '\t';
		}
	}

	public XmlWriterWrapper(System.IO.Stream stream, bool indent)
		: this(stream, System.Text.Encoding.UTF8, indent)
	{
	}

	public System.Xml.XmlTextWriter XmlWriter()
	{
		return writer;
	}

	[PortingFlag(true)]
	public void WriteDocumentStart(string text)
	{
		// standalone: true puts standalone="yes" in the declaration; WriteDocumentEnd closes the
		// root element opened here.
		writer.WriteStartDocument(standalone: true);
		WriteStartElement(text);
	}

	[PortingFlag(true)]
	public void WriteDocumentEnd()
	{
		writer.WriteEndElement();
		writer.WriteEndDocument();
		writer.Flush();
	}

	[PortingFlag(true)]
	public void WriteStartElement(string localName)
	{
		writer.WriteStartElement(localName);
	}

	[PortingFlag(true)]
	public void WriteEndElement()
	{
		writer.WriteEndElement();
	}

	[PortingFlag(true)]
	public void WriteEndElement(string text)
	{
		writer.WriteEndElement();
	}

	[PortingFlag(true)]
	public void WriteFullEndElement()
	{
		// Always writes a separate closing tag, even when the element has no content.
		writer.WriteFullEndElement();
	}

	[PortingFlag(true)]
	public void WriteFullEndElement(string localName)
	{
		writer.WriteFullEndElement();
	}

	[PortingFlag(true)]
	public void WriteRaw(string text)
	{
		writer.WriteRaw(text);
	}

	public void WriteElement(string localName)
	{
		WriteElement(localName, null);
	}

	public void WriteElement(string localName, string text)
	{
		WriteStartElement(localName);
		WriteText(text);
		// An element that got no text is closed as a self-closing tag.
		WriteEndElement();
	}

	public void WriteElementIfNotEmpty(string localName, string text)
	{
		if (GeneralUtils.HasText(text))
		{
			WriteElement(localName, text);
		}
	}

	public void WriteElementIfNotEmpty(string localName, System.DateTime dateTime)
	{
		// Any date in year 1, including DateTime.MinValue, counts as empty and is skipped.
		if (dateTime.Year > 1)
		{
			WriteElement(localName, HexEncoder.FormatDate(dateTime));
		}
	}

	public void WriteElement(string localName, int value)
	{
		WriteElement(localName, HexEncoder.FormatNumber(value));
	}

	[PortingFlag(true)]
	public void WriteText(string text)
	{
		writer.WriteString(EscapeText(text));
	}

	[PortingFlag(true)]
	public void WriteAttribute(string name, string text)
	{
		writer.WriteAttributeString(name, EscapeText(text));
	}

	[PortingFlag(true)]
	public void WriteBinary(System.IO.Stream stream)
	{
		// A memory stream's internal buffer is used without copying when it is exposable, limited to
		// the stream length; otherwise its contents are copied.
		if (stream is System.IO.MemoryStream memoryStream)
		{
			ArraySegment<byte> segment;
			if (memoryStream.TryGetBuffer(out segment))
			{
				WriteBinary(segment.Array, segment.Offset, segment.Count);
			}
			else
			{
				WriteBinary(memoryStream.ToArray(), 0, (int)stream.Length);
			}
		}
		else
		{
			// The stream must report its Length, which bounds the bytes written from index 0.
			WriteBinary(GeneralUtils.ReadAllBytes(stream), 0, (int)stream.Length);
		}
	}

	[PortingFlag(true)]
	public void WriteBinary(byte[] buffer, int offset, int count)
	{
		// Each chunk is written as escaped text followed by the separator whitespace from
		// StringTable.
		Base64Chunker chunker = new Base64Chunker(buffer, offset, count);
		while (!chunker.IsAtEnd())
		{
			WriteText(chunker.NextLine());
			writer.WriteWhitespace(StringTable.GetString(1522884086));
		}
	}

	internal string EscapeText(string text, bool replaceInvalidCharactersW)
	{
		if (!NeedsEscaping(text))
		{
			return text;
		}
		// The shared buffer is cleared before each rebuild.
		buffer.Length = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			// A well-formed surrogate pair is copied whole and i skips its low half; a lone
			// surrogate counts as invalid.
			if (char.IsSurrogatePair(text, i))
			{
				buffer.Append(c).Append(text[++i]);
			}
			else if (IsValidXmlChar(c))
			{
				buffer.Append(c);
			}
			else if (replaceInvalidCharactersW)
			{
				buffer.Append(' ');
			}
		}
		return buffer.ToString();
	}

	public string EscapeText(string text)
	{
		return EscapeText(text, false);
	}

	private static bool NeedsEscaping(string text)
	{
		if (!GeneralUtils.HasText(text))
		{
			return false;
		}
		for (int i = 0; i < text.Length; i++)
		{
			if (char.IsSurrogatePair(text, i))
			{
				i++;
			}
			else if (!IsValidXmlChar(text[i]))
			{
				return true;
			}
		}
		return false;
	}

	private static bool IsValidXmlChar(char c)
	{
		// Allowed are tab, LF, CR, U+0020–U+D7FF and U+E000–U+FFFD; other control characters, lone
		// surrogates, U+FFFE and U+FFFF fail.
		if (c != '\t' && c != '\n' && c != '\r' && (c < ' ' || c > '\ud7ff') && (c < '\ue000' || c > '\ufffd'))
		{
			return false;
		}
		return true;
	}

	public static System.Collections.IDictionary SanitizeKeys(System.Collections.IDictionary dictionary)
	{
		// Stays null when every key is already a valid name, so the caller then gets null rather
		// than an empty map.
		System.Collections.IDictionary dictionary2 = null;
		System.Text.StringBuilder builder = new System.Text.StringBuilder(1024);
		// Each key is cast to string, so a non-string key throws InvalidCastException.
		foreach (string key in dictionary.Keys)
		{
			if (!IsValidXmlName(key))
			{
				if (dictionary2 == null)
				{
					dictionary2 = TableFactory.CreateTable();
				}
				MakeValidXmlName(key, builder);
				string text = builder.ToString();
				string text2 = text;
				// The snapshot is taken for each invalid key, so it also holds names assigned
				// earlier in this loop.
				System.Collections.ArrayList replacements = new System.Collections.ArrayList(dictionary2.Values);
				// Tries the cleaned name, then numbered variants for i from 1 to 998, and keeps
				// the first that is neither an input key nor an earlier replacement; if all of
				// them clash, the key gets no mapping.
				for (int i = 1; i < 1000; i++)
				{
					if (!dictionary.Contains(text2) && !replacements.Contains(text2))
					{
						dictionary2.Add(key, text2);
						break;
					}
					text2 = string.Format(StringTable.GetString(1522869986), text, i);
				}
			}
		}
		return dictionary2;
	}

	private static bool IsValidXmlName(string text)
	{
		if (text.Length == 0 || !IsNameStartChar(text[0]))
		{
			return false;
		}
		for (int i = 1; i < text.Length; i++)
		{
			if (!IsNameChar(text[i]))
			{
				return false;
			}
		}
		return true;
	}

	private static void MakeValidXmlName(string text, System.Text.StringBuilder stringBuilder)
	{
		stringBuilder.Length = 0;
		if (text.Length != 0)
		{
			// Any character not allowed in its position becomes an underscore, e.g. "1a b" becomes
			// "_a_b".
			stringBuilder.Append(IsNameStartChar(text[0]) ? text[0] : '_');
			for (int i = 1; i < text.Length; i++)
			{
				stringBuilder.Append(IsNameChar(text[i]) ? text[i] : '_');
			}
		}
	}

	private static bool IsNameStartChar(char c)
	{
		// Accepts underscore, ASCII letters and the listed Unicode ranges; a colon is not
		// accepted.
		if (c != '_' && (c < 'A' || c > 'Z') && (c < 'a' || c > 'z') && (c < '\u00c0' || c > '\u00d6') && (c < '\u00d8' || c > '\u00f6') && (c < '\u00f8' || c > '\u02ff') && (c < '\u0370' || c > '\u037d') && (c < '\u037f' || c > '\u1fff') && (c < '\u200c' || c > '\u200d') && (c < '\u2070' || c > '\u218f') && (c < '\u2c00' || c > '\u2fef') && (c < '\u3001' || c > '\ud7ff') && (c < '\uf900' || c > '\ufdcf') && (c < '\ufdf0' || c > '\ufffd'))
		{
			return false;
		}
		return true;
	}

	private static bool IsNameChar(char c)
	{
		// Name characters add hyphen, dot, digits, middle dot and the combining ranges to the
		// start set.
		if (!IsNameStartChar(c) && c != '-' && c != '.' && (c < '0' || c > '9') && c != '\u00b7' && (c < '\u0300' || c > '\u036f') && (c < '\u203f' || c > '\u2040'))
		{
			return false;
		}
		return true;
	}
}
