/*
 * Fills a CmxOutline from shared cache tables. Encode reads a 16-bit outline attribute index, and
 * ApplyAttributes uses the indices in that record to resolve pen, line pattern, color, dash and
 * arrow entries. EncodeWithQuality does the same only when fill is 1 and otherwise reads nothing.
 * EncodeWithTag just pushes the outline onto the writer's context.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxOutlineHandler : IEncoder<CmxOutline>
{
    public CmxOutlineHandler()
    {
    }

    public void Encode(StreamFilterState reader, CmxOutline p)
    {
        ushort attr = reader.GetReader().ReadUInt16();
        ApplyAttributes(p, reader, attr);
    }

    public void EncodeWithQuality(StreamFilterState reader, CmxOutline p, byte fill, int position)
    {
        if (fill == 1)
        {
            ushort attr = reader.GetReader().ReadUInt16();
            ApplyAttributes(p, reader, attr);
        }
    }

    public void EncodeWithTag(StreamFilterState writer, CmxOutline p, ushort index)
    {
        writer.GetContext().PushFill(p);
    }

    private void ApplyAttributes(CmxOutline outline, StreamFilterState reader, int index)
    {
        var outlineAttributes = reader.GetCache().GetOutlineAttributes()[index];
        var outlinePen = reader.GetCache().GetOutlinePens()[outlineAttributes.GetFifthWord()];
        var linePattern = reader.GetCache().GetLinePatterns()[outlineAttributes.GetFirstWord()];
        var outlineColor = reader.GetCache().GetColors()[outlineAttributes.GetThirdWord()];
        var stroke = reader.GetCache().GetLineDashes()[outlineAttributes.GetSixthWord()];
        var lineArrows = reader.GetCache().GetOutlineStyles()[outlineAttributes.GetFourthWord()];

        outline.LineType = (LineTypes)linePattern.GetFirstValue();
        outline.CapsType = (CapsTypes)(linePattern.GetSecondValue() & 0x0F);
        // The second pattern value packs two fields, caps in the low nibble and joins in the high
        // nibble, so 0x21 gives caps 1 and join 2.
        outline.JoinType = (JoinTypes)((linePattern.GetSecondValue() & 0xF0) >> 4);

        outline.Color = outlineColor;

        float width, height;
        MatrixExtensions2.GetScale(outlinePen.GetMatrix(), out width, out height);

        // Width is the pen's GetAngle() value scaled by the mean of the matrix's two scale
        // factors: 0.5 with scales 2 and 4 gives 1.5.
        var realRadius = outlinePen.GetAngle() * (width + height) / 2f;
        outline.LineWidth = realRadius;

        // A zero height would divide by zero, so the ratio falls back to 1 before the pen's own
        // scale is applied.
        if (height != 0)
        {
            outline.Stretch = width / height;
        }
        else
        {
            outline.Stretch = 1;
        }

        outline.Stretch *= outlinePen.GetScale();
        outline.Angle = outlinePen.GetOffset();
        outline.Stroke = stroke;

        // Index 0 means no arrowhead, so only positive indices are looked up.
        if (lineArrows.GetFirst() > 0)
        {
            outline.StartArrowhead = reader.GetCache().GetLineStyleArrowheads()[lineArrows.GetFirst()];
        }
        if (lineArrows.GetSecond() > 0)
        {
            outline.EndArrowhead = reader.GetCache().GetLineStyleArrowheads()[lineArrows.GetSecond()];
        }
    }
}
