using System;

/// <summary>
/// Writes a pen body record's optional fields, each only when its flag is set in the mask given at
/// construction.
/// </summary>
internal sealed class FieldMaskWriter : ComponentSerializer
{
    /// <summary>
    /// The stream carries no marker of which fields are present, so a reader must use the same
    /// mask.
    /// </summary>
    private readonly PenDataFlags writeSrc;

    internal FieldMaskWriter(PenDataFlags writeSrc)
    {
        this.writeSrc = writeSrc;
    }

    override internal void Serialize(RecordBase chunkData, System.IO.BinaryWriter bw)
    {
        // Any record of another type throws InvalidCastException here.
        var data = (PenBodyRecord)chunkData;

        // Fields go out in this fixed order, which a reader must follow. For example, a mask
        // holding only StartCap and Join writes eight bytes: two Int32 values.
        if ((this.writeSrc & PenDataFlags.Transform) > 0)
        {
            new BrushHeaderWriter().Serialize(data.GetTransform(), bw);
        }

        if ((this.writeSrc & PenDataFlags.StartCap) > 0)
        {
            // Enum values are written as four-byte Int32 values.
            bw.Write((Int32)data.GetStartCap());
        }

        if ((this.writeSrc & PenDataFlags.EndCap) > 0)
        {
            bw.Write((Int32)data.GetEndCap());
        }

        if ((this.writeSrc & PenDataFlags.Join) > 0)
        {
            bw.Write((Int32)data.GetJoin());
        }

        if ((this.writeSrc & PenDataFlags.MiterLimit) > 0)
        {
            bw.Write(data.GetMiterLimit());
        }

        if ((this.writeSrc & PenDataFlags.LineStyle) > 0)
        {
            bw.Write((Int32)data.GetLineStyle());
        }

        if ((this.writeSrc & PenDataFlags.DashedLineCap) > 0)
        {
            bw.Write((Int32)data.GetDashedLineCap());
        }

        if ((this.writeSrc & PenDataFlags.DashedLineOffset) > 0)
        {
            bw.Write(data.GetDashedLineOffset());
        }

        if ((this.writeSrc & PenDataFlags.DashedLine) > 0)
        {
            // Nested values go to helper writers on the same stream, so their bytes sit inline
            // between the neighbouring fields.
            new ListWriter().Serialize(data.GetDashedLine(), bw);
        }

        if ((this.writeSrc & PenDataFlags.NonCenter) > 0)
        {
            bw.Write((Int32)data.GetAlignment());
        }

        if ((this.writeSrc & PenDataFlags.CompoundLine) > 0)
        {
            new ChildWriter().Serialize(data.GetCompoundLine(), bw);
        }

        if ((this.writeSrc & PenDataFlags.CustomStartCap) > 0)
        {
            new ImageDataWriter2().WriteImage(data.GetCustomStartCap(), bw);
        }

        if ((this.writeSrc & PenDataFlags.CustomEndCap) > 0)
        {
            new TrailerWriter().Serialize(data.GetCustomEndCap(), bw);
        }
    }
}
