using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

internal sealed class ImageFontBuilder : FontBuilderBase
{
    private CodeSource m_source;
    private FontCharacterMap m_characterMap;
    /// <summary>
    /// Initializes a new instance of the <see cref="T:ImageFontBuilder"/> class.
    /// </summary>
    /// <param name="document">The source document.</param>
    public ImageFontBuilder(DocumentBase document) : base(document)
    {
        // The document is expected to be a CodeSource whose creator is a FontCharacterMap; both
        // casts use as, so any other type leaves the field null.
        this.m_source = SourceDocument as CodeSource;
        this.m_characterMap = this.m_source.GetCreator() as FontCharacterMap;
    }

    /// <summary>
    /// The pattern comes from the string table; ApplyUniqueId reads one named group from its match.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex 
        m_uniqueIdVersionRegex = new System.Text.RegularExpressions.Regex(
        StringTable.GetString(1523055822));

    /// <summary>
    /// Fallback version pattern for WriteHeadTable, with named major and minor groups, used when
    /// the version string is not a plain float.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex 
        m_versionMatchRegex = new System.Text.RegularExpressions.Regex(
        StringTable.GetString(1523055764));

    /// <summary>
    /// Creates the font.
    /// </summary>
    /// <returns>dataToWrite</returns>
    public override TrueTypeFont Build()
    {
        // Order matters here. WriteGlyphs runs after ApplyMetrics, so WritePostTable copies the
        // underline, pitch and italic values from the post table as it stands at that point.
        // WriteTables runs last, so FillOs2Table sees the cmap as WriteGlyphs left it.
        TrueTypeFont dataToWrite = CreateFont();
        WriteNames(dataToWrite);
        WriteStyle(dataToWrite);
        ApplyMetrics(dataToWrite);
        WriteGlyphs(dataToWrite);
        WriteTables(dataToWrite);
        return dataToWrite;
    }

    private void WriteNames(TrueTypeFont dataToWrite)
    {
        dataToWrite.SetHeader(SourceDocument.GetHeader());
        // The family name prefers the source document's footer and falls back to the font's own
        // footer; if both are null the family name is not touched. The unique-id name below is
        // always set from the font's footer.
        if (SourceDocument.GetFooter() != null)
        {
            dataToWrite.GetTableDirectory().GetNameTable().SetName(FontNameTable.NameId.FontFamily, SourceDocument.GetFooter());
        }
        else if (dataToWrite.GetFooter() != null)
        {
            dataToWrite.GetTableDirectory().GetNameTable().SetName(FontNameTable.NameId.FontFamily, dataToWrite.GetFooter());
        }
        dataToWrite.GetTableDirectory().GetNameTable().SetName(FontNameTable.NameId.UniqueFontId, dataToWrite.GetFooter());

        // In every index read from this object, -1 means the string is absent.
        DecoderState9 headNameTable = this.m_source.GetFontData().GetFontInfo();

        if (headNameTable.GetThirdIndex() != -1
            || headNameTable.GetSecondIndex() != -1)
        {
            string cpRightNotice = string.Empty;
            if (headNameTable.GetSecondIndex() != -1)
            {
                cpRightNotice = this.m_characterMap.GetGlyphName(headNameTable.GetSecondIndex());
            }

            if (headNameTable.GetThirdIndex() != -1)
            {
                cpRightNotice = cpRightNotice + this.m_characterMap.GetGlyphName(headNameTable.GetThirdIndex());
            }

            dataToWrite.GetTableDirectory().GetNameTable().SetName(FontNameTable.NameId.CopyrightNotice, cpRightNotice);
        }

        if (headNameTable.GetFirstIndex() != -1)
        {
            dataToWrite.GetTableDirectory().GetNameTable().SetName(FontNameTable.NameId.Version, this.m_characterMap.GetGlyphName(headNameTable.GetFirstIndex()));
        }

        // The string at the cursor index is passed to ApplyUniqueId to set the OS/2 font
        // identifier.
        if (headNameTable.GetCursor() != -1)
        {
            this.ApplyUniqueId(this.m_characterMap.GetGlyphName(headNameTable.GetCursor()), dataToWrite);
        }

        if (headNameTable.GetSixthIndex() != -1)
        {
            // A parsed weight of 0 is treated as unrecognized and leaves the OS/2 weight class
            // unchanged.
            ushort fontIdentifier = FontUtilities.ParseWeightClass(this.m_characterMap.GetGlyphName(headNameTable.GetSixthIndex()));
            if (fontIdentifier != 0)
            {
                dataToWrite.GetTableDirectory().GetOs2Table().SetWeightClass(fontIdentifier);
            }
        }
    }

