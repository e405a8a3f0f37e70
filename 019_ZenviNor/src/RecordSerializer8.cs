/*
 * Reads and writes a shape record: bounds, style as an Int32, thickness and opacity as singles,
 * then a counted list of handles encoded by TiffTagCodec relative to a base offset.
 */
using System.IO;

internal sealed class RecordSerializer8 : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 dwg, BinaryReader reader, DecoderTables3 owner)
	{
		// The base offset is 8 bytes before the current position; Write computes it the same way.
		long start = reader.BaseStream.Position - 8L;
		ShapeInfo shape = new ShapeInfo(dwg);
		shape.SetBounds(RectangleIO.ReadRect(reader));
		shape.SetStyle((Pen2)reader.ReadInt32());
		shape.SetThickness(reader.ReadSingle());
		shape.SetOpacity(reader.ReadSingle());
		int handleCount = reader.ReadInt32();
		// Rejects negative counts and counts larger than the bytes left in the stream.
		if (handleCount < 0 || handleCount > reader.BaseStream.Length - reader.BaseStream.Position)
		{
			throw new InvalidDataException("Invalid shape handle count.");
		}
		ShapeState3[] handles = new ShapeState3[handleCount];
		for (int i = 0; i < handles.Length; i++)
		{
			handles[i] = new TiffTagCodec(start, 2).ReadTag(reader);
		}
		shape.SetHandles(handles);
		dwg = shape;
		return true;
	}

	public override void Write(ImageWrapper2 dwg, BinaryWriter bw, ResourceHolder7 fileType)
	{
		ShapeInfo shape = dwg as ShapeInfo;
		// More than one handle marks the file type unsupported and writes nothing.
		if (shape.Handles().Length > 1)
		{
			fileType.ImageResource = CodecKind.Unsupported;
			return;
		}
		long start = bw.BaseStream.Position - 8L;
		RectangleIO.WriteRect(bw, shape.Bounds());
		bw.Write((int)shape.Style());
		bw.Write(shape.Thickness());
		bw.Write(shape.Opacity());
		bw.Write((int)shape.Handles().Length);
		TiffTagCodec codec = new TiffTagCodec(start, 2);
		for (int i = 0; i < shape.Handles().Length; i++)
		{
			codec.WriteTag(bw, shape.Handles()[i]);
		}
	}
}
