/*
 * Wraps an XmlTextWriter to write XML with namespace support off, optional tab indentation, text
 * and attribute values stripped of characters XML 1.0 forbids, and binary data as base64 lines.
 * StartDocument opens the root element and EndDocument closes it, so element calls between them
 * must be balanced. One StringBuilder serves every SanitizeXmlText call, so an instance must not
 * be shared across threads. MakeValidKeys is a separate static helper that renames dictionary keys
 * that are not valid XML names.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

internal sealed class XmlWriterHelper
{
    //
    // Private fields
    //
    readonly XmlTextWriter writer;
    readonly StringBuilder builder;

    //
    // Constructors
    //

    public XmlWriterHelper( Stream stream, Encoding encoding, bool indent )
    {
        if ( encoding.CodePage == 65000 /* UTF-7 */ ) {
            // When the encoding gives no preamble, the EncodingDetector signature is written
            // straight to the stream before the XmlTextWriter exists, so it stays ahead of the XML
            // declaration.
            byte[] preamble = encoding.GetPreamble();
            if ( preamble.Length == 0 ) {
                preamble = EncodingDetector.GetUtf7Signature();
                stream.Write( preamble, 0, preamble.Length );
            }
        }
        this.writer = XmlWriterFactory.CreateTextWriter( stream, encoding );
        // Reused and reset by SanitizeXmlText rather than allocated per call.
        this.builder = new StringBuilder( 2048 );

        // With namespace support off, names and prefixes are written exactly as given.
        this.writer.Namespaces = false;
        if ( indent ) {
            writer.Formatting = Formatting.Indented;
            // One tab per nesting level.
            writer.Indentation = 1;
            writer.IndentChar = '\t';
        }
    }

    public XmlWriterHelper( Stream stream, bool indent )
        : this( stream, Encoding.UTF8, indent ) {
    }

    //
    // Public methods
    //

    public XmlTextWriter GetWriter() {
        return this.writer;
    }

    [AutoporterFlag(true)]
    public void StartDocument( string localName ) {
        // Passing true puts standalone="yes" in the XML declaration.
        writer.WriteStartDocument( true );
        StartElement( localName );
    }

    [AutoporterFlag(true)]
    public void EndDocument() {
        // Closes all opened tags
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Flush();
    }

    [AutoporterFlag(true)]
    public void StartElement(string localName) {
        writer.WriteStartElement(localName);
    }

    [AutoporterFlag(true)]
    public void EndElement() {
        writer.WriteEndElement();
    }

    [AutoporterFlag(true)]
    public void CloseElement(string localName) {
        // localName is not used; this closes whichever element is currently open, as does
        // CloseFullNamedElement.
        writer.WriteEndElement();
    }

    [AutoporterFlag(true)]
    public void CloseFullElement() {
        // Always writes a separate end tag, even for an element with no content, where
        // WriteEndElement would write a self-closing tag.
        writer.WriteFullEndElement();
    }

    [AutoporterFlag(true)]
    public void CloseFullNamedElement(string localName) {
        writer.WriteFullEndElement();
    }

    [AutoporterFlag(true)]
    public void WriteRaw(string data) {
        // Raw data skips both the character filter and the writer's escaping.
        writer.WriteRaw(data);
    }

    public void WriteNullElement( string localName ) {
        // null passes through EscapeText unchanged, so the element gets no text.
        WriteElement( localName, null );
    }

    public void WriteElement( string localName, string value ) {
        StartElement( localName );
        WriteText( value );
        EndElement();
    }

    public void WriteElementIfNotEmpty( string localName, string value ) {
        if ( StringUtil.IsNotNullOrEmpty( value ) ) {
            WriteElement( localName, value );
        }
    }

    public void WriteDateElement( string localName, DateTime value ) {
        // Year 1 is the year of DateTime.MinValue, the default value, so unset dates are left out.
        if ( value.Year > 1 ) {
            WriteElement( localName, ValueConverter2.FormatDate( value ) );
        }
    }

    public void WriteIntElement( string localName, int value ) {
        WriteElement( localName, ValueConverter2.IntToString( value ) );
    }

    [AutoporterFlag(true)]
    public void WriteText(string value) {
        // EscapeText only drops forbidden characters; WriteString itself escapes markup characters
        // such as & and <.
        writer.WriteString( EscapeText( value ) );
    }

    [AutoporterFlag(true)]
    public void WriteAttribute(string localName, string value) {
        writer.WriteAttributeString(localName, EscapeText(value));
    }

    [AutoporterFlag(true)]
    public void WriteStream(Stream stream) {
        // A MemoryStream's buffer is used directly instead of being copied when it is exposable,
        // otherwise its bytes are copied; only the first Length bytes are encoded, and Position is
        // ignored.
        MemoryStream msi = stream as MemoryStream;
        if ( msi != null ) {
            ArraySegment<byte> segment;
            if ( msi.TryGetBuffer( out segment ) ) {
                WriteBase64( segment.Array, segment.Offset, segment.Count );
            } else {
                WriteBase64( msi.ToArray(), 0, (int)stream.Length );
            }
            return;
        }
        // The count comes from stream.Length, which throws NotSupportedException on a stream that
        // cannot seek.
        WriteBase64( StringUtil.ReadAllBytes( stream ), 0, (int)stream.Length );
    }

    [AutoporterFlag(true)]
    public void WriteBase64(byte[] buffer, int index, int count)
    {
        // Every chunk, the last included, is followed by a newline written as whitespace.
        Base64LineEncoder enc = new Base64LineEncoder(buffer, index, count);
        while (!enc.IsAtEnd()) {
            WriteText(enc.ReadChunk());
            writer.WriteWhitespace("\n");
        }
    }

    /// <summary>
    /// Text with no bad characters is returned as it is, without a copy. Otherwise bad characters
    /// are dropped, or replaced by a space when replaceBadXmlChars is true. Lone surrogate halves
    /// count as bad; surrogate pairs, for characters above U+FFFF, are kept.
    /// </summary>
    internal string SanitizeXmlText(string text, bool replaceBadXmlChars)
    {
        // The scan runs first, so the usual clean text costs no copy.
        if (!HasInvalidXmlChars(text))
        {
            return text;
        }

        // Reset because the builder is shared across calls; ToString copies the result out before
        // the next reuse.
        this.builder.Length = 0;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (char.IsSurrogatePair(text, i))
            {
                builder.Append(ch).Append(text[++i]);
            }
            else if (IsXmlChar(ch))
            {
                builder.Append(ch);
            }
            else if (replaceBadXmlChars)
            {
                builder.Append(' ');
            }
        }
        return builder.ToString();
    }

    public string EscapeText( string val )
    {
        return SanitizeXmlText( val, false );
    }

    private static bool HasInvalidXmlChars(string text)
    {
        // Null and empty count as clean, so they come back unchanged.
        if (!StringUtil.IsNotNullOrEmpty(text))
        {
            return false;
        }

        for (int i = 0; i < text.Length; i++)
        {
            if (char.IsSurrogatePair(text, i))
            {
                i++;
            }
            else if (!IsXmlChar(text[i]))
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsXmlChar(char ch)
    {
        if (ch == '\t' || ch == '\n' || ch == '\r')
        {
            return true;
        }
        // Accepts tab, LF, CR, U+0020 to U+D7FF and U+E000 to U+FFFD. U+FFFE, U+FFFF and lone
        // surrogate halves are rejected here, while valid pairs are caught earlier by the pair
        // test.
        return (ch >= ' ' && ch <= '\ud7ff') || (ch >= '\ue000' && ch <= '\ufffd');
    }

    /// <summary>
    /// Returns null when every key is already a valid name. Otherwise the table maps each invalid
    /// key to a new name that matches no original key and no name already given. For example, "1a"
    /// becomes "_a".
    /// </summary>
    public static IDictionary MakeValidKeys(IDictionary keys)
    {
        IDictionary renamed = null;
        string candidate;
        int suffix;
        StringBuilder sb = new StringBuilder(1024);
        // Every key must be a string, or the foreach cast throws InvalidCastException.
        foreach (string key in keys.Keys)
        {
            if (!IsValidName(key))
            {
                if (renamed == null)
                {
                    renamed = CaseInsensitiveTableFactory.CreateCaseInsensitiveTable();
                }
                BuildValidName(key, sb);
                string baseName = sb.ToString();
                candidate = baseName;
                // Rebuilt from the table for each renamed key, so names given earlier in this call
                // are avoided too.
                ArrayList given = new ArrayList(renamed.Values);
                // Checks the base name, then the base with suffixes 1 to 998 in the string-table
                // pattern. If all 999 are taken, the key gets no entry in the table.
                for (suffix = 1; suffix < 1000; suffix++)
                {
                    if (!keys.Contains(candidate) && !given.Contains(candidate))
                    {
                        renamed.Add(key, candidate);
                        break;
                    }
                    candidate = string.Format(StringTable.DecodeString(2109587955), baseName, suffix);
                }
            }
        }
        return renamed;
    }

    private static bool IsValidName(string name)
    {
        // An empty name is never valid.
        if (name.Length == 0 || !IsNameStartChar(name[0]))
        {
            return false;
        }
        for (int i = 1; i < name.Length; i++)
        {
            if (!IsNameChar(name[i]))
            {
                return false;
            }
        }
        return true;
    }

    private static void BuildValidName(string name, StringBuilder sb)
    {
        sb.Length = 0;
        if (name.Length == 0)
        {
            return;
        }
        // Every bad character becomes '_' one for one, so the length is kept: "a b" becomes "a_b"
        // and "-x" becomes "_x", since '-' may follow the first character but not start a name.
        sb.Append(IsNameStartChar(name[0]) ? name[0] : '_');
        for (int i = 1; i < name.Length; i++)
        {
            sb.Append(IsNameChar(name[i]) ? name[i] : '_');
        }
    }

    private static bool IsNameStartChar(char ch)
    {
        // Follows the XML 1.0 NameStartChar ranges inside U+0000 to U+FFFF, without ':'.
        return (ch >= 'A' && ch <= 'Z') || ch == '_' || (ch >= 'a' && ch <= 'z')
            || (ch >= '\u00c0' && ch <= '\u00d6') || (ch >= '\u00d8' && ch <= '\u00f6')
            || (ch >= '\u00f8' && ch <= '\u02ff') || (ch >= '\u0370' && ch <= '\u037d')
            || (ch >= '\u037f' && ch <= '\u1fff') || (ch >= '\u200c' && ch <= '\u200d')
            || (ch >= '\u2070' && ch <= '\u218f') || (ch >= '\u2c00' && ch <= '\u2fef')
            || (ch >= '\u3001' && ch <= '\ud7ff') || (ch >= '\uf900' && ch <= '\ufdcf')
            || (ch >= '\ufdf0' && ch <= '\ufffd');
    }

    private static bool IsNameChar(char ch) {
        // Adds '-', '.', digits, U+00B7, U+0300 to U+036F and U+203F to U+2040 to the start
        // characters.
        if( !IsNameStartChar( ch ) && ch != '-' && ch != '.' && ( ch < '0' || ch > '9' )
            && ch != '\u00b7' && ( ch < '\u0300' || ch > '\u036f' ) && ( ch < '\u203f' || ch > '\u2040' ) )
        {
            return false;
        }
        return true;
    }
}
