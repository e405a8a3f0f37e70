/*
 * Reads and writes EMF+ path-gradient brush data in one fixed field order: flags, wrap mode,
 * centre colour, centre point, surrounding-colour count and colours, boundary data, and optional
 * data. The BrushDataPath flag decides whether the boundary is a path or a point list. The flags
 * also decide whether optional data follows. Both methods use the same flag tests, so a written
 * brush reads back in the same layout.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class PathGradientBrushSerializer
{
	public static EmfPlusPathGradientBrushData ReadBrushData(BinaryReader reader)
	{
		EmfPlusPathGradientBrushData Value = new EmfPlusPathGradientBrushData();
		Value.BrushDataFlags = (EmfPlusBrushDataFlags)reader.ReadInt32();
		Value.WrapMode = (EmfPlusWrapMode)reader.ReadInt32();
		Value.CenterArgb32Color = Int32IO.ReadInt(reader);
		Value.CenterPointF = PointFSerializer.ReadPointF(reader);
		int Info = reader.ReadInt32();
		// Each colour takes 4 bytes, and the product is computed as a long so a huge count cannot
		// overflow. For example, 10 colours with 36 bytes left need 40 and throw.
		if (Info < 0 || (reader.BaseStream.CanSeek && (long)Info * 4L > reader.BaseStream.Length - reader.BaseStream.Position))
		{
			throw new EmfException("Surrounding color count is out of range: " + Info);
		}
		Value.SurroundingArgb32Colors = Int32IO.ReadIntArray(Info, reader);
		EmfPlusBoundaryBase boundary;
		if ((Value.BrushDataFlags & EmfPlusBrushDataFlags.BrushDataPath) == EmfPlusBrushDataFlags.BrushDataPath)
		{
			boundary = BoundaryPathSerializer.ReadBoundaryPathData(reader);
		}
		else
		{
			boundary = BoundaryPointDataIO.ReadBoundaryPointData(reader);
		}
		Value.BoundaryData = boundary;
		if (BrushOptionalDataCodec.HasOptionalData(Value.BrushDataFlags))
		{
			Value.OptionalData = BrushOptionalDataCodec.ReadOptionalData(Value.BrushDataFlags, reader);
		}
		return Value;
	}

	public static void WriteBrushData(EmfPlusPathGradientBrushData data, BinaryWriter writer, RecordWriteContext context)
	{
		writer.Write((int)data.BrushDataFlags);
		writer.Write((int)data.WrapMode);
		Int32IO.WriteInt(data.CenterArgb32Color, writer);
		PointFSerializer.WritePointF(data.CenterPointF, writer);
		// The count is taken from the array length, which keeps it consistent with the colours
		// written after it.
		writer.Write(data.SurroundingArgb32Colors.Length);
		Int32IO.WriteIntArray(data.SurroundingArgb32Colors, writer);
		if ((data.BrushDataFlags & EmfPlusBrushDataFlags.BrushDataPath) == EmfPlusBrushDataFlags.BrushDataPath)
		{
			// The `as` cast yields null if BoundaryData's actual type does not match the flag, so
			// the boundary object must agree with BrushDataPath.
			BoundaryPathSerializer.WriteBoundaryPathData(data.BoundaryData as EmfPlusBoundaryPathData, writer);
		}
		else
		{
			BoundaryPointDataIO.WriteBoundaryPointData(data.BoundaryData as EmfPlusBoundaryPointData, writer);
		}
		if (BrushOptionalDataCodec.HasOptionalData(data.BrushDataFlags))
		{
			BrushOptionalDataCodec.WriteOptionalData(data.OptionalData, data.BrushDataFlags, writer);
		}
	}
}
