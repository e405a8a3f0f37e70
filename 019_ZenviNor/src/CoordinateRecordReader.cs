/*
 * Decodes a world-transform record by wrapping the incoming packet header in a
 * WorldTransformRecord, reading two floats from the stream as its X and Y offsets, and handing the
 * record back through the ref header.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadObjects.Solid;
using ZenviNor.FileFormats.Cad.CadObjects.Spline;
using ZenviNor.FileFormats.Cad.CadObjects.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Tables;
using ZenviNor.FileFormats.Cad.CadObjects.Tables.Classes;
using ZenviNor.FileFormats.Cad.CadObjects.Clasees;
using ZenviNor.FileFormats.Cad.CadObjects.HatchEdgePaths;
using ZenviNor.FileFormats.Cad.CadObjects.HatchPatternDefinitionLines;
using System.IO;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.Common.Utils;
using ZenviNor;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Cad.CadEntities;
using ZenviNor.FileFormats.Cad.CadSupportedObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionaries;
using ZenviNor.FileFormats.Cad.CadObjects.Image;

internal sealed class CoordinateRecordReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		WorldTransformRecord record = new WorldTransformRecord(header);
		// The reader is not disposed, so the caller's stream stays open; each ReadSingle consumes
		// four little-endian bytes and throws EndOfStreamException if fewer remain.
		BinaryReader binaryReader = new BinaryReader(stream);
		record.SetOffsetX(binaryReader.ReadSingle());
		record.SetOffsetY(binaryReader.ReadSingle());
		// Replacing the ref argument is how the decoded record reaches the caller; the method
		// reports success on every path that gets this far.
		header = record;
		return true;
	}
}