    private void WriteStyle(TrueTypeFont dataToWrite)
    {
        dataToWrite.SetTitle(SourceDocument.GetTitle());
        // Bold sets bit 0 of the head macStyle and bit 5 of the OS/2 selection; italic below sets
        // bit 1 and bit 0. Bits are only set here, never cleared, so any existing bits survive.
        if ((dataToWrite.GetBody() & FontFlags.Bold) != 0)
        {
            dataToWrite.GetTableDirectory().GetHeadTable().SetMacStyle((ushort)MathHelpers.SetBit(dataToWrite.GetTableDirectory().GetHeadTable().GetMacStyle(), 0));
            dataToWrite.GetTableDirectory().GetOs2Table().SetSelection((ushort)MathHelpers.SetBit(dataToWrite.GetTableDirectory().GetOs2Table().GetSelection(), 5));
        }

        if ((dataToWrite.GetBody() & FontFlags.Italic) != 0)
        {
            dataToWrite.GetTableDirectory().GetHeadTable().SetMacStyle((ushort)MathHelpers.SetBit(dataToWrite.GetTableDirectory().GetHeadTable().GetMacStyle(), 1));
            dataToWrite.GetTableDirectory().GetOs2Table().SetSelection((ushort)MathHelpers.SetBit(dataToWrite.GetTableDirectory().GetOs2Table().GetSelection(), 0));
        }
    }

    protected override void ApplyMetrics(TrueTypeFont dataToWrite)
    {
        // The base metrics are applied first, and each value below overrides them only when the
        // source holds a non-default value.
        base.ApplyMetrics(dataToWrite);
        BoundsBox bounds;
        // Bounds are copied only when they differ from the default rectangle: left and right go to
        // xMin and xMax, top to yMin and bottom to yMax, each cast to short.
        if (!this.m_source.GetStyle().GetBounds().IsSameAs(DefaultValues.DefaultRect))
        {
            bounds = this.m_source.GetStyle().GetBounds();
            dataToWrite.GetTableDirectory().GetHeadTable().SetXMin((short)bounds.GetLeft());
            dataToWrite.GetTableDirectory().GetHeadTable().SetXMax((short)bounds.GetRight());
            dataToWrite.GetTableDirectory().GetHeadTable().SetYMin((short)bounds.GetTop());
            dataToWrite.GetTableDirectory().GetHeadTable().SetYMax((short)bounds.GetBottom());
        }

        DecoderState9 headNameTable = this.m_source.GetFontData().GetFontInfo();
        // A thickness of 50 or a position of -100 is skipped, so those values keep whatever
        // base.ApplyMetrics wrote.
        if (headNameTable.GetMaximumTime() != 50L)
        {
            dataToWrite.GetTableDirectory().GetPostTable().SetUnderlineThickness((short)headNameTable.GetMaximumTime());
        }

        if (headNameTable.GetMinimumTime() != -100L)
        {
            dataToWrite.GetTableDirectory().GetPostTable().SetUnderlinePosition((short)headNameTable.GetMinimumTime());
        }

        // Fixed pitch is only ever set to 1 here, never reset to 0.
        if (headNameTable.IsLocked())
        {
            dataToWrite.GetTableDirectory().GetPostTable().SetIsFixedPitch(1u);
        }

        // A zero offset leaves the italic angle unchanged.
        if (headNameTable.GetOffset() != 0L)
        {
            dataToWrite.GetTableDirectory().GetPostTable().SetItalicAngle(headNameTable.GetOffset());
        }
    }

    private void ApplyUniqueId(string uniqueId, TrueTypeFont dataToWrite)
    {
        // If the pattern matches and its named group is non-empty, the group text becomes the OS/2
        // font identifier. Convert.ToUInt16 throws on text that is not a number from 0 to 65535.
        System.Text.RegularExpressions.Match matcher = m_uniqueIdVersionRegex.Match(uniqueId);
        if (matcher.Success)
        {
            string value = matcher.Groups[StringTable.GetString(1523056499)].Value;
            if (!string.IsNullOrEmpty(value))
            {
                dataToWrite.GetTableDirectory().GetOs2Table().SetFontIdentifier(Convert.ToUInt16(value));
            }
        }
    }

