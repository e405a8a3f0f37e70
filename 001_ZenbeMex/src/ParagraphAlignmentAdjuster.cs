/*
 * Spreads a paragraph's extra width across its layout entities to justify it. A kashida calculator
 * is used or a plain text justifier, and its per-chunk segments and glyph groups are re-keyed by
 * layout entity and stored on the paragraph. ApplyShifts then walks the entities in order,
 * accumulating the width each one gains and moving later entities by that amount.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Comparing;

internal static class ParagraphAlignmentAdjuster
{
    internal static void ApplyAlignmentAdjustments(LayoutNode2 paragraph, ParagraphAlignment alignment, int extraWidth)
    {
        // Kashida is used only when the layout settings allow it and the alignment is
        // ArabicLowKashida; otherwise the text justifier does the work.
        bool useKashida = paragraph.GetLayoutSettings().UseKashida() && alignment == ParagraphAlignment.ArabicLowKashida;
        IDictionary<LayoutEntity, IList<SegmentInfo>> segments;
        ParagraphLayoutAdapter adapter = new ParagraphLayoutAdapter(paragraph);
        LayoutOptions4 options = new LayoutOptions4(paragraph.IsRightToLeft());
        ArabicShapingBase shaper;
        if (!useKashida)
            shaper = new TextJustifier(adapter, options);
        else
            shaper = new KashidaAlignmentCalculator(adapter, options);

        // Process must run before ShapeAt, and both before the results are read.
        shaper.Process();
        shaper.ShapeAt(extraWidth);
        IDictionary<Chunk2, IList<SegmentInfo>> chunkSegments = shaper.GetRunGlyphs();
        IDictionary<RunKey, GlyphGroup> glyphGroups = shaper.GetLookupTable();

        segments = new Dictionary<LayoutEntity, IList<SegmentInfo>>();
        foreach (SpacingSource source in chunkSegments.Keys)
        {
            foreach (SegmentInfo segment in chunkSegments[(Chunk2)source])
            {
                LayoutEntity entity;
                int localOffset;
                // Segment keys are resolved to their layout entity and an offset local to it, so
                // that the segments can be grouped per entity.
                source.ResolvePosition(segment.GetKey(), out entity, out localOffset);
                if (!segments.ContainsKey(entity))
                    segments.Add(entity, new List<SegmentInfo>());
                segments[entity].Add(new SegmentInfo(localOffset, segment.GetLength(), segment.GetOffset()));
            }
        }
        paragraph.SetSegments(segments);

        IDictionary<LayoutEntity, GlyphGroup> entityGroups = new Dictionary<LayoutEntity, GlyphGroup>();
        foreach (ShiftTarget target in glyphGroups.Keys)
            entityGroups.Add((LayoutEntity)target.GetEntity(), glyphGroups[(RunKey)target]);

        ApplyShifts(paragraph, segments, entityGroups);
    }

    private static void ApplyShifts(LayoutNode2 paragraph, IDictionary<LayoutEntity, IList<SegmentInfo>> segments, IDictionary<LayoutEntity, GlyphGroup> glyphGroups)
    {
        bool rightToLeft = paragraph.IsRightToLeft();
        int shift = 0;
        // The entity's own segments and glyph group widen the shift before it is placed:
        // right-to-left entities move left by the total including their own growth, and
        // left-to-right ones move right only by the growth of earlier entities. For example, if
        // the first entity grows by 10, it stays in place and the second starts 10 further right.
        for (LayoutEntity entity = paragraph.GetFirstEntity(); entity != null; entity = entity.GetFirstSibling())
        {
            int previousShift = shift;
            if (segments.ContainsKey(entity))
            {
                foreach (SegmentInfo segment in segments[entity])
                {
                    // Each segment adds its length times the converted unit, minus its offset.
                    shift += segment.GetLength() * entity.Document().GetMetrics().ToLayoutUnits(1600);
                    shift -= segment.GetOffset();
                }
            }

            if (glyphGroups.ContainsKey(entity))
            {
                GlyphGroup group = glyphGroups[entity];
                entity.SetCustomSpacing(group.GetWidth());
                shift += group.GetWidth();
            }

            entity.SetLeft(rightToLeft ? entity.Left() - shift : entity.Left() + previousShift);
        }
    }
}
