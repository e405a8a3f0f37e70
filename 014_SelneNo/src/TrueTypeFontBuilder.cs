/*
 * Emits a font resource in three parts: a dictionary that references a descriptor section and a
 * font-file stream, then the descriptor, then the stream. The GlyphIndexMapper records characters
 * and their glyph indices. AddTextGlyphs feeds it text, BuildWidthMap turns its entries into a
 * width array, and WriteCharMappings writes the inverted glyph-to-code pairs into the font-file
 * stream.
 */
using System.IO;
using System.Text;

internal sealed class TrueTypeFontBuilder : FontResource
{
    private readonly EnvironmentInfoSection descriptor;

    private readonly EncodedStreamWriter fontFile;

    private readonly GlyphIndexMapper glyphMapper;

    public TrueTypeFontBuilder(RenderContext2 context, System.Drawing.FontStyle style, FontDescriptor2 font, FontCategory category, FontFlags flags)
        : base(context, style, font, category)
    {
        this.descriptor = new EnvironmentInfoSection(context, this);
        this.fontFile = new EncodedStreamWriter(context);
        // The embedded state is set from flag value 4 before glyphMapper is built, because the
        // mapper's arguments read IsEmbedded.
        this.SetEmbedded(DictionaryHelpers.MaskEquals((int)flags, 4));
        this.name = this.BuildName();
        // The third argument is true only for a font that is not embedded when the settings report
        // ModeKind.Default.
        this.glyphMapper = new GlyphIndexMapper(font, this.IsEmbedded(), !this.IsEmbedded() && context.GetSettings().GetMode() == ModeKind.Default);
        // The mapper is queried for 'A' before any text arrives, and the result is discarded.
        this.glyphMapper.GetGlyphIndex('A');
    }

    internal bool AddTextGlyphs(string text, ActionTarget target)
    {
        bool hasMissingGlyphs = false;
        for (int i = 0; i < text.Length; i++)
        {
            char character = text[i];
            int glyphIndex = this.glyphMapper.GetGlyphIndex(character);
            // A non-negative index is added to the target, and an index of 0 or below marks a
            // missing glyph. Index 0 is therefore both added and reported missing, while a
            // negative index is only reported.
            if (glyphIndex >= 0)
            {
                target.AddGlyph(glyphIndex);
            }

            if (glyphIndex <= 0)
            {
                hasMissingGlyphs = true;
            }
        }

        return hasMissingGlyphs;
    }

    public override void WriteContent(Stream stream)
    {
        this.glyphMapper.Save(stream, false, this.IsEmbedded());
    }

    internal string BuildWidthMap(int defaultWidth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append('[');
        for (int i = 0; i < this.glyphMapper.GetCharToIndexMap().GetCount(); i++)
        {
            char character = (char)this.glyphMapper.GetCharToIndexMap().GetKey(i);
            int glyphIndex = (int)this.glyphMapper.GetCharToIndexMap().GetValue(i);
            // Metrics are looked up by character, while the written entry uses the glyph index
            // from the map.
            GlyphMetrics2 metrics = this.fontData.Glyphs.GetGlyph(character);
            // Only widths that differ from defaultWidth are written, as index[width] with no
            // separator. Glyph 5 at width 600 against a default of 500 gives "[5[600]]".
            int width = this.ScaleToEm(metrics.AdvanceWidth);
            if (width != defaultWidth)
            {
                builder.Append(ValueConverter2.ToInvariantString(glyphIndex));
                builder.Append('[');
                builder.Append(ValueConverter2.ToInvariantString(width));
                builder.Append(']');
            }
        }

        builder.Append(']');
        return builder.ToString();
    }

    public override void Write(IndexWriter writer)
    {
        // The dictionary refers to the descriptor and the font file by index, and both are written
        // after it here.
        this.WriteDictionary(writer);
        this.descriptor.Write(writer);
        this.WriteFontFile(writer);
    }

    protected override string BuildLabel()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append('F');
        string text = string.Format(StringDecoder.DecodeString(312807417), this.GetIndex());
        for (int i = 0; i < text.Length; i++)
        {
            // Shifting each character by 17 turns digits '0'..'9' into 'A'..'J', so formatted text
            // "12" gives the label "FBC".
            builder.Append((char)(text[i] + 17));
        }

        return builder.ToString();
    }

    private void WriteDictionary(IndexWriter writer)
    {
        // Writes this object's entry header, then a dictionary of decoded keys; the last two
        // values point at the descriptor and font-file objects through their index descriptions.
        writer.WriteEntry(this);
        writer.BeginDictionary();
        writer.WriteKeyValue(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312833202));
        writer.WriteKeyValue(StringDecoder.DecodeString(312833024), StringDecoder.DecodeString(312807306));
        writer.WriteKeyValue(StringDecoder.DecodeString(312806737), StringDecoder.DecodeString(312807327));
        writer.WriteKeyValue(StringDecoder.DecodeString(312834249), string.Format(StringDecoder.DecodeString(312833094), this.name));
        writer.WriteKeyValue(StringDecoder.DecodeString(312807341), string.Format(StringDecoder.DecodeString(312512651), this.descriptor.DescribeIndex()));
        writer.WriteKeyValue(StringDecoder.DecodeString(312807348), this.fontFile.DescribeIndex());
        writer.EndDictionary();
        writer.WriteFooter();
    }

    private void WriteFontFile(IndexWriter writer)
    {
        // Writes a fixed sequence of decoded name lines into the font-file stream, with the
        // glyph-to-code pairs inserted after the thirteenth. The stream is serialized only at the
        // end, through fontFile.Write.
        this.fontFile.WriteName(StringDecoder.DecodeString(312807237));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807288));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807172));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807188));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807201));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807108));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807150));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807162));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807055));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807079));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807089));
        this.fontFile.WriteName(StringDecoder.DecodeString(312806997));
        this.fontFile.WriteName(StringDecoder.DecodeString(312807008));
        this.WriteCharMappings();
        this.fontFile.WriteName(StringDecoder.DecodeString(312806920));
        this.fontFile.WriteName(StringDecoder.DecodeString(312806938));
        this.fontFile.WriteName(StringDecoder.DecodeString(312697376));
        this.fontFile.WriteName(StringDecoder.DecodeString(312697376));
        this.fontFile.Write(writer);
    }

    private void WriteCharMappings()
    {
        FontOptions map = this.BuildIndexToCharMap();
        // The count line comes first, then one formatted pair per map entry, then a closing name
        // line.
        this.fontFile.WriteNameValue(StringDecoder.DecodeString(312807878), ValueConverter2.ToInvariantString(map.GetCount()));
        for (int i = 0; i < map.GetCount(); i++)
        {
            int glyphIndex = map.GetKey(i);
            int code = (int)map.GetValue(i);
            this.fontFile.WriteNameValueFormat(StringDecoder.DecodeString(312807888), ValueConverter2.FormatIntPatternI(glyphIndex), ValueConverter2.FormatIntPatternI(code));
        }

        this.fontFile.WriteName(StringDecoder.DecodeString(312807905));
    }

    private FontOptions BuildIndexToCharMap()
    {
        FontOptions map = new FontOptions();
        for (int i = 0; i < this.glyphMapper.GetCharToIndexMap().GetCount(); i++)
        {
            int code = this.glyphMapper.GetCharToIndexMap().GetKey(i);
            int glyphIndex = (int)this.glyphMapper.GetCharToIndexMap().GetValue(i);
            // Inverts the character map so keys are glyph indices and values are character codes,
            // the form WriteCharMappings writes.
            map[glyphIndex] = code;
        }

        return map;
    }
}
