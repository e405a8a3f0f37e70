/*
 * Writes XML through an XmlTextWriter with optional tab indentation. Text and attribute values
 * first lose every code point that XML does not allow, and raw multi-line text can be re-indented
 * to the current nesting. depth counts open elements so EndDocument can close them all.
 * indentLevel tracks nesting only while indented formatting is on. pendingIndent, set after
 * indented raw lines, puts the next start or end tag on a fresh indented line. The static
 * MakeUniqueNames maps invalid element names to sanitized, distinct replacements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
namespace ZenbeMex;

internal class IndentedXmlWriter : ITextWriter2
{
	private readonly XmlTextWriter writer;

	/// <summary>
	/// Scratch space for EscapeText, cleared on each use.
	/// </summary>
	private readonly StringBuilder buffer;

	/// <summary>
	/// NeedsEscaping reuses this enumerator for every check instead of creating a new one per
	/// string.
	/// </summary>
	private readonly CodePointEnumerator codePoints = new CodePointEnumerator(string.Empty);

	private int depth;

	private int indentLevel;

	private bool pendingIndent;

	public IndentedXmlWriter(Stream stream, Encoding encoding, bool indent)
	{
		byte[] utf7Preamble = new byte[5] { 43, 47, 118, 56, 45 };
		// Code page 65000 is UTF-7. When that encoding reports no preamble, the fixed five bytes
		// are written to the stream before the XML writer is created.
		if (encoding.CodePage == 65000)
		{
			byte[] preamble = encoding.GetPreamble();
			if (preamble.Length == 0)
			{
				preamble = utf7Preamble;
				stream.Write(preamble, 0, preamble.Length);
			}
		}
		writer = StringUnescaper.cuvk(stream, encoding);
		buffer = new StringBuilder(2048);
		// Namespace support is off, so names containing colons are written as given.
		writer.Namespaces = false;
		if (indent)
		{
			writer.Formatting = Formatting.Indented;
			// One tab per indentation level.
			writer.Indentation = 1;
			writer.IndentChar = '\t';
		}
	}

	/// <summary>
	/// Uses UTF-8 without a byte-order mark.
	/// </summary>
	public IndentedXmlWriter(Stream stream, bool indent)
		: this(stream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), indent)
	{
	}

	public bool IsIndented()
	{
		return writer.Formatting == Formatting.Indented;
	}

	public void SetIndented(bool value)
	{
		writer.Formatting = (value ? Formatting.Indented : Formatting.None);
	}

	public Stream GetBaseStream()
	{
		return writer.BaseStream;
	}

	public virtual void WriteStartDocument(string rootName)
	{
		writer.WriteStartDocument(standalone: true);
		WriteStartElement(rootName);
	}

	public void WriteStandaloneDocument()
	{
		writer.WriteStartDocument();
	}

	public void WriteStartDocumentWithStandalone(bool standalone)
	{
		writer.WriteStartDocument(standalone);
	}

	public void WriteStartDocument(string rootName, bool standalone)
	{
		writer.WriteStartDocument(standalone);
		WriteStartElement(rootName);
	}

	public virtual void EndDocument()
	{
		// Closes every element that is still open, as counted by depth, before ending the document
		// and flushing.
		while (depth > 0)
		{
			EndElement();
		}
		writer.WriteEndDocument();
		writer.Flush();
	}

	public void WriteStartElement(string name)
	{
		this.WriteStartElement(name, false);
	}

	/// <summary>
	/// With keepIndent true the element opens without raising indentLevel. Any pending indent is
	/// written first, at the parent's level.
	/// </summary>
	public void WriteStartElement(string name, bool keepIndent)
	{
		WritePendingIndent();
		writer.WriteStartElement(name);
		depth++;
		if (this.IsIndented() && !keepIndent)
		{
			indentLevel++;
		}
	}

	public void EndElement()
	{
		this.WriteEnd(null, false);
	}

	public void WriteFullEndElementNamed(string name)
	{
		this.WriteEnd(name, false);
	}

	private void WriteEnd(string name, bool full)
	{
		// depth and indentLevel drop before WritePendingIndent so a closing tag lines up with its
		// start tag. Both floor at zero, so extra end calls leave them at 0.
		depth = Math.Max(depth - 1, 0);
		if (this.IsIndented())
		{
			indentLevel = Math.Max(indentLevel - 1, 0);
		}
		WritePendingIndent();
		// WriteFullEndElement always writes a separate closing tag, while WriteEndElement may
		// close an empty element as self-closing.
		if (full)
		{
			writer.WriteFullEndElement();
		}
		else
		{
			writer.WriteEndElement();
		}
	}

	public void WriteFullEndElement()
	{
		this.WriteEnd(null, true);
	}

	public void WriteEndElementNamed(string name)
	{
		this.WriteEnd(name, true);
	}

	public void WriteRaw(string text)
	{
		WriteRaw(text, false);
	}

	public void WriteRaw(string text, bool indentLines)
	{
		if (indentLines)
		{
			this.WriteRawLines(new StringReader(text), indentLines);
		}
		else
		{
			writer.WriteRaw(text);
		}
	}

	public void WriteRaw(Stream stream, bool indentLines)
	{
		this.WriteRawLines(new StreamReader(stream, Encoding.UTF8), indentLines);
	}

	public void WriteRawLine(string text)
	{
		// text is used as an element name, which gives an element with a null value.
		WriteElementString(text, null);
	}

	public void WriteElementString(string name, string value)
	{
		WriteStartElement(name);
		WriteEscapedString(value);
		EndElement();
	}

	public void WriteOptionalElement(string name, string value)
	{
		if (StringHelper.IsValid(value))
		{
			WriteElementString(name, value);
		}
	}

	public void WriteDateElement(string name, DateTime value)
	{
		// Year-1 dates, such as default(DateTime), are left out.
		if (value.Year > 1)
		{
			WriteElementString(name, NumberFormatter3.dxgn(value));
		}
	}

	public void WriteIntElement(string name, int value)
	{
		WriteElementString(name, NumberFormatter3.dxgm(value));
	}

	public void WriteEscapedString(string text)
	{
		writer.WriteString(EscapeText(text));
	}

	public void WriteSafeString(string text)
	{
		// The first and last Replace use the same two lookup strings in swapped roles. Occurrences
		// of the first are parked under the second while the middle replacement runs, then
		// restored.
		WriteEscapedString(text.Replace(StringTable2.Lookup(-2076937034), StringTable2.Lookup(-2076895631)).Replace(StringTable2.Lookup(-2076900927), StringTable2.Lookup(-2076992414)).Replace(StringTable2.Lookup(-2076895631), StringTable2.Lookup(-2076937034)));
	}

	public void WriteAttributeIfChanged(string name, string value, string defaultValue)
	{
		// Uses ordinal string equality, so two nulls count as unchanged.
		if (!(value == defaultValue))
		{
			WriteAttribute(name, value);
		}
	}

	public void WriteAttribute(string name, string value)
	{
		writer.WriteAttributeString(name, EscapeText(value));
	}

	public void WriteBinaryStream(Stream stream)
	{
		if (stream is MemoryStream memoryStream)
		{
			ArraySegment<byte> segment;
			// When the MemoryStream exposes its buffer, the written bytes are encoded in place
			// without copying.
			if (memoryStream.TryGetBuffer(out segment))
			{
				WriteBase64(segment.Array, segment.Offset, segment.Count);
			}
			else
			{
				WriteBase64(memoryStream.ToArray(), 0, (int)stream.Length);
			}
		}
		else
		{
			// The count comes from stream.Length, so the stream must support it; a non-seekable
			// stream throws NotSupportedException there.
			WriteBase64(StreamUtil.ReadAllBytes(stream), 0, (int)stream.Length);
		}
	}

	public void WriteBase64(byte[] data, int offset, int count)
	{
		Base64Encoder encoder = new Base64Encoder(data, offset, count);
		// Each encoder line is followed by the same separator string that WriteRawLines puts
		// before each indent.
		while (!encoder.IsComplete())
		{
			WriteEscapedString(encoder.NextLine());
			writer.WriteWhitespace(StringTable2.Lookup(-2076937034));
		}
	}

	public void WriteComment(string text)
	{
		writer.WriteComment(text);
	}

	public void WriteProcessingInstruction(string name, string text)
	{
		writer.WriteProcessingInstruction(name, text);
	}

	public void FlushWriter()
	{
		writer.Flush();
	}

	public void WriteCData(string text)
	{
		writer.WriteCData(text);
	}

	public void WriteDocType(string name, string publicId, string systemId, string subset)
	{
		writer.WriteDocType(name, publicId, systemId, subset);
	}

	public string EscapeText(string text)
	{
		if (!NeedsEscaping(text))
		{
			return text;
		}
		buffer.Length = 0;
		using (IEnumerator<int> enumerator = new CodePointEnumerator(text).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				int current = enumerator.Current;
				if (IsValidXmlChar(current))
				{
					UnicodeHelper2.AppendCodePoint(buffer, current);
				}
			}
		}
		return buffer.ToString();
	}

	public bool NeedsEscaping(string text)
	{
		if (!StringHelper.IsValid(text))
		{
			return false;
		}
		codePoints.eitd(text);
		foreach (int item in codePoints)
		{
			if (!IsValidXmlChar(item))
			{
				return true;
			}
		}
		return false;
	}

	private static bool IsValidXmlChar(int c)
	{
		// These are the XML 1.0 Char ranges: tab, LF, CR, 0x20–0xD7FF, 0xE000–0xFFFD and
		// 0x10000–0x10FFFF. Lone surrogates, U+FFFE and U+FFFF are rejected.
		if (c == 9 || c == 10 || c == 13 || (c >= 32 && c <= 55295) || (c >= 57344 && c <= 65533) || (c >= 65536 && c <= 1114111))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null when every name is valid. For each invalid name, the sanitized base is tried
	/// first, then lookup-formatted variants of the base and i. Each candidate is checked through
	/// names.ehts and renamed.cpsh before cpse stores the pair. The base and variants 1 to 998 are
	/// tried; if all are taken, the name gets no entry.
	/// </summary>
	public static LookupTable2<string> MakeUniqueNames(IPooledCollection<string> names)
	{
		LookupTable2<string> renamed = null;
		System.Text.StringBuilder builder = new System.Text.StringBuilder(1024);
		foreach (string name in names)
		{
			if (IsValidName(name))
			{
				continue;
			}
			if (renamed == null)
			{
				renamed = new LookupTable2<string>(false);
			}
			BuildValidName(name, builder);
			string baseName = builder.ToString();
			string candidate = baseName;
			for (int i = 1; i < 1000; i++)
			{
				if (!names.ehts(candidate) && !renamed.cpsh(candidate))
				{
					renamed.cpse(name, candidate);
					break;
				}
				candidate = string.Format(StringTable2.Lookup(-2076934775), baseName, i);
			}
		}
		return renamed;
	}

	private void WriteRawLines(TextReader reader, bool indentLines)
	{
		if (reader.Peek() != -1)
		{
			if (indentLines)
			{
				// With indentLevel 2 and one tab per level, this is two tabs.
				string indent = new string(writer.IndentChar, writer.Indentation * indentLevel);
				bool afterFirst = false;
				for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
				{
					// The separator and the current indent go before every line except the first,
					// and before the first line too when formatting is indented.
					if (afterFirst || this.IsIndented())
					{
						writer.WriteRaw(StringTable2.Lookup(-2076937034));
						writer.WriteRaw(indent);
					}
					writer.WriteRaw(line);
					afterFirst = true;
				}
				// The next tag is left to start its own indented line, because the raw text ended
				// mid-line.
				pendingIndent = this.IsIndented();
			}
			else
			{
				// This branch is reached only from the stream overload; the string overload writes
				// non-indented text directly.
				writer.WriteRaw(reader.ReadToEnd());
			}
		}
	}

	private void WritePendingIndent()
	{
		if (pendingIndent)
		{
			writer.WriteRaw(StringTable2.Lookup(-2076937034));
			string value = new string(writer.IndentChar, writer.Indentation * indentLevel);
			writer.WriteRaw(value);
			pendingIndent = false;
		}
	}

	private static bool IsValidName(string name)
	{
		if (!StringHelper.IsValid(name))
		{
			return false;
		}
		bool isFirst = true;
		using (IEnumerator<int> enumerator = new CodePointEnumerator(name).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (!IsValidNameChar(enumerator.Current, isFirst))
				{
					return false;
				}
				isFirst = false;
			}
		}
		return true;
	}

	/// <summary>
	/// Keeps valid code points and turns each invalid one into '_', checking only the first
	/// position against the start rules. For example, "1ab c" becomes "_ab_c". Invalid input leaves
	/// builder empty.
	/// </summary>
	private static void BuildValidName(string name, StringBuilder builder)
	{
		builder.Length = 0;
		if (!StringHelper.IsValid(name))
		{
			return;
		}
		using IEnumerator<int> enumerator = new CodePointEnumerator(name).GetEnumerator();
		while (enumerator.MoveNext())
		{
			int current = enumerator.Current;
			if (IsValidNameChar(current, builder.Length == 0))
			{
				UnicodeHelper2.AppendCodePoint(builder, current);
			}
			else
			{
				builder.Append('_');
			}
		}
	}

	private static bool IsValidNameChar(int c, bool isFirst)
	{
		if (!isFirst)
		{
			return IsNameChar(c);
		}
		return IsNameStartChar(c);
	}

	private static bool IsNameStartChar(int c)
	{
		// These are the XML NameStartChar ranges without ':', so BuildValidName turns a colon in a
		// name into '_'.
		if ((c >= 65 && c <= 90) || c == 95 || (c >= 97 && c <= 122) || (c >= 192 && c <= 214) || (c >= 216 && c <= 246) || (c >= 248 && c <= 767) || (c >= 880 && c <= 893) || (c >= 895 && c <= 8191) || (c >= 8204 && c <= 8205) || (c >= 8304 && c <= 8591) || (c >= 11264 && c <= 12271) || (c >= 12289 && c <= 55295) || (c >= 63744 && c <= 64975) || (c >= 65008 && c <= 65533) || (c >= 65536 && c <= 983039))
		{
			return true;
		}
		return false;
	}

	private static bool IsNameChar(int c)
	{
		// Adds '-', '.', digits, U+00B7, the combining marks U+0300–U+036F and U+203F–U+2040 to
		// the start characters.
		if (!IsNameStartChar(c) && c != 45 && c != 46 && (c < 48 || c > 57) && c != 183 && (c < 768 || c > 879) && (c < 8255 || c > 8256))
		{
			return false;
		}
		return true;
	}
}
