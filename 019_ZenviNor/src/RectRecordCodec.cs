/*
 * Serializes a RenderState2 as its bounds rectangle, then pen, scale and angle as 32-bit integers,
 * then a transform through TiffTagCodec. The field order is identical in Read and Write, and any
 * reordering must be made on both sides.
 */
using System.IO;
using ZenviNor;

internal sealed class RectRecordCodec : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2
		image, BinaryReader binaryReader, DecoderTables3 tables)
	{
		// Both directions compute this start 8 bytes before the first field, so TiffTagCodec gets
		// the same base position when reading and writing.
		long start = binaryReader.BaseStream.Position - 8;
		RenderState2 state = new RenderState2(image);
		state.SetBounds(RectangleIO.ReadRect(binaryReader));
		state.SetPen((Pen2)binaryReader.ReadInt32());
		state.SetScale(binaryReader.ReadInt32());
		state.SetAngle(binaryReader.ReadInt32());
		state.SetTransform(new TiffTagCodec(start, 1).ReadTag(binaryReader));
		image = state;
		return true;
	}

	public override void Write(ImageWrapper2
		val, BinaryWriter bin, ResourceHolder7 resources)
	{
		long start = bin.BaseStream.Position - 8;
		RenderState2 state = val as RenderState2;
		BinaryWriter writer = bin;
		Rectangle bounds = state.GetBounds();
		RectangleIO.WriteRect(writer, bounds);
		bin.Write((int)state.GetPen());
		bin.Write(state.GetScale());
		bin.Write(state.GetAngle());
		new TiffTagCodec(start, 1).WriteTag(bin, state.GetTransform());
	}
}