    private void WriteGlyphs(TrueTypeFont dataToWrite)
    {
        // Non-CID fonts get a cmap from the encoding and a rebuilt post table; CID fonts only have
        // their glyphs registered.
        if (!this.m_source.IsCidFont())
        {
            WriteEncodedGlyphs(dataToWrite);
            return;
        }

        WriteIdentityGlyphs(dataToWrite);
    }

    private void WriteEncodedGlyphs(TrueTypeFont dataToWrite)
    {
        uint glyphIndex, code;
        ushort glyphId;
        string glyphName;
        System.Collections.Generic.Dictionary<string, uint> glyphIds;
        SortedDictionary<uint, uint> codes = new SortedDictionary<uint, uint>();
        ByteTranslationTable encoding = this.m_source.GetFontData().GetEncoding();
        Drawable glyph;
        ColorLookupTable2 charset = this.m_source.GetFontData().GetCharset();
        // Inverts the encoding so the key is the glyph index and the value is the code. Zero
        // entries are skipped. When two codes point at the same glyph, the lowest code is kept.
        for (code = 0u; code < encoding.forwardMap.Length; code++)
        {
            if (encoding.forwardMap[(int)code] != 0 && !codes.ContainsKey((uint)encoding.forwardMap[(int)code]))
            {
                codes.Add((uint)encoding.forwardMap[(int)code], code);
            }
        }

        uint unicode;
        // The glyph count is the source document's page count, so indices run from 0 to count - 1.
        int glyphCount = SourceDocument.GetPageCount();
        FontBuilderBase.ResetFontTables(dataToWrite);
        glyphIds = new System.Collections.Generic.Dictionary<string, uint>();
        // Glyph 0 is registered first and mapped to code 65535 under the default label's text, so
        // the name map always has an entry for it.
        glyph = GetGlyph(new UIntValue(0u), dataToWrite);
        glyphId = dataToWrite.RegisterGlyph(glyph);
        dataToWrite.GetTableDirectory().GetCmapTable().MapCharacter(65535u, glyphId);
        glyphIds.Add(Label.GetDefault().GetText(), (uint)glyphId);
        glyphName = null;
        // The first glyph to claim a charset name keeps it in glyphIds, so a duplicate name stays
        // with the lowest glyph id.
        for (glyphIndex = 1u; glyphIndex < glyphCount; glyphIndex++)
        {
            glyph = GetGlyph(new UIntValue(glyphIndex), dataToWrite);
            glyphId = dataToWrite.RegisterGlyph(glyph);
            if (glyphIndex < charset.GetInputTable().Length)
            {
                glyphName = this.m_characterMap.GetGlyphName(charset.GetInputTable()[(int)glyphIndex]);
                if (!glyphIds.ContainsKey(glyphName))
                {
                    glyphIds.Add(glyphName, (uint)glyphId);
                }
            }
            else
            {
                // Glyphs past the end of the charset have no name and can be mapped only through
                // the encoding.
                glyphName = null;
            }

            // An encoding code wins over the name: glyph 5 with code 65 is mapped only to 65. A
            // glyph with no code but with a name is mapped to that name's Unicode value, and a
            // Unicode value of 0 means no mapping.
            if (codes.ContainsKey(glyphIndex))
            {
                dataToWrite.GetTableDirectory().GetCmapTable().MapCharacter(codes[glyphIndex], glyphId);
            }
            else if (glyphName != null)
            {
                unicode = DefaultGlyphLookup.GetInstance().GetUnicode(glyphName);
                if (unicode != 0u)
                {
                    dataToWrite.GetTableDirectory().GetCmapTable().MapCharacter(unicode, glyphId);
                }
            }
        }

        WritePostTable(dataToWrite, glyphIds);
    }

    private void WriteIdentityGlyphs(TrueTypeFont dataToWrite)
    {
        int glyphCount = SourceDocument.GetPageCount();
        // The glyph table and the 65535 entry are cleared first, so glyph 0 is the only entry
        // before the loop.
        dataToWrite.GetTableDirectory().GetGlyphTable().Clear();
        dataToWrite.GetTableDirectory().GetCmapTable().RemoveCharacter(65535u);
        Drawable glyph = GetGlyph(new UIntValue(0u), dataToWrite);
        ushort glyphId = dataToWrite.RegisterGlyph(glyph);
        dataToWrite.GetTableDirectory().GetCmapTable().MapCharacter(65535u, glyphId);
        // The remaining glyphs are registered in index order with no cmap entries and no names.
        for (uint glyphIndex = 1u; glyphIndex < glyphCount; glyphIndex++)
        {
            glyph = GetGlyph(new UIntValue(glyphIndex), dataToWrite);
            dataToWrite.RegisterGlyph(glyph);
        }
    }

