/*
 * Reads and writes the optional part of an EMF+ pen, whose presence is driven by a flags bitmask
 * supplied by the caller. Both methods walk the same thirteen flags in the same order, so the
 * order of the blocks here is the byte layout. Changing one side without the other breaks
 * round-tripping. Fields whose flag is clear are neither read nor written; on read they keep the
 * defaults of a new EmfPlusPenOptionalData.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class PenSerializer2
{
    /// <summary>
    /// Consumes only the bytes for flags that are set. The caller must pass the same flags that
    /// were used when the data was written.
    /// </summary>
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenOptionalData ReadPenOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPenDataFlags flags, System.IO.BinaryReader reader)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenOptionalData data = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenOptionalData();
        if ((flags & EmfPlusPenDataFlags.PenDataTransform) > 0)
        {
            // When present, the transform matrix comes first and is parsed by MatrixIO2.
            data.TransformMatrix = MatrixIO2.ReadMatrix(reader);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataStartCap) > 0)
        {
            // Enum fields are stored as 32-bit integers and cast straight to the enum, so an
            // unknown number is kept as it is rather than rejected.
            data.StartCap = (EmfPlusLineCapType)reader.ReadInt32();
        }

        if ((flags & EmfPlusPenDataFlags.PenDataEndCap) > 0)
        {
            data.EndCap = (EmfPlusLineCapType)reader.ReadInt32();
        }

        if ((flags & EmfPlusPenDataFlags.PenDataJoin) > 0)
        {
            data.Join = (EmfPlusLineJoinType)reader.ReadInt32();
        }

        if ((flags & EmfPlusPenDataFlags.PenDataMiterLimit) > 0)
        {
            // The miter limit is read as a 32-bit float and capped at 1000, so a stored 5000
            // reads back as 1000.
            data.MiterLimit = reader.ReadSingle();
            data.MiterLimit = Math.Min(data.MiterLimit, 1000f);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataLineStyle) > 0)
        {
            data.LineStyle = (EmfPlusLineStyle)reader.ReadInt32();
        }

        if ((flags & EmfPlusPenDataFlags.PenDataDashedLineCap) > 0)
        {
            data.DashedLineCapType = (EmfPlusDashedLineCapType)reader.ReadInt32();
        }

        if ((flags & EmfPlusPenDataFlags.PenDataDashedLineOffset) > 0)
        {
            // The dash offset is a raw 32-bit float with no clamping, unlike the miter limit.
            data.DashOffset = reader.ReadSingle();
        }

        if ((flags & EmfPlusPenDataFlags.PenDataDashedLine) > 0)
        {
            // Variable-length parts, namely the dash pattern, compound line and custom caps, are
            // parsed by their own serializers.
            data.DashedLineData = EmfPlusDashedLineSerializer.ReadDashedLineData(reader);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataNonCenter) > 0)
        {
            data.PenAlignment = (EmfPlusPenAlignment)reader.ReadInt32();
        }

        if ((flags & EmfPlusPenDataFlags.PenDataCompoundLine) > 0)
        {
            data.CompoundLineData = EmfPlusCompoundLineDataSerializer.ReadCompoundLineData(reader);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataCustomStartCap) > 0)
        {
            data.CustomStartCapData = EmfPlusCustomStartCapSerializer.ReadCustomStartCapData(reader);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataCustomEndCap) > 0)
        {
            data.CustomEndCapData = CustomEndCapCodec.ReadCustomEndCap(reader);
        }

        return data;
    }

    /// <summary>
    /// Writes nothing for clear flags, so data members for those flags are ignored. The flags must
    /// match what the reader will later be given.
    /// </summary>
    public static void WritePenOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenOptionalData data, SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPenDataFlags flags, System.IO.BinaryWriter writer)
    {
        if ((flags & EmfPlusPenDataFlags.PenDataTransform) > 0)
        {
            MatrixIO2.WriteMatrix(data.TransformMatrix, writer);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataStartCap) > 0)
        {
            // Enums are written as their 32-bit integer value, matching the casts on read.
            writer.Write((int)data.StartCap);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataEndCap) > 0)
        {
            writer.Write((int)data.EndCap);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataJoin) > 0)
        {
            writer.Write((int)data.Join);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataMiterLimit) > 0)
        {
            // The miter limit is written as a 32-bit float. The 1000 cap applies only on read.
            writer.Write((float)data.MiterLimit);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataLineStyle) > 0)
        {
            writer.Write((int)data.LineStyle);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataDashedLineCap) > 0)
        {
            writer.Write((int)data.DashedLineCapType);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataDashedLineOffset) > 0)
        {
            writer.Write((float)data.DashOffset);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataDashedLine) > 0)
        {
            EmfPlusDashedLineSerializer.WriteDashedLineData(data.DashedLineData, writer);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataNonCenter) > 0)
        {
            writer.Write((int)data.PenAlignment);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataCompoundLine) > 0)
        {
            EmfPlusCompoundLineDataSerializer.WriteCompoundLineData(data.CompoundLineData, writer);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataCustomStartCap) > 0)
        {
            EmfPlusCustomStartCapSerializer.WriteCustomStartCapData(data.CustomStartCapData, writer);
        }

        if ((flags & EmfPlusPenDataFlags.PenDataCustomEndCap) > 0)
        {
            CustomEndCapCodec.WriteCustomEndCap(data.CustomEndCapData, writer);
        }
    }
}
