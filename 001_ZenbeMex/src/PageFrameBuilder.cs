/*
 * Builds an IndexedList of prs frames for a set of glyph indices under given font metrics, once,
 * in the constructor. The other three constructors only derive the metrics and glyph indices
 * through bog and chain to the first. clbu() on the metrics' ejko() chooses the builder: when it
 * is false an Exporter produces the list, and when it is true the frames are built from
 * ColumnBounds. FrameAt reads the list directly, while FrameForGlyph first maps the glyph through
 * clav().agvc.
 */
using System.Drawing;

internal sealed class PageFrameBuilder
{
    private readonly FontMetrics fontMetrics;
    private readonly ByteList glyphs;

    private readonly IndexedList<prs> frames;

    public PageFrameBuilder(FontMetrics metrics, ByteList glyphIndices)
    {
        fontMetrics = metrics;
        glyphs = glyphIndices;
        // fontMetrics and glyphs must be assigned before this call, because BuildFrames reads
        // both.
        frames = BuildFrames();
    }

    public PageFrameBuilder(Font2 font, float size, int glyphIndex)
        : this(bog.akly(font, size), bog.akma(glyphIndex))
    {
    }

    public PageFrameBuilder(FontMetrics metrics, string text)
        : this(metrics, bog.akly(metrics.ejko(), text))
    {
    }

    public PageFrameBuilder(Font2 font, float size, string text)
        : this(bog.akly(font, size), bog.akly(font, text))
    {
    }

    public prs FrameAt(int index)
    {
        return frames[index];
    }

    public prs FrameForGlyph(int glyph)
    {
        return frames[fontMetrics.ejko().clav().agvc(glyph)];
    }

    private IndexedList<prs> BuildFrames()
    {
        if (!fontMetrics.ejko().clbu())
        {
            return BuildFramesWithExporter();
        }

        return BuildFramesFromColumns();
    }

    private IndexedList<prs> BuildFramesFromColumns()
    {
        bog layout = new bog(fontMetrics, glyphs, false, false);
        IndexedList<prs> result = new IndexedList<prs>(glyphs.djhx());
        for (int i = 0; i < glyphs.djhx(); i++)
        {
            int glyph = glyphs[i];
            ColumnBounds bounds = fontMetrics.ejko().clav().agvf(glyph);
            // Glyphs with no ColumnBounds leave their slot unset.
            if (bounds != null)
            {
                RectangleF rect = GeometryConverter.dwxl(layout.aklz(glyph));
                result[glyph] = prs.dlkb(fontMetrics.ejkt(), rect, fontMetrics.ejko().clba(), bounds.cuiz(), bounds.cuja());
            }
        }

        return result;
    }

    private IndexedList<prs> BuildFramesWithExporter()
    {
        Exporter exporter = new Exporter();
        IndexedList<prs> result = exporter.epgp(fontMetrics.ejko(), glyphs);
        foreach (prs item in result.abeh())
        {
            item.dlkb(fontMetrics.ejkt());
        }

        return result;
    }
}
