/*
 * Wraps an XmlTextWriter over a stream to write a single-rooted document. StartDocument opens the
 * root, the element and text helpers write inside it, and EndDocument closes the root and flushes.
 * Every text and attribute value passes through EscapeXml, which removes characters XML 1.0 does
 * not allow, while the writer itself escapes markup characters. Binary data is written as base64
 * text chunks separated by whitespace. SanitizeKeys is a separate static helper that maps
 * dictionary keys that are not valid XML names to unique valid replacements.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

internal class XmlEmitter
{
    private readonly XmlTextWriter _writer;
    /// <summary>
    /// Scratch buffer reused by every EscapeXml call on this instance. It is cleared at the start
    /// of each use.
    /// </summary>
    private readonly StringBuilder _sb;

    public XmlEmitter(Stream stream, Encoding encoding, bool indent)
    {
        // For code page 65000, when the encoding reports an empty preamble, a preamble from
        // EncodingDetector is written straight to the stream. This happens before the XML writer
        // is created, so those bytes come first.
        if (encoding.CodePage == 65000)
        {
            var preamble = encoding.GetPreamble();
            if (preamble.Length == 0)
            {
                preamble = EncodingDetector.GetPreamble();
                stream.Write(preamble, 0, preamble.Length);
            }
        }
        this._writer = XmlHelper.CreateXmlWriter(stream, encoding);
        this._sb = new StringBuilder(2048);
        // With namespaces off, a colon in a name is not treated as a prefix separator.
        this._writer.Namespaces = false;
        // Without indent the writer keeps its default formatting. With indent, each nesting level
        // adds one tab.
        if (!indent)
            return;
        this._writer.Formatting = Formatting.Indented;
        this._writer.Indentation = 1;
        this._writer.IndentChar = '\t';
    }

    public XmlTextWriter GetWriter()
    {
        return this._writer;
    }

    /// <summary>
    /// Writes the XML declaration with standalone set to yes, then opens the root element. Call
    /// this before any other element writes.
    /// </summary>
    [Portable(true)]
    public void StartDocument(string rootName)
    {
        this._writer.WriteStartDocument(true);
        this.WriteStartElement(rootName);
    }

    /// <summary>
    /// Closes the root opened by StartDocument, so every inner element must already be closed. It
    /// then flushes so all output reaches the stream.
    /// </summary>
    [Portable(true)]
    public void EndDocument()
    {
        this._writer.WriteEndElement();
        this._writer.WriteEndDocument();
        this._writer.Flush();
    }

    [Portable(true)]
    public void WriteStartElement(string name)
    {
        this._writer.WriteStartElement(name);
    }

    [Portable(true)]
    public void WriteEndElement()
    {
        this._writer.WriteEndElement();
    }

    /// <summary>
    /// The name is ignored, and the innermost open element is closed.
    /// </summary>
    [Portable(true)]
    public void WriteEndElement(string name)
    {
        this._writer.WriteEndElement();
    }

    /// <summary>
    /// Always writes a separate closing tag, even for an element with no content.
    /// </summary>
    [Portable(true)]
    public void WriteFullEndElement()
    {
        this._writer.WriteFullEndElement();
    }

    /// <summary>
    /// The name is ignored, and the innermost open element gets a full closing tag.
    /// </summary>
    [Portable(true)]
    public void WriteFullEndElement(string name)
    {
        this._writer.WriteFullEndElement();
    }

    /// <summary>
    /// The data is written as is, with no invalid-character filtering or escaping.
    /// </summary>
    [Portable(true)]
    public void WriteRaw(string data)
    {
        this._writer.WriteRaw(data);
    }

    /// <summary>
    /// Passes a null value, so the element is written with no text of its own.
    /// </summary>
    public void WriteElementString(string name)
    {
        this.WriteElementString(name, (string) null);
    }

    public void WriteElementString(string name, string value)
    {
        this.WriteStartElement(name);
        this.WriteText(value);
        this.WriteEndElement();
    }

    /// <summary>
    /// The element is skipped entirely when the value is null or empty, as judged by IsNonEmpty.
    /// </summary>
    public void WriteOptionalElement(string name, string value)
    {
        if (!BinaryUtil.IsNonEmpty(value))
            return;
        this.WriteElementString(name, value);
    }

    /// <summary>
    /// A year of 1 or less, such as DateTime.MinValue, is treated as no value and writes nothing.
    /// </summary>
    public void WriteOptionalElement(string name, DateTime value)
    {
        if (value.Year <= 1)
            return;
        this.WriteElementString(name, TextConversion.FormatDateInvariant(value));
    }

    public void WriteElementString(string name, int value)
    {
        this.WriteElementString(name, TextConversion.FormatIntAsText(value));
    }

    /// <summary>
    /// Invalid XML characters are dropped first, and the writer then escapes characters such as
    /// &lt; and &amp;.
    /// </summary>
    [Portable(true)]
    public void WriteText(string text)
    {
        this._writer.WriteString(this.EscapeXml(text));
    }

    [Portable(true)]
    public void WriteAttribute(string name, string value)
    {
        this._writer.WriteAttributeString(name, this.EscapeXml(value));
    }

    [Portable(true)]
    public void WriteStream(Stream stream)
    {
        // An exposable buffer avoids a copy, otherwise the bytes are copied; only the first Length
        // bytes are valid, so Length bounds the read. The stream position is ignored.
        MemoryStream memoryStream = stream as MemoryStream;
        ArraySegment<byte> segment;
        if (memoryStream != null && memoryStream.TryGetBuffer(out segment))
            this.WriteBase64(segment.Array, segment.Offset, segment.Count);
        else if (memoryStream != null)
            this.WriteBase64(memoryStream.ToArray(), 0, (int) stream.Length);
        else
            this.WriteBase64(BinaryUtil.ReadStreamBytes(stream), 0, (int) stream.Length);
    }

    /// <summary>
    /// The bytes are split into chunks by Base64LineReader. Each chunk is written as text followed
    /// by a whitespace separator, so the output also ends with a separator.
    /// </summary>
    [Portable(true)]
    public void WriteBase64(byte[] buffer, int offset, int count)
    {
        Base64LineReader lineReader = new Base64LineReader(buffer, offset, count);
        while (!lineReader.IsAtEnd())
        {
            this.WriteText(lineReader.NextChunk());
            this._writer.WriteWhitespace(ResourceStrings2.GetString(-923318997));
        }
    }

    /// <summary>
    /// Returns the input string itself when nothing needs removing. Otherwise it copies the valid
    /// characters and keeps surrogate pairs whole. Invalid characters are dropped, or replaced by a
    /// space when replaceInvalid is true. For example, "a", U+0001, "b" becomes "ab", or "a b" with
    /// replacement.
    /// </summary>
    internal string EscapeXml(string text, bool replaceInvalid)
    {
        if (!XmlEmitter.ContainsInvalidChars(text))
            return text;
        this._sb.Length = 0;
        for (int index = 0; index < text.Length; ++index)
        {
            char ch = text[index];
            // A valid pair is appended as both halves at once, and the index skips the low half. A
            // lone surrogate falls through to the validity test, which rejects it.
            if (char.IsSurrogatePair(text, index))
                this._sb.Append(ch).Append(text[++index]);
            else if (XmlEmitter.IsValidXmlChar(ch))
                this._sb.Append(ch);
            else if (replaceInvalid)
                this._sb.Append(' ');
        }
        return this._sb.ToString();
    }

    public string EscapeXml(string text)
    {
        return this.EscapeXml(text, false);
    }

    /// <summary>
    /// Uses the same surrogate-pair skipping as EscapeXml, so both agree on which characters are
    /// invalid. Null or empty text reports none.
    /// </summary>
    private static bool ContainsInvalidChars(string text)
    {
        if (!BinaryUtil.IsNonEmpty(text))
            return false;
        for (int index = 0; index < text.Length; ++index)
        {
            if (char.IsSurrogatePair(text, index))
                ++index;
            else if (!XmlEmitter.IsValidXmlChar(text[index]))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Surrogates (55296 to 57343) fail this test, so callers pass valid pairs before calling it.
    /// 65534 and 65535 are also rejected.
    /// </summary>
    private static bool IsValidXmlChar(char ch)
    {
        if (ch == '\t' || ch == '\n' || ch == '\r')
            return true;
        // This range stops just below the surrogate block.
        if (ch >= ' ' && ch <= 55295)
            return true;
        return ch >= 57344 && ch <= 65533;
    }

    /// <summary>
    /// Returns null when every key is already a valid name. Otherwise it returns a case-insensitive
    /// map from each invalid key to its replacement, and valid keys never appear in it. A candidate
    /// is rejected if it is already a key of the table or a name given earlier in this call. Up to
    /// 999 candidates are tried: the cleaned base name, then formatted variants using indices 1 to
    /// 998. If all of them clash, the key is left out of the map.
    /// </summary>
    public static IDictionary SanitizeKeys(IDictionary table)
    {
        IDictionary renamed = null;
        StringBuilder sb = new StringBuilder(1024);

        foreach (string key in table.Keys)
        {
            if (!XmlEmitter.IsValidName(key))
            {
                if (renamed == null)
                    renamed = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
                XmlEmitter.MakeValidName(key, sb);
                string baseName = sb.ToString();
                string candidate = baseName;
                // Rebuilt for each invalid key, so names given to earlier keys are included in the
                // clash check.
                ArrayList given = new ArrayList(renamed.Values);
                for (int index = 1; index < 1000; ++index)
                {
                    if (!table.Contains((object) candidate) && !given.Contains((object) candidate))
                    {
                        renamed.Add((object) key, (object) candidate);
                        break;
                    }
                    candidate = string.Format(ResourceStrings2.GetString(-923324538), (object) baseName, (object) index);
                }
            }
        }
        return renamed;
    }

    /// <summary>
    /// An empty name is invalid. Otherwise the first character must be a name start character and
    /// each later one a name character.
    /// </summary>
    private static bool IsValidName(string name)
    {
        if (name.Length == 0 || !XmlEmitter.IsNameStartChar(name[0]))
            return false;
        for (int index = 1; index < name.Length; ++index)
        {
            if (!XmlEmitter.IsNameChar(name[index]))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Replaces each disallowed character with an underscore, so "1a b" becomes "_a_b". An empty
    /// name leaves the builder empty.
    /// </summary>
    private static void MakeValidName(string name, StringBuilder result)
    {
        result.Length = 0;
        if (name.Length == 0)
            return;
        result.Append(XmlEmitter.IsNameStartChar(name[0]) ? name[0] : '_');
        for (int index = 1; index < name.Length; ++index)
            result.Append(XmlEmitter.IsNameChar(name[index]) ? name[index] : '_');
    }

    /// <summary>
    /// These are the XML 1.0 NameStartChar ranges within a single char, without the colon. So "a:b"
    /// is not a valid name and is cleaned to "a_b".
    /// </summary>
    private static bool IsNameStartChar(char ch)
    {
        if (ch >= 'A' && ch <= 'Z')
            return true;
        if (ch == '_')
            return true;
        if (ch >= 'a' && ch <= 'z')
            return true;
        return (ch >= 192 && ch <= 214)
            || (ch >= 216 && ch <= 246)
            || (ch >= 248 && ch <= 767)
            || (ch >= 880 && ch <= 893)
            || (ch >= 895 && ch <= 8191)
            || (ch >= 8204 && ch <= 8205)
            || (ch >= 8304 && ch <= 8591)
            || (ch >= 11264 && ch <= 12271)
            || (ch >= 12289 && ch <= 55295)
            || (ch >= 63744 && ch <= 64975)
            || (ch >= 65008 && ch <= 65533);
    }

    /// <summary>
    /// Adds the remaining XML 1.0 NameChar characters: hyphen, period, digits, the middle dot,
    /// combining marks and two connector characters.
    /// </summary>
    private static bool IsNameChar(char ch)
    {
        if (XmlEmitter.IsNameStartChar(ch) || ch == '-' || ch == '.')
            return true;
        if (ch >= '0' && ch <= '9')
            return true;
        return ch == 183
            || (ch >= 768 && ch <= 879)
            || (ch >= 8255 && ch <= 8256);
    }
}
