/*
 * Builds an XML font document in memory and returns it as text. The constructor opens an XmlWriter
 * over a MemoryStream and writes the declaration, document type and root element. It then adds an
 * element holding the current time and opens a container element. Callers then add a font-face
 * element (left open), an element of font-wide attributes, the default glyph, the mapped glyphs
 * and the kerning pairs; glyph and kerning elements are written as raw text, outside the writer's
 * element stack. Glyph names recorded while glyphs are written feed the kerning pairs, and
 * GetXmlText closes whatever is open, once, and caches the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

internal sealed partial class SvgFontWriter
{
    private FontFile5 font;
    private static Encoding encoding = Encoding.UTF8;
    private XmlWriter writer;
    private MemoryStream stream;
    /// <summary>
    /// Open-element flags: each is set when its element starts, and CloseElements ends every
    /// element whose flag is set.
    /// </summary>
    public bool isClosed;
    public bool documentOpen;
    public bool fontOpen;
    public bool fontFaceOpen;
    /// <summary>
    /// Cached result of GetXmlText; null until the first call.
    /// </summary>
    private string xmlText;
    private string fontFamily;
    /// <summary>
    /// When null, no glyph names are recorded and kerning collection is skipped.
    /// </summary>
    private CmxColorTable kerningSource;
    /// <summary>
    /// Set once glyphs are written by name; it switches the attribute names used for kerning
    /// output.
    /// </summary>
    private bool kerningByName;
    private List<KerningPair> kerningPairs = new List<KerningPair>();
    
    /// <summary>
    /// Maps each glyph index to the name or character text written for it. It is kept sorted, so
    /// kerning pairs come out in ascending index order, and a later entry for the same index
    /// replaces the earlier one.
    /// </summary>
    private SortedDictionary<uint, string> glyphNames = new SortedDictionary<uint, string>();
    public SvgFontWriter(FontFile5 font)
    {
        this.font = font;
        Initialize();
    }
    /// <summary>
    /// The kerning source is read first and the header is written straight away, so every public
    /// writer method appends inside the open container element.
    /// </summary>
    private void Initialize()
    {
        kerningSource = font.__nbbeb583b77494f4af8a3e378().bpbz();
        xmlText = null;
        stream = new MemoryStream();
        XmlWriterSettings settings = new XmlWriterSettings();
        ConfigureSettings(settings);
        writer = XmlWriter.Create(stream, settings);
        WriteHeader();
    }
    public string GetXmlText()
    {
        if (xmlText == null)
        {
            // Afterwards the writer and stream are closed, so every Write method must be called
            // before this; later calls just return the cached text. MemoryStream.ToArray still
            // works after Close.
            if (!isClosed)
            {
                CloseElements();
            }
            using (stream)
            {
                writer.Close();
                stream.Close();
                xmlText = encoding.GetString(stream.ToArray());
            }
        }
        return xmlText;
    }
    public Encoding GetEncoding()
    {
        return encoding;
    }
    private void WriteHeader()
    {
        // false writes standalone="no" in the XML declaration.
        writer.WriteStartDocument(false);
        writer.WriteDocType(StringDecoder.DecodeString(312507625), StringDecoder.DecodeString(312507756), StringDecoder.DecodeString(312507662), null);
        writer.WriteStartElement(StringDecoder.DecodeString(312507625), StringDecoder.DecodeString(312507727));
        documentOpen = true;
        writer.WriteAttributeString(StringDecoder.DecodeString(312507997), StringDecoder.DecodeString(312507985), null, StringDecoder.DecodeString(312508005));
        writer.WriteAttributeString(StringDecoder.DecodeString(312646712), StringDecoder.DecodeString(312507904));
        writer.WriteStartElement(StringDecoder.DecodeString(312507926));
        // The text includes DateTime.Now in current-culture format, so the output differs between
        // runs.
        writer.WriteString(string.Format(StringDecoder.DecodeString(312507945), DateTime.Now.ToString()));
        writer.WriteEndElement();
        writer.WriteStartElement(StringDecoder.DecodeString(312507647));
        fontOpen = true;
        isClosed = false;
    }
    private void CloseElements()
    {
        // Ends the innermost element first: font face, then container, then root. The raw newline
        // and spaces before each end tag line the closing tags up with the raw-written glyph
        // lines.
        if (fontFaceOpen)
        {
            writer.WriteRaw(GetIndent(IndentLevel.Font));
            writer.WriteEndElement();
        }
        if (fontOpen)
        {
            writer.WriteRaw(GetIndent(IndentLevel.Definitions));
            writer.WriteEndElement();
        }
        if (documentOpen)
        {
            writer.WriteRaw(GetIndent(IndentLevel.Document));
            writer.WriteEndElement();
        }
        isClosed = true;
    }
    private void ConfigureSettings(XmlWriterSettings settings)
    {
        settings.Indent = true;
        settings.Encoding = encoding;
    }
    public void WriteFontFace()
    {
        writer.WriteStartElement(StringDecoder.DecodeString(312675651));
        fontFaceOpen = true;
        // Stored so WriteGlyph can fall back to it, which only works if this runs first. The
        // element stays open until CloseElements.
        fontFamily = FontMetricsHelper.bhgh(font);
        writer.WriteAttributeString(StringDecoder.DecodeString(312677335), fontFamily);
        // The double advance is cut to a whole ushort.
        ushort advance = (ushort)GetDefaultAdvance(font);
        writer.WriteAttributeString(StringDecoder.DecodeString(312507634), advance.ToString());
    }
    public void WriteGlyph()
    {
        // Starts and ends its own element inside the open font face, so every attribute, including
        // weight and unicode range, must be written before the end.
        writer.WriteStartElement(StringDecoder.DecodeString(312507520));
        string family = FontMetricsHelper.bhgi(font);
        if (string.IsNullOrEmpty(family))
        {
            family = fontFamily;
        }
        writer.WriteAttributeString(StringDecoder.DecodeString(312702286), family);
        writer.WriteAttributeString(StringDecoder.DecodeString(312702254), FontMetricsHelper.bhgj(font));
        uint sampleCount = font.__n2a92faa090363ed148dc4334().SampleCount();
        writer.WriteAttributeString(StringDecoder.DecodeString(312507536), sampleCount.ToString());
        WriteFontWeight();
        FontMetricsHelper.bhgg(font, out double firstValue, out double secondValue);
        // Each metric is written only when nonzero, truncated to short.
        if (firstValue != 0)
        {
            writer.WriteAttributeString(StringDecoder.DecodeString(312507583), ((short)firstValue).ToString());
        }
        if (secondValue != 0)
        {
            writer.WriteAttributeString(StringDecoder.DecodeString(312507568), ((short)secondValue).ToString());
        }
        CodecState3 codecState = font.__nbbeb583b77494f4af8a3e378().bpcj();
        if (codecState != null)
        {
            if (codecState.GetSampleCountB() != 0)
            {
                writer.WriteAttributeString(StringDecoder.DecodeString(312702311), FontMetricsHelper.bhgl(codecState.GetSampleCountB()));
            }
            // Key bytes are written only if some byte is nonzero, as space-separated decimals such
            // as "2 11 6".
            if (HasNonZero(codecState.GetKeyBytes()))
            {
                writer.WriteAttributeString(StringDecoder.DecodeString(312507409), JoinBytes(codecState.GetKeyBytes()));
            }
            if (codecState.GetTiltB() != 0)
            {
                writer.WriteAttributeString(StringDecoder.DecodeString(312507477), codecState.GetTiltB().ToString());
            }
        }
        // Falls back to 1024 when there is no codec state or its value is 0.
        ushort tilt = codecState != null && codecState.GetTiltA() != 0 ? (ushort)codecState.GetTiltA() : (ushort)1024;
        writer.WriteAttributeString(StringDecoder.DecodeString(312507458), tilt.ToString());
        Quad bounds = font.__n2a92faa090363ed148dc4334().__n16652600872e0cada4f60f6a();
        // The bounds attribute is omitted when GlyphChecks.colz accepts them.
        if (!GlyphChecks.colz(bounds))
        {
            writer.WriteAttributeString(StringDecoder.DecodeString(312508364), ErrorHelper.FormatCoordinates(bounds));
        }
        fgl names = font.__nbbeb583b77494f4af8a3e378().bpbx();
        if (names != null)
        {
            if (names.azmd() != 0)
            {
                writer.WriteAttributeString(StringDecoder.DecodeString(312507490), names.azmd().ToString());
            }
            if (names.azmb() != 0)
            {
                writer.WriteAttributeString(StringDecoder.DecodeString(312507400), names.azmb().ToString());
            }
        }
        WriteUnicodeRange();
        writer.WriteEndElement();
    }
    public void WriteMissingGlyph()
    {
        // The default glyph is index 0 and gets only an advance and path data, with no name or
        // character attribute.
        StartGlyphElement(true);
        CachedPage glyph = font.__n489ac0d4a0c32c38db0a3a81(new PackedColor(0));
        WriteGlyphAttributes(glyph);
        EndGlyphElement();
    }
    public void WriteGlyphs()
    {
        // Character-mapped output takes priority. Named glyphs are written only when there is no
        // cmap, no usable mapping, or no mapped glyph produced output.
        RecordTable cmap = font.__nbbeb583b77494f4af8a3e378().bpbr();
        if (cmap != null)
        {
            if (WriteCmapGlyphs(cmap))
            {
                return;
            }
        }
        fgl names = font.__nbbeb583b77494f4af8a3e378().bpbx();
        if (names != null)
        {
            WriteNamedGlyphs(names);
        }
    }
    public void WriteKerning()
    {
        // Adds to the pairs already gathered while glyphs were written rather than replacing them,
        // then writes every pair in the list.
        if (kerningSource != null)
        {
            CollectKerningPairs();
        }
        foreach (var pair in kerningPairs)
        {
            WriteKerningPair(pair);
        }
    }
    private bool WriteCmapGlyphs(RecordTable cmap)
    {
        bool written = false;
        var mapping = FontMetricsHelper.bhgf(cmap, out bool flag, out ushort platformId, out ushort encodingId);
        if (mapping == null)
        {
            return false;
        }
        var codes = mapping.__n7a48ca671349c303325edad2();
        foreach (uint code in codes)
        {
            var glyphIndex = mapping.ComputeOffset(code);
            // Codes that map to the default glyph index, and indexes with no glyph, are skipped.
            if (glyphIndex != PackedColor.GetDefault().GetValue())
            {
                var glyph = font.__n489ac0d4a0c32c38db0a3a81(new PackedColor(glyphIndex));
                if (glyph != null)
                {
                    StartGlyphElement(false);
                    WriteGlyphAttributes(glyph, FormatUnicode(code), true);
                    EndGlyphElement();
                    if (!written)
                    {
                        written = true;
                    }
                    if (kerningSource != null)
                    {
                        // Keyed by glyph index, so when several codes share a glyph, the last code
                        // seen becomes its kerning name.
                        glyphNames[glyphIndex] = FormatUnicode(code);
                    }
                }
            }
        }
        if (kerningSource != null)
        {
            CollectKerningPairs();
        }
        return written;
    }
    private void WriteNamedGlyphs(fgl names)
    {
        bool written = false;
        // Starts at 1, leaving index 0 to WriteMissingGlyph; names equal to the StringKey default
        // value are skipped.
        for (uint glyphIndex = 1; glyphIndex < font.__n3b0d8b1d80441a91acbc8683(); glyphIndex++)
        {
            string name = names.azml(glyphIndex);
            if (name != StringKey.GetDefault().GetValue())
            {
                CachedPage glyph = font.__n489ac0d4a0c32c38db0a3a81(new PackedColor(glyphIndex));
                if (glyph != null)
                {
                    StartGlyphElement(false);
                    WriteGlyphAttributes(glyph, name, false);
                    EndGlyphElement();
                    if (!written)
                    {
                        written = true;
                    }
                    if (kerningSource != null)
                    {
                        glyphNames[glyphIndex] = name;
                    }
                }
            }
        }
        if (kerningSource != null)
        {
            CollectKerningPairs();
            // Only this path sets kerningByName, so kerning pairs then use the name-based
            // attribute names.
            kerningByName = true;
        }
    }
    private void StartGlyphElement(bool missing)
    {
        string indent = GetIndent(IndentLevel.Glyph);
        if (!missing)
        {
            // Glyph elements are opened as raw text, bypassing the writer's element stack and its
            // escaping, so the closing text from EndGlyphElement must follow each opening.
            writer.WriteRaw(indent + StringDecoder.DecodeString(312476101));
        }
        else
        {
            writer.WriteRaw(indent + StringDecoder.DecodeString(312476118));
        }
    }
    private void EndGlyphElement()
    {
        writer.WriteRaw(StringDecoder.DecodeString(312476131));
    }
    private string GetIndent(IndentLevel level)
    {
        string lineBreak = StringDecoder.DecodeString(312476153);
        string indent = lineBreak + new string(' ', GetIndentSize(level));
        return indent;
    }
    private ushort GetIndentSize(IndentLevel level)
    {
        // Kerning lines share the glyph indent; the width is twice the enum's numeric value, in
        // spaces.
        IndentLevel effective = level == IndentLevel.Kerning ? IndentLevel.Glyph : level;
        ushort size = (ushort)((ushort)effective * 2);
        return size;
    }
    private void WriteGlyphAttributes(CachedPage glyph)
    {
        double advance = glyph.cokv();
        writer.WriteRaw(string.Format(StringDecoder.DecodeString(312476046), StringDecoder.DecodeString(312507634), advance.ToString()));
        WritePathData(glyph);
    }
    private void WriteGlyphAttributes(CachedPage glyph, string name, bool isUnicode)
    {
        double advance = glyph.cokv();
        // Unicode-mapped glyphs and named glyphs carry the same value under different attribute
        // names.
        string attributeName = isUnicode ? StringDecoder.DecodeString(312508108) : StringDecoder.DecodeString(312508223);
        writer.WriteRaw(string.Format(StringDecoder.DecodeString(312476046), attributeName, name));
        writer.WriteRaw(string.Format(StringDecoder.DecodeString(312476046), StringDecoder.DecodeString(312507634), advance.ToString()));
        WritePathData(glyph);
    }
    private void WritePathData(CachedPage glyph)
    {
        string data = BuildPathData(glyph);
        // Glyphs with no outline segments get no path attribute.
        if (!string.IsNullOrEmpty(data))
        {
            writer.WriteRaw(string.Format(StringDecoder.DecodeString(312476046), StringDecoder.DecodeString(312641217), data));
        }
    }
    private void WriteFontWeight()
    {
        string attributeName = StringDecoder.DecodeString(312702322);
        CodecState3 codecState = font.__nbbeb583b77494f4af8a3e378().bpcj();
        if (codecState != null)
        {
            if (codecState.GetWidthA() != 0)
            {
                // With a nonzero width value, the first of the three colt checks that passes
                // decides the value. If none passes, nothing is written and the flag and name
                // checks below are skipped.
                if (GlyphChecks.colt((uint)codecState.GetWidthA(), 0))
                {
                    writer.WriteAttributeString(attributeName, StringDecoder.DecodeString(312697195));
                    return;
                }
                if (GlyphChecks.colt((uint)codecState.GetWidthA(), 6))
                {
                    writer.WriteAttributeString(attributeName, StringDecoder.DecodeString(312695121));
                    return;
                }
                if (GlyphChecks.colt((uint)codecState.GetWidthA(), 9))
                {
                    writer.WriteAttributeString(attributeName, StringDecoder.DecodeString(312697212));
                    return;
                }
                return;
            }
        }
        // Without that value, the NOISE_REDUCTION flag bit is checked first. Next comes a
        // case-insensitive, current-culture search of the font's name string for two decoded
        // strings, in that order. A match writes under a different attribute from the width
        // branch.
        if ((font.__ne17514f29a82533842f32f09() & FontMetrics3.NOISE_REDUCTION) != 0)
        {
            writer.WriteAttributeString(StringDecoder.DecodeString(312507583), StringDecoder.DecodeString(312508152).ToLower());
            return;
        }
        if (!string.IsNullOrEmpty(font.__n435e84597af4becebdfb132b()))
        {
            if (font.__n435e84597af4becebdfb132b().IndexOf(StringDecoder.DecodeString(312508152), StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                writer.WriteAttributeString(StringDecoder.DecodeString(312507583), StringDecoder.DecodeString(312508152).ToLower());
                return;
            }
            if (font.__n435e84597af4becebdfb132b().IndexOf(StringDecoder.DecodeString(312697212), StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                writer.WriteAttributeString(StringDecoder.DecodeString(312507583), StringDecoder.DecodeString(312697212));
                return;
            }
        }
    }
    private void WriteUnicodeRange()
    {
        UnicodeBlockRange[] ranges = FontMetricsHelper.bhgn(font);
        if (ranges.Length > 0)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < ranges.Length; i++)
            {
                // Each range becomes a prefix plus its formatted start and end codes, joined by
                // commas with none trailing; no attribute is written when there are no ranges.
                builder.Append(StringDecoder.DecodeString(312713121));
                builder.Append(string.Format(StringDecoder.DecodeString(312476063), ranges[i].bjwe.ToString(StringDecoder.DecodeString(312637558)), ranges[i].EndCode.ToString(StringDecoder.DecodeString(312637558))));
                if (i != ranges.Length - 1)
                {
                    builder.Append(',');
                }
            }
            writer.WriteAttributeString(StringDecoder.DecodeString(312507424), builder.ToString());
        }
    }
    private static bool HasNonZero(byte[] bytes)
    {
        foreach (byte value in bytes)
        {
            if (value != 0)
            {
                return true;
            }
        }
        return false;
    }
    private static string JoinBytes(byte[] bytes)
    {
        var builder = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            builder.Append(bytes[i]);
            if (i != bytes.Length - 1)
            {
                builder.Append(' ');
            }
        }
        return builder.ToString();
    }
    private static double GetDefaultAdvance(FontFile5 font)
    {
        int count = 0, index = 0, total = 0;
        CodecState3 codecState = font.__nbbeb583b77494f4af8a3e378().bpcj();
        // Priority: a nonzero codec-state value, then 1000 when either required table is missing,
        // then the average of nonzero widths, and otherwise 1000.
        if (codecState != null && codecState.GetLevelOne() != 0)
        {
            return codecState.GetLevelOne();
        }
        IndexTable indexTable = font.__nbbeb583b77494f4af8a3e378().bpbv();
        if (font.__nbbeb583b77494f4af8a3e378().bpbl() == null || indexTable == null)
        {
            return 1000;
        }
        total = 0;
        count = 0;
        for (index = 0; index < font.__n3b0d8b1d80441a91acbc8683(); index++)
        {
            int width = FontMetricsHelper.bhft(font, index);
            if (width != 0)
            {
                total += width;
                count++;
            }
        }
        if (count != 0)
        {
            // Integer division happens before the double conversion, so widths 500 and 501 average
            // to 500, not 500.5; zero widths were left out of both total and count.
            double average = total / count;
            return average;
        }
        return 1000;
    }
    private string BuildPathData(CachedPage glyph)
    {
        var builder = new StringBuilder();
        foreach (var segment in glyph.__n6206c818e99ba533e2ba0575().tef())
        {
            // Each segment type adds one path command: a point, a line, a curve with six
            // coordinates truncated to short and written in 2,3,1 order, or 'z' to close. Other
            // segment types add nothing.
            switch (segment)
            {
                case PointD2 point:
                    builder.Append(string.Format(StringDecoder.DecodeString(312476049), point.GetX(), point.GetY()));
                    break;
                case BarElement line:
                    builder.Append(string.Format(StringDecoder.DecodeString(312476064), line.bpdi(), line.bpdk()));
                    break;
                case CoordinatePair curve:
                    builder.Append(string.Format(StringDecoder.DecodeString(312476083), (short)curve.GetX2(), (short)curve.GetY2(), (short)curve.GetX3(), (short)curve.GetY3(), (short)curve.GetX1(), (short)curve.GetY1()));
                    break;
                case Point2D2 _:
                    builder.Append('z');
                    break;
            }
        }
        return builder.ToString();
    }
    private string FormatUnicode(uint code)
    {
        if (IsAscii(code))
        {
            // Text is written raw, so the five XML-special characters (quote, ampersand,
            // apostrophe, less-than, greater-than) go through a numeric format instead of
            // appearing literally. Other codes below 0x7F are written as the character itself; for
            // example, 0x41 gives "A".
            if (code == 0x22 || code == 0x26 || code == 0x27 || code == 0x3c || code == 0x3e)
            {
                return string.Format(StringDecoder.DecodeString(312475986), code);
            }
            return new string((char)code, 1);
        }
        // Codes from 0x7F up use a prefix, a formatted number and a suffix.
        return StringDecoder.DecodeString(312476007) + code.ToString(StringDecoder.DecodeString(312476029)) + StringDecoder.DecodeString(312476018);
    }
    private bool IsAscii(uint code)
    {
        // 0x7F itself counts as non-ASCII here and takes the numeric form.
        bool ascii = code < 0x7f;
        return ascii;
    }
    private void CollectKerningPairs()
    {
        // A pair forms only when both glyphs are in glyphNames, and it is named by their written
        // text. Amounts are truncated to short, and each call appends to kerningPairs.
        FontMetricsAdapter metrics = kerningSource.GetColorTable();
        foreach (var glyphIndex in glyphNames.Keys)
        {
            int keyId = metrics.ResolveKeyId(new PackedColor(glyphIndex));
            if (!metrics.avbi.ContainsKey(keyId))
            {
                continue;
            }
            var kerning = metrics.avbi[keyId];
            foreach (int other in kerning.Keys)
            {
                if (glyphNames.ContainsKey((uint)other))
                {
                    kerningPairs.Add(new KerningPair(glyphNames[glyphIndex], glyphNames[(uint)other], (short)kerning[other].alro));
                }
            }
        }
    }
    private void WriteKerningPair(KerningPair pair)
    {
        string indent = GetIndent(IndentLevel.Kerning);
        // Reuses the glyph closing text, so a kerning element is opened and closed the same raw
        // way as a glyph.
        writer.WriteRaw(indent + StringDecoder.DecodeString(312475914));
        WriteKerningAttributes(pair);
        EndGlyphElement();
    }
    private void WriteKerningAttributes(KerningPair pair)
    {
        // The attribute names depend on kerningByName, matching whether glyphs were written by
        // character or by name.
        string firstName = !kerningByName ? StringDecoder.DecodeString(312475924) : StringDecoder.DecodeString(312475935);
        string secondName = !kerningByName ? StringDecoder.DecodeString(312475938) : StringDecoder.DecodeString(312475949);
        writer.WriteRaw(string.Format(StringDecoder.DecodeString(312476046), firstName, pair.First));
        writer.WriteRaw(string.Format(StringDecoder.DecodeString(312476046), secondName, pair.Second));
        writer.WriteRaw(string.Format(StringDecoder.DecodeString(312475963), pair.Amount));
    }

    private struct KerningPair
    {
        public string First;
        public string Second;
        public short Amount;
        public KerningPair(string first, string second, short amount)
        {
            First = first;
            Second = second;
            Amount = amount;
        }
    }
}
