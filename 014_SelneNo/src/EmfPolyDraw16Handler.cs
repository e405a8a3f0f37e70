/*
 * Reads and writes the EMF PolyDraw16 record. Its fields are the bounds rectangle, a point count,
 * that many points, and then one type byte per point. ReadRecord replaces the generic record
 * passed by reference with the parsed EmfPolyDraw16. WriteRecord writes the fields back in the
 * same order and takes the count from the point array.
 */
#pragma warning disable
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

sealed class EmfPolyDraw16Handler : EmfRecordHandlerBase
	{
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
		{
		EmfPolyDraw16 emfPolyDraw = new EmfPolyDraw16(record);
		emfPolyDraw.Bounds = RectangleIO.ReadRectangle(reader);
		int count = reader.ReadInt32();
		// The declared count is capped by what the record size can hold: 28 bytes precede the
		// point data and each entry is counted as 5 bytes. For example, Size 48 allows (48 - 28) /
		// 5 = 4 entries.
		int maxCount = (emfPolyDraw.Size - 28) / 5;
		count = Math.Min(count, maxCount);
		emfPolyDraw.APoints = PointIO.ReadPoints(count, reader);
		emfPolyDraw.AbTypes = EmfPolyDraw16Handler.ReadPointTypes(count, reader);
		record = emfPolyDraw;
		return true;
		}

	public static EmfPointEnum[] ReadPointTypes(int count, BinaryReader reader)
		{
		EmfPointEnum[] array = new EmfPointEnum[count];
		int index = 0;
		while (index < count)
			{
			byte b = reader.ReadByte();
			array[index] = (EmfPointEnum)b;
			index++;
			}
		return array;
		}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
		{
		EmfPolyDraw16 emfPolyDraw = record as EmfPolyDraw16;
		RectangleIO.WriteRectangle(writer, emfPolyDraw.Bounds);
		writer.Write(emfPolyDraw.APoints.Length);
		PointIO.WritePoints(writer, emfPolyDraw.APoints);
		// Each point type is written as one raw byte, matching ReadPointTypes.
		byte[] array = new byte[emfPolyDraw.AbTypes.Length];
		for (int i = 0; i < array.Length; i++)
			{
			array[i] = (byte)emfPolyDraw.AbTypes[i];
			}
		writer.Write(array, 0, array.Length);
		}
	}
