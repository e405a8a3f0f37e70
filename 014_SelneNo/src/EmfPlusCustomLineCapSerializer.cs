/*
 * Reads and writes custom line cap data as a fixed sequence of 32-bit integers, floats and two
 * points, followed by optional data handled according to the flags. The read and write methods
 * have to keep the same field order.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusCustomLineCapSerializer
{
	public static EmfPlusCustomLineCapData ReadCustomLineCapData(BinaryReader reader)
	{
		var data = new EmfPlusCustomLineCapData
		{
			CustomLineCapDataFlags = (EmfPlusCustomLineCapDataFlags)reader.ReadInt32(),
			BaseCap = (EmfPlusLineCapType)reader.ReadInt32(),
			BaseInset = reader.ReadSingle(),
			StrokeStartCap = reader.ReadInt32(),
			StrokeEndCap = reader.ReadInt32(),
			StrokeJoin = (EmfPlusLineJoinType)reader.ReadInt32(),
			StrokeMiterLimit = reader.ReadSingle(),
			WidthScale = reader.ReadSingle(),
			FillHotSpot = PointFSerializer.ReadPointF(reader),
			StrokeHotSpot = PointFSerializer.ReadPointF(reader)		
		};

		// The flags read first are passed in here, so they must already be parsed before the
		// optional data is read.
		data.OptionalData = EmfPlusCustomLineCapSerializer2.ReadOptionalData(data.CustomLineCapDataFlags, reader);

		return data;
	}

	public static void WriteCustomLineCapData(EmfPlusCustomLineCapData data, BinaryWriter writer)
	{
		writer.Write((int)data.CustomLineCapDataFlags);
		writer.Write((int)data.BaseCap);
		writer.Write((float)data.BaseInset);
		// Start and end caps are written as plain ints, matching how they are read.
		writer.Write( data.StrokeStartCap);
		writer.Write( data.StrokeEndCap);
		writer.Write((int)data.StrokeJoin);
		writer.Write((float)data.StrokeMiterLimit);
		writer.Write((float)data.WidthScale);
		PointFSerializer.WritePointF(data.FillHotSpot, writer);
		PointFSerializer.WritePointF(data.StrokeHotSpot, writer);
		EmfPlusCustomLineCapSerializer2.WriteOptionalData(data.OptionalData, data.CustomLineCapDataFlags, writer);
	}
}
