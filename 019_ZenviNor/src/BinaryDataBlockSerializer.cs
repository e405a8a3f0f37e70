/*
 * Reads a font table record from a binary stream in a fixed order: offset, header metrics, length,
 * flags, then as many data bytes as flags says. Write only marks the resource's codec as original.
 */
using System.IO;
internal sealed class BinaryDataBlockSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 A_1, BinaryReader reader, DecoderTables3 lO)
	{
		FontTableInfo rN = new FontTableInfo(A_1);
		rN.SetOffset(reader.ReadInt32());
		rN.SetMetrics(HeaderReader34.ReadHeader(reader));
		rN.SetLength(reader.ReadInt32());
		rN.SetFlags(reader.ReadInt32());
		if (rN.GetFlags() > 0)
		{
			rN.SetData(reader.ReadBytes(rN.GetFlags()));
		}
		A_1 = rN;
		return true;
	}

	public override void Write(ImageWrapper2 A_1, BinaryWriter A_2, ResourceHolder7 A_3)
	{
		A_3.ImageResource = CodecKind.Original;
	}
}
