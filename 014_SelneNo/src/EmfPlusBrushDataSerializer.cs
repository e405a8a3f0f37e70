/*
 * Reads and writes path-gradient brush data in one fixed field order: flags, wrap mode, center
 * colour and point, surrounding colour count and array, a boundary whose form the BrushDataPath
 * flag selects, then optional fields when the flags call for them. The write method mirrors the
 * read order step for step, so both must change together to keep round trips intact.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusBrushDataSerializer
{
    public static EmfPlusPathGradientBrushData ReadPathGradientBrushData(BinaryReader reader)
    {
        var data = new EmfPlusPathGradientBrushData();

        data.BrushDataFlags = (EmfPlusBrushDataFlags) reader.ReadInt32();
        data.WrapMode = (EmfPlusWrapMode) reader.ReadInt32();

        data.CenterArgb32Color = BinaryIntIO.ReadInt(reader);
        data.CenterPointF = PointFSerializer.ReadPointF(reader);

        int colorsCount = reader.ReadInt32();
        if (colorsCount < 0)
            throw new InvalidDataException();
        Stream baseStream = reader.BaseStream;
        // On a seekable stream the count is rejected when the remaining bytes cannot hold that
        // many 4-byte colours; for example 10 bytes left allows at most 2 colours, so a count of 3
        // throws before any array is read.
        if (baseStream.CanSeek && colorsCount > (baseStream.Length - baseStream.Position) / 4)
            throw new EndOfStreamException();
        data.SurroundingArgb32Colors = BinaryIntIO.ReadIntArray(colorsCount, reader);

        EmfPlusBoundaryBase boundaryData;
        if ((data.BrushDataFlags & EmfPlusBrushDataFlags.BrushDataPath) == EmfPlusBrushDataFlags.BrushDataPath)
            boundaryData = EmfPlusBoundaryPathSerializer.ReadBoundaryPath(reader);
        else
            boundaryData = EmfPlusBoundaryPointDataHelper.ReadBoundaryPointData(reader);

        data.BoundaryData = boundaryData;

        if (PathGradientBrushSerializer.HasOptionalFields(data.BrushDataFlags))
            data.OptionalData = PathGradientBrushSerializer.ReadOptionalData(data.BrushDataFlags, reader);

        return data;
    }

    public static void WritePathGradientBrushData(EmfPlusPathGradientBrushData data, BinaryWriter bw, ConfigHolder config)
    {
        bw.Write((int) data.BrushDataFlags);
        bw.Write((int) data.WrapMode);

        BinaryIntIO.WriteInt(data.CenterArgb32Color, bw);
        PointFSerializer.WritePointF(data.CenterPointF, bw);

        bw.Write(data.SurroundingArgb32Colors.Length);
        BinaryIntIO.WriteIntArray(data.SurroundingArgb32Colors, bw);

        // The flag, not the runtime type of BoundaryData, picks the writer; the as cast yields
        // null when the two disagree.
        if ((data.BrushDataFlags & EmfPlusBrushDataFlags.BrushDataPath) == EmfPlusBrushDataFlags.BrushDataPath)
            EmfPlusBoundaryPathSerializer.WriteBoundaryPath(data.BoundaryData as EmfPlusBoundaryPathData, bw);
        else
            EmfPlusBoundaryPointDataHelper.WriteBoundaryPointData(data.BoundaryData as EmfPlusBoundaryPointData, bw);

        if (PathGradientBrushSerializer.HasOptionalFields(data.BrushDataFlags))
            PathGradientBrushSerializer.WriteOptionalData(data.OptionalData, data.BrushDataFlags, bw);
    }
}
