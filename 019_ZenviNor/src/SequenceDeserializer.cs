/*
 * Reads a PenObject in a fixed order: a 32-bit pen style, then a size through IntPairReader3, then
 * a brush through RecordReader4.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;

internal sealed class SequenceDeserializer : EntryReaderBase
{
	internal override RecordBase7 ReadEntry(BinaryReader r)
	{
		PenObject pen = new PenObject();
		pen.SetPenStyle((PenStyle2)r.ReadUInt32());
		pen.SetSize((IntegerPoint)(object)new IntPairReader3().ReadEntity(r));
		pen.SetBrush((PackedColor5)(object)new RecordReader4().ReadEntity(r));
		return pen;
	}
}
