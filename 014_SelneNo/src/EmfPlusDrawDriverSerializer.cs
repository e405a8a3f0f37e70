/*
 * Reads and writes the EMF+ DrawDriverString record fields in a fixed order: brush id, option
 * flags, matrix-present value, glyph count, 16-bit glyph codes, glyph positions and an optional
 * transform matrix. Before reading each array, the reader checks its byte size against what the
 * stream has left. The writer emits the same fields in the same order.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class EmfPlusDrawDriverSerializer : EmfPlusRecordSerializer
{
	public override bool ReadRecord(ref EmfPlusRecord emfPlusRecord, BinaryReader reader, EmfPlusObjectState context)
	{
		EmfPlusDrawDriverString emfPlusDrawDriverString = new EmfPlusDrawDriverString(emfPlusRecord);
		emfPlusDrawDriverString.BrushId = reader.ReadInt32();
		emfPlusDrawDriverString.DriverStringOptionsFlags = (EmfPlusDriverStringOptionsFlags)reader.ReadInt32();
		emfPlusDrawDriverString.MatrixPresent = reader.ReadInt32();
		emfPlusDrawDriverString.GlyphCount = reader.ReadInt32();
		// Glyph codes take 2 bytes each, so GlyphCount*2 bytes must remain.
		EnsureAvailable(reader, emfPlusDrawDriverString.GlyphCount, 2);
		emfPlusDrawDriverString.Glyphs = BinaryHelpers.ReadShortArray(emfPlusDrawDriverString.GlyphCount, reader);
		int num = 1;
		// With RealizedAdvance set, only one position is stored. Otherwise each glyph has its own
		// position, at 8 bytes apiece.
		if ((emfPlusDrawDriverString.DriverStringOptionsFlags & EmfPlusDriverStringOptionsFlags.DriverStringOptionsRealizedAdvance) != EmfPlusDriverStringOptionsFlags.DriverStringOptionsRealizedAdvance)
		{
			num = emfPlusDrawDriverString.GlyphCount;
		}
		EnsureAvailable(reader, num, 8);
		emfPlusDrawDriverString.GlyphPos = PointFSerializer.ReadPointFArray(num, reader);
		// The matrix is read only when MatrixPresent is exactly 1. Any other value leaves
		// TransformMatrix unset.
		if (emfPlusDrawDriverString.MatrixPresent == 1)
		{
			emfPlusDrawDriverString.TransformMatrix = MatrixSerializer2.ReadMatrix(reader);
		}
		// The generic record passed in by ref is replaced with the typed record.
		emfPlusRecord = emfPlusDrawDriverString;
		return true;
	}

	public override void InitializeWrite(EmfPlusRecord emfPlusRecord, BinaryWriter writer, RecordWriteContext context)
	{
		EmfPlusDrawDriverString emfPlusDrawDriverString = emfPlusRecord as EmfPlusDrawDriverString;
		writer.Write(emfPlusDrawDriverString.BrushId);
		writer.Write((int)emfPlusDrawDriverString.DriverStringOptionsFlags);
		writer.Write(emfPlusDrawDriverString.MatrixPresent);
		writer.Write(emfPlusDrawDriverString.GlyphCount);
		// The arrays are written as they are, without comparison to GlyphCount, so the caller must
		// keep the counts, flags and array lengths consistent.
		BinaryHelpers.WriteShortArray(emfPlusDrawDriverString.Glyphs, writer);
		PointFSerializer.WritePointFArray(emfPlusDrawDriverString.GlyphPos, writer);
		if (emfPlusDrawDriverString.MatrixPresent == 1)
		{
			MatrixSerializer2.WriteMatrix(emfPlusDrawDriverString.TransformMatrix, writer);
		}
	}

	public EmfPlusDrawDriverSerializer()
	{
	}

	private static void EnsureAvailable(BinaryReader reader, int count, int elementSize)
	{
		if (count < 0)
		{
			throw new InvalidDataException();
		}
		Stream stream = reader.BaseStream;
		// Multiplying as long keeps a large count from overflowing int; count 1000 and size 8 need
		// 8000 bytes. On a stream that cannot seek, this check is skipped.
		if (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
	}
}
