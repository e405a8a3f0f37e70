/*
 * Builds, for every input glyph, an outline glyph with the same position, width and height. For
 * each point of each contour, the outline gets a two-point segment that runs from a copy of the
 * point to a second copy translated by −offset. The result holds one outline per input glyph, in
 * input order.
 */
using System.Collections.Generic;

/// <summary>
/// Builds outlines made of segments that join each point with its copy moved by an offset.
/// </summary>
internal sealed class OffsetPathBuilder : PathBuilderBase
{
    public OffsetPathBuilder()
    {
    }

    public override Glyph2[] CreateOffsetPaths(Glyph2[] glyphs, float offset, NodeWriter2 writer, FillSource2 fillSource, int capacity)
    {
        // capacity only sets the list's initial size; the result always has glyphs.Length entries.
        List<Glyph2> result = new List<Glyph2>(capacity);
        Glyph2[] outlines = new Glyph2[glyphs.Length];

        for (int i = 0; i < glyphs.Length; i++)
        {
            Glyph2 glyph = glyphs[i];
            Glyph2 outline = new Glyph2(new Brush2(), FillMode2.Outline, glyph.GetPosition(), glyph.GetWidth(), glyph.GetHeight());

            for (int j = 0; j < glyph.GetCount(); j++)
            {
                Contour contour = glyph[j];
                for (int k = 0; k < contour.GetCount(); k++)
                {
                    // The point is cloned so translating the end point does not move the source
                    // glyph's point.
                    ChangeSet start = (ChangeSet)contour[k].Clone();
                    ChangeSet end = (ChangeSet)start.Clone();
                    // Example: with offset 2, each segment runs from the point to its copy
                    // translated by −2.
                    end.Translate(-offset);

                    Contour segment = new Contour();
                    segment.Add(start);
                    segment.Add(end);
                    outline.Add(segment);
                }
            }

            outlines[i] = outline;
        }

        result.AddRange(outlines);
        return result.ToArray();
    }
}
