/*
 * Reads a StyleRecord2 in which each field is present only when its PenDataFlags bit is set in the
 * flags given to the constructor. The checks run in a fixed order, from transform to custom end
 * cap, and each present field is read straight after the previous one, so the stream must follow
 * that order. A clear flag consumes no bytes and leaves that setter uncalled. Structured fields
 * are delegated to another reader on the same BinaryReader.
 */
using System.IO;

internal sealed class FlaggedRecordReader : RecordParserBase
{
    private readonly PenDataFlags flags;

    internal FlaggedRecordReader(PenDataFlags flags)
    {
        this.flags = flags;
    }

    /// <summary>
    /// Example: with only PenDataStartCap and PenDataJoin set, eight bytes are read. The first
    /// Int32 goes to SetStroke and the second to SetFont. Enum casts accept any integer without
    /// checking that it is a defined member.
    /// </summary>
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        StyleRecord2 record = new StyleRecord2();
        if ((flags & PenDataFlags.PenDataTransform) != 0)
        {
            record.SetFill((AffineTransform3)new FloatVectorReader().ReadPayload(reader));
        }

        if ((flags & PenDataFlags.PenDataStartCap) != 0)
        {
            record.SetStroke((LineCapType)reader.ReadInt32());
        }

        if ((flags & PenDataFlags.PenDataEndCap) != 0)
        {
            record.SetShadow((LineCapType)reader.ReadInt32());
        }

        if ((flags & PenDataFlags.PenDataJoin) != 0)
        {
            record.SetFont((LineJoinType)reader.ReadInt32());
        }

        // The miter limit and the dashed line offset are the only fields read directly as 32-bit
        // floats.
        if ((flags & PenDataFlags.PenDataMiterLimit) != 0)
        {
            record.SetOpacity(reader.ReadSingle());
        }

        if ((flags & PenDataFlags.PenDataLineStyle) != 0)
        {
            record.SetAlignment((LineStyle)reader.ReadInt32());
        }

        if ((flags & PenDataFlags.PenDataDashedLineCap) != 0)
        {
            record.SetLayout((LayoutInfo)reader.ReadInt32());
        }

        if ((flags & PenDataFlags.PenDataDashedLineOffset) != 0)
        {
            record.SetSpacing(reader.ReadSingle());
        }

        if ((flags & PenDataFlags.PenDataDashedLine) != 0)
        {
            record.SetClip((ValueSet)new CadObjectReader().ReadPayload(reader));
        }

        if ((flags & PenDataFlags.PenDataNonCenter) != 0)
        {
            record.SetTransform((PenAlignment)reader.ReadInt32());
        }

        if ((flags & PenDataFlags.PenDataCompoundLine) != 0)
        {
            record.SetEffect((FloatVector)new Int32ChunkReader().ReadPayload(reader));
        }

        if ((flags & PenDataFlags.PenDataCustomStartCap) != 0)
        {
            record.SetBorder((ReferenceUintKey)new ObjectDeserializer().ReadPayload(reader));
        }

        if ((flags & PenDataFlags.PenDataCustomEndCap) != 0)
        {
            record.SetMargin((ReferenceRecord2)new GroupEntryReader().ReadPayload(reader));
        }

        return record;
    }
}