    private void WritePostTable(TrueTypeFont dataToWrite, System.Collections.Generic.Dictionary<string, uint> glyphIds)
    {
        // The new post table is built from the glyph-name map. If a post table already exists, its
        // underline, fixed-pitch and italic values are carried over before it is replaced.
        PostTable outputTable = new PostTable(dataToWrite.GetTableDirectory(), dataToWrite, glyphIds);

        if (dataToWrite.GetTableDirectory().GetPostTable() != null)
        {
            PostTable sourcePostTable = dataToWrite.GetTableDirectory().GetPostTable();

            outputTable.SetUnderlineThickness(sourcePostTable.GetUnderlineThickness());
            outputTable.SetUnderlinePosition(sourcePostTable.GetUnderlinePosition());
            outputTable.SetIsFixedPitch(sourcePostTable.GetIsFixedPitch());
            outputTable.SetItalicAngle(sourcePostTable.GetItalicAngle());
        }

        dataToWrite.GetTableDirectory().SetPostTable(outputTable);
    }

    private void WriteTables(TrueTypeFont dataToWrite)
    {
        FillOs2Table(dataToWrite);
        WriteHeadTable(dataToWrite);
    }

    private void FillOs2Table(TrueTypeFont dataToWrite)
    {
        Os2TableBuilder builder = new Os2TableBuilder(dataToWrite);
        PlatformEncodingRecord encodingRecord = dataToWrite.GetTableDirectory().GetCmapTable().GetEncodingRecord();
        Os2Table os2Table = dataToWrite.GetTableDirectory().GetOs2Table();
        // The OS/2 table is filled only when both the cmap encoding record and the OS/2 table
        // exist; otherwise it is left as it is.
        if (encodingRecord != null && os2Table != null)
        {
            builder.FillOs2Table(os2Table, encodingRecord, dataToWrite.GetTableDirectory().GetHorizontalHeader());
        }
    }

    private void WriteHeadTable(TrueTypeFont dataToWrite)
    {
        System.Text.RegularExpressions.Match matcher;
        DecoderState9 headNameTable = this.m_source.GetFontData().GetFontInfo();
        if (headNameTable.GetFirstIndex() != -1)
        {
            string version = this.m_characterMap.GetGlyphName(headNameTable.GetFirstIndex());
            string major, minor;
            int imajor, iminor;
            float revision;
            // A version string that parses as an invariant-culture float sets the revision
            // directly, so 1.5 gives 1.5. Otherwise the fallback pattern's major and minor digits
            // are joined.
            if (float.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out revision))
            {
                dataToWrite.GetTableDirectory().GetHeadTable().SetFontRevision(revision);
            }
            else
            {
                matcher = m_versionMatchRegex.Match(version);
                if (matcher.Success)
                {
                    major = matcher.Groups[StringTable.GetString(1523056483)].Value;
                    minor = matcher.Groups[StringTable.GetString(1523056471)].Value;

                    if (!string.IsNullOrEmpty(major) && !string.IsNullOrEmpty(minor))
                    {
                        imajor = Convert.ToInt32(major);
                        iminor = Convert.ToInt32(minor);
                        // Major 2 and minor 05 give 2 + 5 / 100 = 2.05, because the minor part is
                        // scaled by its digit count, which keeps leading zeros meaningful.
                        dataToWrite.GetTableDirectory().GetHeadTable().SetFontRevision(imajor + (this.ToFraction(iminor, minor.Length)));
                    }
                }
            }
        }

        // Bit 12 of the head flags is set on every build, whatever the version result.
        dataToWrite.GetTableDirectory().GetHeadTable().SetFlags((ushort)MathHelpers.SetBit(dataToWrite.GetTableDirectory().GetHeadTable().GetFlags(), 12));

        dataToWrite.GetTableDirectory().GetHeadTable().SetIndexToLocFormat(2);
    }

    private float ToFraction(int dataToWrite, int digits)
    {
        // Divides by 10 once per digit: ToFraction(5, 2) gives 0.05 and ToFraction(25, 2) gives
        // 0.25. Zero digits return the value unchanged.
        float result = dataToWrite;
        for (int i = 0; i < digits; i++)
        {
            result /= 10F;
        }

        return result;
    }
}
