/*
 * Writes an XML description of a TrueType font into an in-memory UTF-8 stream. The constructor
 * starts the document, writes a timestamp element and leaves the pages element open. The public
 * Write methods then add the font-level elements, glyph outlines and kerning pairs, and GetXml
 * closes every open element and caches the resulting string. Glyph and pair elements are emitted
 * as raw text with hand-made indentation, so their names and values must already be escaped. The
 * glyph writers record each written glyph's name in glyphNames, which WritePairs later reads.
 * Pairs can only be found for glyphs written before WritePairs is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

internal sealed class XmlReportWriter
{
    /// <summary>
    /// Shared by every instance. GetXml decodes the bytes with this same encoding.
    /// </summary>
    private static Encoding xmlEncoding = Encoding.UTF8;

    private TrueTypeFont font;
    private XmlWriter xmlWriter;
    private MemoryStream memoryStream;
    /// <summary>
    /// Set once _Finish has closed the open elements, so that GetXml does not close them a second
    /// time.
    /// </summary>
    public bool footerWritten;
    /// <summary>
    /// These flags record which elements are still open; _Finish writes an end tag for each flag
    /// that is set.
    /// </summary>
    public bool hasRootElement;
    public bool isPagesElementStarted;
    public bool hasHeaderElement;
    /// <summary>
    /// Null until the first GetXml call, then cached and returned by every later call.
    /// </summary>
    private string xmlString;
    /// <summary>
    /// The full font name written by WriteFileElement. WriteRecordElement uses it when the family
    /// name is empty.
    /// </summary>
    private string formatVariantString;
    /// <summary>
    /// When this is null, no glyph names are recorded and no kerning pairs are collected.
    /// </summary>
    private GlyphMapRecord glyphMapRecord;
    /// <summary>
    /// Set only by _WriteNamedGlyphs. It chooses which pair of attribute names the kerning elements
    /// use.
    /// </summary>
    private bool useGlyphNames;
    /// <summary>
    /// Filled by _CollectKerningPairs, which only WritePairs calls. Each call appends again, so
    /// WritePairs clears it before collecting.
    /// </summary>
    private List<NamePair> kerningPairs = new List<NamePair>();
    /// <summary>
    /// Maps a glyph index to the name it was written under. Later writes for the same index
    /// overwrite earlier ones, and the keys are enumerated in ascending index order.
    /// </summary>
    private SortedDictionary<uint, string> glyphNames = new SortedDictionary<uint, string>();

    /// <summary>
    /// Nesting depth of an element. The indent is the depth times 2 spaces, and PairLevel is
    /// indented like ShapeLevel.
    /// </summary>
    private enum PropertyLevel
    {
        DocumentLevel = 0,
        PagesLevel = 1,
        MastersLevel = 2,
        ShapeLevel = 3,
        PairLevel = 4
    }

    private struct NamePair
    {
        public string FirstName;
        public string SecondName;
        public short Value;

        public NamePair(
            string firstName,
            string secondName,
            short value)
        {
            FirstName = firstName;
            SecondName = secondName;
            Value = value;
        }
    }

    public XmlReportWriter(TrueTypeFont font)
    {
        this.font = font;
        _Init();
    }

    private void _Init()
    {
        // The glyph map record is read once here and decides, for the writer's lifetime, whether
        // names and pairs are tracked.
        glyphMapRecord = font.GetTableDirectory().GetGlyphMapRecord();
        xmlString = null;
        memoryStream = new MemoryStream();
        var xmlWriterSettings = new XmlWriterSettings();
        _InitWriterSettings(xmlWriterSettings);
        // The settings must be complete before XmlWriter.Create because the writer copies them
        // when it is created.
        xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings);

        _StartXmlDocument();
    }

    public string GetXml()
    {
        if (xmlString == null)
        {
            if (!footerWritten)
                _Finish();

            // Closing the writer flushes its buffered output into memoryStream before ToArray
            // reads it. MemoryStream.ToArray still works after Close.
            using (memoryStream)
            {
                xmlWriter.Close();
                memoryStream.Close();
                xmlString = xmlEncoding.GetString(memoryStream.ToArray());
                if (xmlString.Length > 0 && xmlString[0] == '\uFEFF')
                    xmlString = xmlString.Substring(1);
            }
        }
        return xmlString;
    }

    public Encoding GetEncoding()
    {
        return xmlEncoding;
    }

    private void _StartXmlDocument()
    {
        // The argument false writes standalone="no" in the XML declaration.
        xmlWriter.WriteStartDocument(false);
        // The doctype name and the root element name come from the same table string, as a DOCTYPE
        // requires.
        xmlWriter.WriteDocType(
            StringTable.GetString(1522868230),
            StringTable.GetString(1522868635),
            StringTable.GetString(1522868345),
            null);

        xmlWriter.WriteStartElement(StringTable.GetString(1522868230), StringTable.GetString(1522868664));
        hasRootElement = true;
        xmlWriter.WriteAttributeString(
            StringTable.GetString(1522868906),
            StringTable.GetString(1522868894),
            null,
            StringTable.GetString(1522868866));
        xmlWriter.WriteAttributeString(StringTable.GetString(1523041079), StringTable.GetString(1522883951));
        xmlWriter.WriteStartElement(StringTable.GetString(1522883921));
        // Uses the local time, formatted with the current culture, so the output differs between
        // runs.
        xmlWriter.WriteString(string.Format(StringTable.GetString(1522883910), DateTime.Now.ToString()));
        xmlWriter.WriteEndElement();
        // This element stays open and is closed in _Finish.
        xmlWriter.WriteStartElement(StringTable.GetString(1522868232));
        this.isPagesElementStarted = true;
        this.footerWritten = false;
    }

    private void _Finish()
    {
        // Closes the elements innermost first: the header element, then pages, then the root. Each
        // end tag is preceded by raw indentation for its level, 4, 2 and 0 spaces respectively, so
        // the closing tags line up with the raw-written content.
        if (hasHeaderElement)
        {
            xmlWriter.WriteRaw(_BuildStringParents(PropertyLevel.MastersLevel));
            xmlWriter.WriteEndElement();
        }
        if (isPagesElementStarted)
        {
            xmlWriter.WriteRaw(_BuildStringParents(PropertyLevel.PagesLevel));
            xmlWriter.WriteEndElement();
        }
        if (hasRootElement)
        {
            xmlWriter.WriteRaw(_BuildStringParents(PropertyLevel.DocumentLevel));
            xmlWriter.WriteEndElement();
        }
        this.footerWritten = true;
    }

    private void _InitWriterSettings(XmlWriterSettings xmlWriterSettings)
    {
        xmlWriterSettings.Indent = true;
        xmlWriterSettings.Encoding = xmlEncoding;
    }

    public void WriteFileElement()
    {
        // This element stays open until _Finish, so the later glyph and pair output is nested
        // inside it.
        xmlWriter.WriteStartElement(StringTable.GetString(1522946508));
        this.hasHeaderElement = true;
        this.formatVariantString = FontUtilities.GetFullName(font);
        xmlWriter.WriteAttributeString(StringTable.GetString(1522945840), formatVariantString);
        // The average is cast to ushort, so any fraction or value above 65535 is cut off.
        ushort averageAdvance = (ushort)_GetAverageAdvance(font);
        xmlWriter.WriteAttributeString(StringTable.GetString(1522868477), averageAdvance.ToString());
    }

    /// <summary>
    /// Writes one self-closed element of font-wide metrics. Attributes whose source value is zero
    /// or missing are left out.
    /// </summary>
    public void WriteRecordElement()
    {
        xmlWriter.WriteStartElement(StringTable.GetString(1522868463));
        string familyName = FontUtilities.GetFamilyName(font);
        if (string.IsNullOrEmpty(familyName))
            familyName = formatVariantString;
        xmlWriter.WriteAttributeString(StringTable.GetString(1522936281), familyName);
        xmlWriter.WriteAttributeString(StringTable.GetString(1522935929), FontUtilities.GetWeightText(font));
        xmlWriter.WriteAttributeString(StringTable.GetString(1522868447), font.GetStyle().GetFlags().ToString());
        _WriteFontStyle();

        double ascent = 0d;
        double descent = 0d;
        FontUtilities.GetFontScale(font, out ascent, out descent);
        // Ascent and descent are written truncated to short, and only when they are non-zero.
        if (ascent != 0d)
            xmlWriter.WriteAttributeString(StringTable.GetString(1522868424), ((short)ascent).ToString());
        if (descent != 0d)
            xmlWriter.WriteAttributeString(StringTable.GetString(1522868415), ((short)descent).ToString());

        Os2Table os2Table = font.GetTableDirectory().GetOs2Table();
        if (os2Table != null)
        {
            if (os2Table.GetWidthClass() != 0)
                xmlWriter.WriteAttributeString(StringTable.GetString(1522936224), FontUtilities.FormatWidthClass(os2Table.GetWidthClass()));
            // The bytes are written space-separated, as in "2 11 6", unless every byte is zero.
            if (_HasNonZeroByte(os2Table.GetPanose()))
                xmlWriter.WriteAttributeString(StringTable.GetString(1522869086), _JoinBytes(os2Table.GetPanose()));
            if (os2Table.GetCapHeight() != 0)
                xmlWriter.WriteAttributeString(StringTable.GetString(1522868370), os2Table.GetCapHeight().ToString());
        }

        // Falls back to 1024 when there is no OS/2 table or its value is 0.
        ushort emSize = os2Table != null && os2Table.GetEmSize() != 0 ? (ushort)os2Table.GetEmSize() : (ushort)1024;
        xmlWriter.WriteAttributeString(StringTable.GetString(1522868397), emSize.ToString());

        BoundsBox bounds = font.GetStyle().GetShape();
        if (!MathHelpers.IsZeroBounds(bounds))
            xmlWriter.WriteAttributeString(StringTable.GetString(1522869051), ExceptionFactory.FormatBounds(bounds));

        PostTable postTable = font.GetTableDirectory().GetPostTable();
        if (postTable != null)
        {
            if (postTable.GetUnderlineThickness() != 0)
                xmlWriter.WriteAttributeString(StringTable.GetString(1522868365), postTable.GetUnderlineThickness().ToString());
            if (postTable.GetUnderlinePosition() != 0)
                xmlWriter.WriteAttributeString(StringTable.GetString(1522869095), postTable.GetUnderlinePosition().ToString());
        }

        // The element opened at the start of this method is closed right here, unlike the one
        // opened by WriteFileElement.
        _WriteUnicodeRange();
        xmlWriter.WriteEndElement();
    }

    public void WriteRootContent()
    {
        // Glyph 0 is written with the other start tag and gets no name attribute, only the shared
        // attribute and the path.
        _StartGlyph(true);
        Drawable glyph = font.Find(new UIntValue(0u));
        _WriteGlyphAttributes(glyph);
        _EndGlyph();
    }

    public void WriteSecondary()
    {
        BlockDirectory blockDirectory = font.GetTableDirectory().GetBlockDirectory();
        // The mapped subtable is preferred. The post table names are used only when no subtable is
        // found or no mapped glyph was written, because in both cases _WriteMappedGlyphs returns
        // false.
        if (blockDirectory != null && _WriteMappedGlyphs(blockDirectory))
            return;

        PostTable postTable = font.GetTableDirectory().GetPostTable();
        if (postTable != null)
            _WriteNamedGlyphs(postTable);
    }

    /// <summary>
    /// Collects the pairs between the glyphs the glyph writers recorded, replacing any collected by
    /// an earlier call, so each pair is listed once.
    /// </summary>
    public void WritePairs()
    {
        // With no glyph map record nothing is collected. The list, filled only here, then stays
        // empty, so no pairs are written.
        if (glyphMapRecord != null)
        {
            kerningPairs.Clear();
            _CollectKerningPairs();
        }

        foreach (NamePair pair in kerningPairs)
        {
            _WriteKerningPair(pair);
        }
    }

    private bool _WriteMappedGlyphs(BlockDirectory blockDirectory)
    {
        bool written = false;
        bool isSymbol;
        ushort platformId;
        ushort encodingId;
        // Only the returned record is used; the other outputs are ignored here.
        PlatformEncodingRecord record = FontUtilities.FindPreferredSubtable(blockDirectory, out isSymbol, out platformId, out encodingId);
        if (record == null)
            return false;

        List<uint> codes = record.GetIndices();
        foreach (uint code in codes)
        {
            uint glyphIndex = record.GetIndex(code);
            // Codes that map to the zero glyph index are skipped, because WriteRootContent writes
            // glyph 0.
            if (glyphIndex != UIntValue.GetZero().GetValue())
            {
                Drawable glyph = font.Find(new UIntValue(glyphIndex));
                if (glyph != null)
                {
                    _StartGlyph(false);
                    // When several codes map to one glyph, that glyph is written once per code,
                    // and glyphNames keeps the last code's name.
                    _WriteGlyphAttributes(glyph, _EncodeCharacter(code), true);
                    _EndGlyph();
                    written = true;
                    if (glyphMapRecord != null)
                        glyphNames[glyphIndex] = _EncodeCharacter(code);
                }
            }
        }

        return written;
    }

    private void _WriteNamedGlyphs(PostTable postTable)
    {
        // Index 0 is left to WriteRootContent. Indices run from 1 up to, but not including,
        // font.GetPageCount().
        for (uint glyphIndex = 1u; glyphIndex < font.GetPageCount(); glyphIndex++)
        {
            string glyphName = postTable.GetGlyphName(glyphIndex);
            // Glyphs whose name equals the default label text are not written.
            if (glyphName != Label.GetDefault().GetText())
            {
                Drawable glyph = font.Find(new UIntValue(glyphIndex));
                if (glyph != null)
                {
                    // The name goes out through WriteRaw, which does not escape.
                    // SecurityElement.Escape turns <, >, &, " and ' into entities first.
                    glyphName = SecurityElement.Escape(glyphName);
                    _StartGlyph(false);
                    _WriteGlyphAttributes(glyph, glyphName, false);
                    _EndGlyph();
                    if (glyphMapRecord != null)
                        glyphNames[glyphIndex] = glyphName;
                }
            }
        }

        if (glyphMapRecord != null)
        {
            // Set even when no name was written, so every later pair uses the post-table attribute
            // names.
            useGlyphNames = true;
        }
    }

    private void _StartGlyph(bool isMissingGlyph)
    {
        // Writes only the opening of the start tag. The attribute writers append raw attributes
        // after it, and _EndGlyph closes the element. The XmlWriter never tracks these elements.
        string indent = _BuildStringParents(PropertyLevel.ShapeLevel);
        if (!isMissingGlyph)
            xmlWriter.WriteRaw(indent + StringTable.GetString(1522883874));
        else
            xmlWriter.WriteRaw(indent + StringTable.GetString(1522883857));
    }

    private void _EndGlyph()
    {
        xmlWriter.WriteRaw(StringTable.GetString(1522883852));
    }

    private string _BuildStringParents(PropertyLevel propertyLevel)
    {
        return StringTable.GetString(1522884086) + new string(' ', _GetIndentSize(propertyLevel));
    }

    /// <summary>
    /// For example, DocumentLevel gives 0, PagesLevel 2, MastersLevel 4, and both ShapeLevel and
    /// PairLevel 6.
    /// </summary>
    private ushort _GetIndentSize(PropertyLevel propertyLevel)
    {
        PropertyLevel level = propertyLevel == PropertyLevel.PairLevel ? PropertyLevel.ShapeLevel : propertyLevel;
        return (ushort)((int)level * 2);
    }

    private void _WriteGlyphAttributes(Drawable glyph)
    {
        // This is the same attribute name as the file element's average-advance attribute, filled
        // with glyph.GetX().
        xmlWriter.WriteRaw(string.Format(StringTable.GetString(1522884089), StringTable.GetString(1522868477), glyph.GetX().ToString()));
        _WritePathData(glyph);
    }

    private void _WriteGlyphAttributes(Drawable glyph, string name, bool isUnicode)
    {
        // Mapped glyphs and post-table glyphs use different attribute names for their names. Both
        // callers pass a name that is already escaped for raw output.
        string attributeName = isUnicode ? StringTable.GetString(1522868795) : StringTable.GetString(1522868808);
        xmlWriter.WriteRaw(string.Format(StringTable.GetString(1522884089), attributeName, name));
        xmlWriter.WriteRaw(string.Format(StringTable.GetString(1522884089), StringTable.GetString(1522868477), glyph.GetX().ToString()));
        _WritePathData(glyph);
    }

    private void _WritePathData(Drawable glyph)
    {
        string pathData = _BuildPathData(glyph);
        // The path attribute is left out when the outline yields no recognised segments.
        if (!string.IsNullOrEmpty(pathData))
            xmlWriter.WriteRaw(string.Format(StringTable.GetString(1522884089), StringTable.GetString(1523046958), pathData));
    }

    private void _WriteFontStyle()
    {
        string styleAttribute = StringTable.GetString(1522936221);
        Os2Table os2Table = font.GetTableDirectory().GetOs2Table();
        // When the OS/2 selection is non-zero, bits 0, 6 and 9 are tested in that order and the
        // first set bit wins. For example, a value with bits 0 and 6 set writes only the first
        // string. If none of these bits is set, nothing is written and the fallbacks below are not
        // tried.
        if (os2Table != null && os2Table.GetSelection() != 0)
        {
            if (MathHelpers.TestBit((uint)os2Table.GetSelection(), 0))
            {
                xmlWriter.WriteAttributeString(styleAttribute, StringTable.GetString(1522941348));
                return;
            }
            if (MathHelpers.TestBit((uint)os2Table.GetSelection(), 6))
            {
                xmlWriter.WriteAttributeString(styleAttribute, StringTable.GetString(1522927038));
                return;
            }
            if (MathHelpers.TestBit((uint)os2Table.GetSelection(), 9))
            {
                xmlWriter.WriteAttributeString(styleAttribute, StringTable.GetString(1522941355));
            }
            return;
        }

        // These fallbacks write under the same style attribute as the fsSelection bits above.
        if ((font.GetBody() & FontFlags.Italic) != 0)
        {
            xmlWriter.WriteAttributeString(styleAttribute, StringTable.GetString(1522868983).ToLower());
            return;
        }

        if (!string.IsNullOrEmpty(font.GetTitle()))
        {
            // The title is matched case-insensitively against the same string that is written,
            // lowercased, as the style.
            if (font.GetTitle().IndexOf(StringTable.GetString(1522868983), StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                xmlWriter.WriteAttributeString(styleAttribute, StringTable.GetString(1522868983).ToLower());
                return;
            }
            if (font.GetTitle().IndexOf(StringTable.GetString(1522941355), StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                xmlWriter.WriteAttributeString(styleAttribute, StringTable.GetString(1522941355));
            }
        }
    }

    private void _WriteUnicodeRange()
    {
        UnicodeRange2[] ranges = FontUtilities.GetUnicodeRanges(font);
        // With no ranges the attribute is left out. Otherwise each range is written as a prefix
        // plus its first and last code points, and the ranges are separated by commas with none at
        // the end.
        if (ranges.Length != 0)
        {
            StringBuilder builder = new StringBuilder();
            for (int index = 0; index < ranges.Length; index++)
            {
                builder.Append(StringTable.GetString(1522975726));
                builder.Append(string.Format(
                    StringTable.GetString(1522884072),
                    ranges[index].FirstCodePoint.ToString(StringTable.GetString(1523000465)),
                    ranges[index].LastCodePoint.ToString(StringTable.GetString(1523000465))));
                if (index != ranges.Length - 1)
                    builder.Append(',');
            }
            xmlWriter.WriteAttributeString(StringTable.GetString(1522869071), builder.ToString());
        }
    }

    private static bool _HasNonZeroByte(byte[] bytes)
    {
        // An empty array returns false, so its attribute is not written.
        foreach (byte value in bytes)
        {
            if (value != 0)
                return true;
        }
        return false;
    }

    private static string _JoinBytes(byte[] bytes)
    {
        StringBuilder builder = new StringBuilder();
        for (int index = 0; index < bytes.Length; index++)
        {
            // For example, {2, 11, 6} gives "2 11 6", and an empty array gives "".
            builder.Append(bytes[index]);
            if (index != bytes.Length - 1)
                builder.Append(' ');
        }
        return builder.ToString();
    }

    private static double _GetAverageAdvance(TrueTypeFont font)
    {
        Os2Table os2Table = font.GetTableDirectory().GetOs2Table();
        // A non-zero OS/2 average width is used directly. Otherwise the average is computed only
        // when both the horizontal header and the metrics record exist, and 1000 is returned if
        // either is missing.
        if (os2Table != null && os2Table.GetAverageCharWidth() != 0)
            return os2Table.GetAverageCharWidth();

        PaletteRecord metricsRecord = font.GetTableDirectory().GetPaletteRecord();
        if (font.GetTableDirectory().GetHorizontalHeader() == null || metricsRecord == null)
            return 1000d;

        int total = 0;
        int count = 0;
        for (int glyphIndex = 0; glyphIndex < font.GetPageCount(); glyphIndex++)
        {
            int advance = FontUtilities.GetGlyphAdvance(font, glyphIndex);
            // Zero advances are left out of both the sum and the count. If every advance is zero,
            // the result is 1000.
            if (advance != 0)
            {
                total += advance;
                count++;
            }
        }
        if (count != 0)
        {
            // total / count is integer division before the conversion to double. For example,
            // advances 500, 0 and 601 give 1101 / 2 = 550, not 550.5.
            double average = total / count;
            return average;
        }
        return 1000d;
    }

    private string _BuildPathData(Drawable glyph)
    {
        StringBuilder builder = new StringBuilder();
        foreach (ICloneablePath segment in glyph.GetNodes().GetSegments())
        {
            // Each segment type has its own format string, and segments of any other type add
            // nothing. Move and line coordinates are formatted as they are, while curve
            // coordinates are truncated to short and passed in the order point 2, point 3, point
            // 1.
            if (segment is Point2D moveTo)
            {
                builder.Append(string.Format(StringTable.GetString(1522884062), moveTo.GetX(), moveTo.GetY()));
            }
            else if (segment is MutablePoint lineTo)
            {
                builder.Append(string.Format(StringTable.GetString(1522884047), lineTo.GetX(), lineTo.GetY()));
            }
            else if (segment is TriangleBounds curve)
            {
                builder.Append(string.Format(
                    StringTable.GetString(1522884028),
                    (short)curve.GetX2(), (short)curve.GetY2(),
                    (short)curve.GetX3(), (short)curve.GetY3(),
                    (short)curve.GetX1(), (short)curve.GetY1()));
            }
            else if (segment is ClosePathSegment)
            {
                builder.Append('z');
            }
        }
        return builder.ToString();
    }

    private string _EncodeCharacter(uint code)
    {
        if (_IsAscii(code))
        {
            // The codes 34, 38, 39, 60 and 62 are the characters ", &, ', < and >. They use the
            // numeric format because the result is written raw; every other code below 127 is
            // written as the character itself.
            switch (code)
            {
                case 34:
                case 38:
                case 39:
                case 60:
                case 62:
                    return string.Format(StringTable.GetString(1522883997), code);
                default:
                    return new string((char)code, 1);
            }
        }
        // Code 127 and above is written as a prefix, the code in the table's number format, and a
        // suffix.
        return StringTable.GetString(1522883968) + code.ToString(StringTable.GetString(1522883978)) + StringTable.GetString(1522883709);
    }

    private bool _IsAscii(uint code)
    {
        return code < 127u;
    }

    private void _CollectKerningPairs()
    {
        FontMetrics metrics = glyphMapRecord.GetTable();
        // Looks up each recorded glyph in the metrics table and keeps only partners that were also
        // recorded. For example, with glyphs 36 and 57 recorded and a value of -80 for the pair
        // (36, 57), this adds a pair with their two names and -80. The value is truncated to
        // short.
        foreach (uint firstGlyph in glyphNames.Keys)
        {
            int index = metrics.GetIndex(new UIntValue(firstGlyph));
            if (metrics.KerningPairs.ContainsKey(index))
            {
                Dictionary<int, MapEntry> pairs = metrics.KerningPairs[index];
                foreach (int secondGlyph in pairs.Keys)
                {
                    if (glyphNames.ContainsKey((uint)secondGlyph))
                        kerningPairs.Add(new NamePair(glyphNames[firstGlyph], glyphNames[(uint)secondGlyph], (short)pairs[secondGlyph].Value));
                }
            }
        }
    }

    private void _WriteKerningPair(NamePair pair)
    {
        string indent = _BuildStringParents(PropertyLevel.PairLevel);
        // Pair elements are indented like glyphs and closed with the same raw text.
        xmlWriter.WriteRaw(indent + StringTable.GetString(1522883685));
        _WriteKerningAttributes(pair);
        _EndGlyph();
    }

    private void _WriteKerningAttributes(NamePair pair)
    {
        // Which names are used depends on whether _WriteNamedGlyphs ran before this call, not on
        // how the two glyphs were written.
        string firstAttribute = !useGlyphNames ? StringTable.GetString(1522883667) : StringTable.GetString(1522883688);
        string secondAttribute = !useGlyphNames ? StringTable.GetString(1522883661) : StringTable.GetString(1522883674);
        xmlWriter.WriteRaw(string.Format(StringTable.GetString(1522884089), firstAttribute, pair.FirstName));
        xmlWriter.WriteRaw(string.Format(StringTable.GetString(1522884089), secondAttribute, pair.SecondName));
        xmlWriter.WriteRaw(string.Format(StringTable.GetString(1522883636), pair.Value));
    }
}
