/*
 * Fills a CmxOutline from shared tables held in the context buffer. A 16-bit index read from the
 * active stream picks an outline record, and that record's sub-indices pick a line style, pen,
 * color, dash pattern and arrowhead pair, which are decoded into the outline's properties.
 * WriteWithTag does not read the stream; it hands the outline to the context options.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxOutlineReader : IRecordWriter<CmxOutline>
{
    public void Write(NestedStreamContext context, CmxOutline outline)
    {
        ushort index = context.GetActiveWriter().ReadUInt16();
        ReadOutline(outline, context, index);
    }

    /// <summary>
    /// The index is read only when kind is 1; for any other kind nothing is consumed from the
    /// stream and the outline stays as it was. The size argument is not used.
    /// </summary>
    public void WriteWithHeader(NestedStreamContext context, CmxOutline outline, byte kind, int size)
    {
        if (kind == 1)
        {
            ushort index = context.GetActiveWriter().ReadUInt16();
            ReadOutline(outline, context, index);
        }
    }

    /// <summary>
    /// The tag is ignored; the outline is only registered with the context options.
    /// </summary>
    public void WriteWithTag(NestedStreamContext context, CmxOutline outline, ushort tag)
    {
        context.GetOptions().SetOutline(outline);
    }

    private void ReadOutline(CmxOutline outline, NestedStreamContext context, int index)
    {
        RecordEntry2 entry = context.GetBuffer().GetOutlineRecords()[index];
        BytePair2 lineStyle = context.GetBuffer().GetLineStyles()[entry.GetLineStyleIndex()];
        TransformState2 pen = context.GetBuffer().GetPens()[entry.GetPenIndex()];
        CmxColor color = context.GetBuffer().GetColors()[entry.GetColorIndex()];
        int[] dotDash = context.GetBuffer().GetDotDashes()[entry.GetDotDashIndex()];
        ShortPair arrows = context.GetBuffer().GetArrowheadPairs()[entry.GetArrowheadPairIndex()];

        outline.LineType = (LineTypes)lineStyle.GetFirst();
        // The second style byte packs two fields: the low four bits give the cap type and the high
        // four bits the join type, so 0x21 gives cap 1 and join 2.
        outline.CapsType = (CapsTypes)(lineStyle.GetSecond() & 15);
        outline.JoinType = (JoinTypes)((lineStyle.GetSecond() & 240) >> 4);
        outline.Color = color;

        float scaleX;
        float scaleY;
        MatrixHelper2.GetScale(pen.GetTransform(), out scaleX, out scaleY);
        // Width is the pen's X value times the mean of the two matrix scales, so scales 2 and 1
        // with X 0.5 give 0.5 * 3 / 2 = 0.75.
        outline.LineWidth = pen.GetPositionX() * (scaleX + scaleY) / 2f;
        // A zero Y scale would divide by zero, so stretch falls back to 1 before the pen's Y
        // factor is applied.
        if (scaleY != 0f)
        {
            outline.Stretch = scaleX / scaleY;
        }
        else
        {
            outline.Stretch = 1f;
        }

        outline.Stretch *= pen.GetPositionY();
        outline.Angle = pen.GetRotation();
        outline.Stroke = dotDash;

        // Index 0 means no arrowhead, so the outline keeps whatever start arrowhead it already
        // had.
        if (arrows.GetFirst() > 0)
        {
            outline.StartArrowhead = context.GetBuffer().GetArrowheads()[arrows.GetFirst()];
        }

        if (arrows.GetSecond() > 0)
        {
            outline.EndArrowhead = context.GetBuffer().GetArrowheads()[arrows.GetSecond()];
        }
    }
}
