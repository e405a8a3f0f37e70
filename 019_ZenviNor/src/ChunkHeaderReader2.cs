/*
 * Reads an anchor record from a stream: a 16-bit anchor mode, rejected with false when it is not a
 * defined VisibilityMode2, then a label entity and two 16-bit values, end before start.
 */
using System;
using System.IO;
internal sealed class ChunkHeaderReader2 : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 v, Stream s)
	{
		AnchorRecord fe = new AnchorRecord(v);
		BinaryReader binaryReader = new BinaryReader(s);
		ushort b = binaryReader.ReadUInt16();
		if (Enum.IsDefined(typeof(VisibilityMode2), b))
		{
			fe.SetAnchor((VisibilityMode2)b);
		}
		else
		{
			return false;
		}
		fe.SetLabel((PackedColor5)new RecordReader4().ReadEntity(binaryReader));
		fe.SetEndValue(binaryReader.ReadInt16());
		fe.SetStartValue(binaryReader.ReadInt16());
		v = fe;
		return true;
	}
}
