/// <summary>
/// Writes a font's metrics and glyph outlines as named elements and attributes through a
/// TaggedWriter, using the source's writer when none is given. WriteFull writes the font key, the
/// scaled metrics and a formatted origin, then lists every cached glyph with its code, scaled
/// advance and vertically flipped outline path. WriteSummary lists only the per-glyph entries,
/// keyed by the font key and glyph number, with outlines left unflipped. Glyph 32 gets a fixed
/// string instead of a path. ComputeRatio scales a value by 1024 divided by font.clba before
/// PointConverter.dosp, so 500 with a clba of 2048 gives 250. Each brdo call with a name is paired
/// with an argument-free brdo call.
/// </summary>
internal sealed class ReportWriter2 : ResourceWriterBase
{
    private readonly TaggedWriter writer;

    public ReportWriter2(DocumentSource2 source, TaggedWriter writer)
        : base(source)
    {
        this.writer = writer ?? source.enlz();
    }

    public void WriteFull(CharacterMapper mapper)
    {
        Font2 font = mapper.FontSource();
        string fontKey = this.cevm().dftk(font);
        this.writer.brdo(StringTable.cgza(1247037734));
        this.writer.brdp(StringTable.cgza(1247139446), fontKey);
        this.writer.brdp(StringTable.cgza(1247208190), ComputeRatio(font.clbq(), font).ToString());
        this.writer.brdo(StringTable.cgza(1247208172));
        CompositeKey origin = ((font.clcx() != null) ? ColorFormatter.dkcw(font) : ColorFormatter.dkcw(font.clap(), font.claw()));
        jjo buffer = new jjo();
        FormatHelper.agab(this.writer, origin, buffer);
        this.writer.brdm(StringTable.cgza(1247103895), buffer.ToString(), string.Empty);
        this.writer.brdp(StringTable.cgza(1247208156), StringTable.cgza(1247208129));
        this.writer.brdp(StringTable.cgza(1247208125), ComputeRatio(font.clbt(), font).ToString());
        this.writer.brdp(StringTable.cgza(1247208108), ComputeRatio(font.clbn(), font).ToString());
        this.writer.brdp(StringTable.cgza(1247208093), ComputeRatio(font.clbb(), font).ToString());
        this.writer.brdp(StringTable.cgza(1247208072), ComputeRatio(font.clbc(), font).ToString());
        this.writer.brdo(StringTable.cgza(1247208058));
        this.writer.brdo(StringTable.cgza(1247208046));
        this.writer.brdp(StringTable.cgza(1247144043), font.clar());
        this.writer.brdo();
        this.writer.brdo();
        this.writer.brdo();
        this.WriteGlyphs(mapper, false);
        this.writer.brdo();
    }

    public void WriteSummary(CharacterMapper mapper)
    {
        this.WriteGlyphs(mapper, true);
    }

    public static int ComputeRatio(int value, Font2 font)
    {
        return PointConverter.dosp(value * 1024f / font.clba());
    }

    private void WriteGlyphs(CharacterMapper mapper, bool summary)
    {
        Font2 font = mapper.FontSource();
        bog outlines = new bog(mapper, 20480f, false, false);
        bvp pathFormatter = new bvp(true);
        string fontKey = this.cevm().dftk(font);
        if (!summary)
        {
            this.writer.brdo(StringTable.cgza(1247208017));
            this.writer.brdp(StringTable.cgza(1247024257), pathFormatter.amog(GetGlyphPath(outlines, font.clav().agva().cuix(), true)));
            this.writer.brdo();
        }

        for (int i = 0; i < mapper.GetGlyphCache().afbu(); i++)
        {
            int num = mapper.GetGlyphCache().afbn(i);
            if (summary)
            {
                this.writer.brdo(StringTable.cgza(1247105220));
                this.writer.brdp(StringTable.cgza(1247139446), string.Format(StringTable.cgza(1247208005), fontKey, num));
            }
            else
            {
                this.writer.brdo(StringTable.cgza(1247207991));
                this.writer.brdp(StringTable.cgza(1247207971), TextEscaper.bnck(num));
                this.writer.brdp(StringTable.cgza(1247208190), ComputeRatio(font.clav().agvb(num).cuiz(), font).ToString());
            }

            this.writer.brdp(StringTable.cgza(1247024257), (num == 32) ? StringTable.cgza(1247207965) : pathFormatter.amog(GetGlyphPath(outlines, num, !summary)));
            this.writer.brdo();
        }
    }

    private static PathGroup GetGlyphPath(bog outlines, int glyph, bool flip)
    {
        PathGroup path = outlines.akly(glyph);
        if (flip)
        {
            path.cmcr(new TransformMatrix(1f, 0f, 0f, -1f, 0f, 0f));
        }

        return path;
    }
}
