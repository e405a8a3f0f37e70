/*
 * Writes XML through an XmlTextWriter over a stream while tracking open elements and its own
 * indent level, so raw multi-line fragments can be indented to match the surrounding elements.
 * Element text and attribute values pass through EscapeText, which drops code points outside the
 * allowed XML character ranges instead of escaping them. Indented raw output sets a pending-indent
 * flag that the next element start or end consumes. FinishDocument closes every element still open
 * and flushes; MakeUniqueNames maps invalid names to valid, unused ones.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

internal class XmlDocumentWriter : IFileWriter
{
    private readonly XmlTextWriter writer;

    private readonly StringBuilder buffer;

    /// <summary>
    /// Number of elements opened through StartElement and not yet closed; FinishDocument uses it to
    /// close them all.
    /// </summary>
    private int depth;

    /// <summary>
    /// Counts only elements opened while indenting and without noIndent; it sets how many indent
    /// characters precede raw lines.
    /// </summary>
    private int indentLevel;

    /// <summary>
    /// Set after indented raw output so the next start or end tag begins on a fresh indented line;
    /// cleared once written.
    /// </summary>
    private bool pendingIndent;

    /// <summary>
    /// Reused by NeedsEscaping so the common check does not create a new CodePointEnumerable each
    /// call.
    /// </summary>
    private readonly CodePointEnumerable codePoints = new CodePointEnumerable(string.Empty);

    public XmlDocumentWriter(Stream s, Encoding encoding, bool indentElements)
    {
        byte[] preamble = new byte[5] { 43, 47, 118, 56, 45 };
        // When the encoding is code page 65000 and reports no preamble, the fixed five bytes are
        // written to the stream before the XML writer is created.
        if (encoding.CodePage == 65000)
        {
            byte[] actualPreamble = encoding.GetPreamble();
            if (actualPreamble.Length == 0)
            {
                actualPreamble = preamble;
                s.Write(actualPreamble, 0, actualPreamble.Length);
            }
        }

        writer = NodeCopier2.ehzf(s, encoding);
        buffer = new StringBuilder(2048);
        writer.Namespaces = false;
        if (indentElements)
        {
            // Indented output uses one tab per nesting level.
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 1;
            writer.IndentChar = '\t';
        }
    }

    public XmlDocumentWriter(Stream s, bool indentElements)
        : this(s, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), indentElements)
    {
    }

    public bool IsIndented()
    {
        return writer.Formatting == Formatting.Indented;
    }

    public void SetIndented(bool value)
    {
        writer.Formatting = value ? Formatting.Indented : Formatting.None;
    }

    public Stream GetBaseStream()
    {
        return writer.BaseStream;
    }

    public virtual void WriteRootStart(string name)
    {
        writer.WriteStartDocument(true);
        WriteStartElement(name);
    }

    public void WriteStartDocument()
    {
        writer.WriteStartDocument();
    }

    public void WriteStartDocumentStandalone(bool standalone)
    {
        writer.WriteStartDocument(standalone);
    }

    public void WriteRootStartStandalone(string name, bool standalone)
    {
        writer.WriteStartDocument(standalone);
        WriteStartElement(name);
    }

    public virtual void FinishDocument()
    {
        // Closes every element this writer still counts as open, then ends the document.
        while (depth > 0)
        {
            EndElement();
        }

        writer.WriteEndDocument();
        writer.Flush();
    }

    public void WriteStartElement(string name)
    {
        StartElement(name, false);
    }

    public void StartElement(string name, bool noIndent)
    {
        WritePendingIndent();
        writer.WriteStartElement(name);
        depth++;
        // With noIndent the element opens without raising indentLevel, so raw lines inside it get
        // the parent's indent.
        if (IsIndented() && !noIndent)
        {
            indentLevel++;
        }
    }

    public void EndElement()
    {
        EndElementCore(null, false);
    }

    public void WriteEndElement(string name)
    {
        EndElementCore(name, false);
    }

    private void EndElementCore(string name, bool fullEndElement)
    {
        // Both counters are clamped at zero, and indentLevel drops before the pending indent is
        // written so a closing tag lines up with its start tag.
        depth = Math.Max(depth - 1, 0);
        if (IsIndented())
        {
            indentLevel = Math.Max(indentLevel - 1, 0);
        }

        WritePendingIndent();
        if (fullEndElement)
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
        EndElementCore(null, true);
    }

    /// <summary>
    /// Closes the current element with a full end tag, the same as WriteFullEndElement.
    /// </summary>
    public void Rename(string name)
    {
        EndElementCore(name, true);
    }

    public void Delete(string markup)
    {
        WriteRawOrReader(markup, false);
    }

    public void WriteRawOrReader(string markup, bool indent)
    {
        if (indent)
        {
            WriteRawLines(new StringReader(markup), true);
        }
        else
        {
            writer.WriteRaw(markup);
        }
    }

    public void WriteRawStream(Stream stream, bool indent)
    {
        WriteRawLines(new StreamReader(stream, Encoding.UTF8), indent);
    }

    public void Open(string value)
    {
        WriteElement(value, null);
    }

    public void WriteElement(string name, string value)
    {
        WriteStartElement(name);
        Seek(value);
        EndElement();
    }

    public void WriteElementIfNotEmpty(string name, string value)
    {
        if (StringHelper.dwlf(value))
        {
            WriteElement(name, value);
        }
    }

    public void WriteDateElement(string name, DateTime value)
    {
        // Skips DateTime.MinValue and any other date in year 1, e.g. an unset default(DateTime).
        if (value.Year > 1)
        {
            WriteElement(name, FormatHelper.FormatDateLong(value));
        }
    }

    public void WriteIntElement(string name, int value)
    {
        WriteElement(name, FormatHelper.FormatInt(value));
    }

    public void Seek(string text)
    {
        writer.WriteString(EscapeText(text));
    }

    public void WriteEscapedText(string text)
    {
        // The first and last Replace swap the same pair of table strings in opposite directions,
        // so text matching the first is parked under a placeholder while the middle replacement
        // runs, then restored. The first string is the separator WriteRawLines writes before each
        // indented line.
        Seek(text.Replace(StringTable.cgza(1247103840), StringTable.cgza(1247032465)).Replace(StringTable.cgza(1247027844), StringTable.cgza(1246933845)).Replace(StringTable.cgza(1247032465), StringTable.cgza(1247103840)));
    }

    public void WriteAttributeIfChanged(string name, string value, string ignoreValue)
    {
        // Equal strings, both null included, skip the attribute.
        if (!(value == ignoreValue))
        {
            WriteAttribute(name, value);
        }
    }

    public void WriteAttribute(string name, string value)
    {
        writer.WriteAttributeString(name, EscapeText(value));
    }

    public void WriteBinary(Stream stream)
    {
        // An exposable buffer avoids a copy; a stream built over a given array is copied. Only the
        // stream's own bytes are encoded, because the underlying buffer can be larger.
        if (stream is MemoryStream memoryStream)
        {
            ArraySegment<byte> segment;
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
            WriteBase64(StreamHelper2.ReadAllBytes(stream), 0, (int)stream.Length);
        }
    }

    public void WriteBase64(byte[] buffer, int offset, int count)
    {
        Base64Chunker chunker = new Base64Chunker(buffer, offset, count);
        // Each base64 chunk is written as text followed by the separator string written as
        // whitespace.
        while (!chunker.IsAtEnd())
        {
            Seek(chunker.NextChunk());
            writer.WriteWhitespace(StringTable.cgza(1247103840));
        }
    }

    public void WriteComment(string value)
    {
        writer.WriteComment(value);
    }

    public void WriteProcessingInstruction(string target, string data)
    {
        writer.WriteProcessingInstruction(target, data);
    }

    public void Flush()
    {
        writer.Flush();
    }

    public void WriteCData(string value)
    {
        writer.WriteCData(value);
    }

    public void WriteDocType(string name, string pubId, string sysId, string subset)
    {
        writer.WriteDocType(name, pubId, sysId, subset);
    }

    public string EscapeText(string str)
    {
        // Fast path: when nothing needs dropping the same string instance comes back.
        if (!NeedsEscaping(str))
        {
            return str;
        }

        // The shared buffer is cleared on each call and the result copied out with ToString; e.g.
        // "a", U+0001, "b" gives "ab".
        buffer.Length = 0;
        foreach (int item in new CodePointEnumerable(str))
        {
            if (IsValidXmlChar(item))
            {
                CharAppender.bnck(buffer, item);
            }
        }

        return buffer.ToString();
    }

    public bool NeedsEscaping(string str)
    {
        // Strings failing StringHelper.dwlf are never reported as needing work.
        if (!StringHelper.dwlf(str))
        {
            return false;
        }

        codePoints.ejdz(str);
        foreach (int item in codePoints)
        {
            if (!IsValidXmlChar(item))
            {
                return true;
            }
        }

        return false;
    }

    private static bool IsValidXmlChar(int value)
    {
        // Accepts tab (9), line feed (10), carriage return (13) and the ranges 32–55295,
        // 57344–65533 and 65536–1114111; e.g. 0, 65534 and anything from 55296 to 57343 fail.
        if (value != 9 && value != 10 && value != 13 && (value < 32 || value > 55295) && (value < 57344 || value > 65533) && (value < 65536 || value > 1114111))
        {
            return false;
        }

        return true;
    }

    public static StringKeyedDictionary<string> MakeUniqueNames(NameSource<string> uniqueNames)
    {
        // Stays null when every name is valid, so callers receive null rather than an empty map.
        StringKeyedDictionary<string> renamed = null;
        StringBuilder builder = new StringBuilder(1024);
        foreach (string uniqueName in uniqueNames)
        {
            if (IsValidName(uniqueName))
            {
                continue;
            }

            if (renamed == null)
            {
                renamed = new StringKeyedDictionary<string>(false);
            }

            SanitizeName(uniqueName, builder);
            string baseName = builder.ToString();
            string candidate = baseName;
            int suffix = 1;
            // Tries the sanitized base first, then the table format with suffixes 1 to 998; a
            // candidate is taken only if eiea does not report it among the names and no other name
            // already received it. If all clash, that name gets no entry.
            while (suffix < 1000)
            {
                if (!uniqueNames.eiea(candidate) && !renamed.ContainsValue(candidate))
                {
                    renamed.Add(uniqueName, candidate);
                    break;
                }

                candidate = string.Format(StringTable.cgza(1247108812), baseName, suffix);
                suffix++;
            }
        }

        return renamed;
    }

    private void WriteRawLines(TextReader reader, bool indent)
    {
        // An empty source writes nothing and leaves pendingIndent unchanged.
        if (reader.Peek() == -1)
        {
            return;
        }

        if (indent)
        {
            // Every line gets the same indent, computed once from the current indentLevel.
            string value = new string(writer.IndentChar, writer.Indentation * indentLevel);
            bool afterFirstLine = false;
            string text = reader.ReadLine();
            while (text != null)
            {
                // The first line continues the current line unless the writer is indenting; each
                // later line starts with the separator and the indent.
                if (afterFirstLine || IsIndented())
                {
                    writer.WriteRaw(StringTable.cgza(1247103840));
                    writer.WriteRaw(value);
                }

                writer.WriteRaw(text);
                text = reader.ReadLine();
                afterFirstLine = true;
            }

            // Only indented output leaves a pending indent for the next tag.
            pendingIndent = IsIndented();
        }
        else
        {
            // Without indent the whole text is written unchanged, line endings included.
            writer.WriteRaw(reader.ReadToEnd());
        }
    }

    private void WritePendingIndent()
    {
        if (pendingIndent)
        {
            writer.WriteRaw(StringTable.cgza(1247103840));
            string value = new string(writer.IndentChar, writer.Indentation * indentLevel);
            writer.WriteRaw(value);
            pendingIndent = false;
        }
    }

    private static bool IsValidName(string value)
    {
        if (!StringHelper.dwlf(value))
        {
            return false;
        }

        bool first = true;
        // The first code point must be a name start character and all later ones name characters;
        // strings failing StringHelper.dwlf are invalid.
        foreach (int item in new CodePointEnumerable(value))
        {
            if (!IsValidNameChar(item, first))
            {
                return false;
            }

            first = false;
        }

        return true;
    }

    private static void SanitizeName(string value, StringBuilder builder)
    {
        builder.Length = 0;
        if (!StringHelper.dwlf(value))
        {
            return;
        }

        foreach (int item in new CodePointEnumerable(value))
        {
            // Invalid code points become '_', which is itself a valid start character, so an
            // invalid first character is replaced by a valid one; e.g. "1a" gives "_a" and "a b"
            // gives "a_b".
            if (IsValidNameChar(item, builder.Length == 0))
            {
                CharAppender.bnck(builder, item);
            }
            else
            {
                builder.Append('_');
            }
        }
    }

    private static bool IsValidNameChar(int value, bool first)
    {
        if (first)
        {
            return IsNameStartChar(value);
        }

        return IsNameChar(value);
    }

    private static bool IsNameStartChar(int value)
    {
        // Accepts ASCII letters (65–90, 97–122), '_' (95) and the listed higher ranges; ':' (58)
        // is not among them.
        if ((value < 65 || value > 90) && value != 95 && (value < 97 || value > 122) && (value < 192 || value > 214) && (value < 216 || value > 246) && (value < 248 || value > 767) && (value < 880 || value > 893) && (value < 895 || value > 8191) && (value < 8204 || value > 8205) && (value < 8304 || value > 8591) && (value < 11264 || value > 12271) && (value < 12289 || value > 55295) && (value < 63744 || value > 64975) && (value < 65008 || value > 65533) && (value < 65536 || value > 983039))
        {
            return false;
        }

        return true;
    }

    private static bool IsNameChar(int value)
    {
        // Adds '-' (45), '.' (46), digits 48–57, 183 and the ranges 768–879 and 8255–8256 to the
        // start set, so "a1" is a valid name but "1a" is not.
        if (!IsNameStartChar(value) && value != 45 && value != 46 && (value < 48 || value > 57) && value != 183 && (value < 768 || value > 879) && (value < 8255 || value > 8256))
        {
            return false;
        }

        return true;
    }
}
