/*
 * Reads a layer-style record as a fixed sequence of fields, then an image payload placed by
 * offsets among those fields. The result replaces the incoming frame, and the method always
 * reports success.
 */
using System.IO;

internal sealed class ExtendedHeaderReader3 : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey frame, Stream stream)
	{
		// The record start is taken as 8 bytes before the current position, so the stream must sit
		// just past an 8-byte header.
		long start = stream.Position - 8;
		LayerStyle layerStyle = new LayerStyle(frame);
		BinaryReader reader = new BinaryReader(stream);
		// Fields are read strictly in stream order, so moving any call shifts every later field.
		layerStyle.SetOwner((GridBox)new QuadIntReader().ReadEntity(reader));
		layerStyle.SetPriority(reader.ReadInt32());
		layerStyle.SetWeight(reader.ReadInt32());
		layerStyle.SetColor(reader.ReadInt32());
		layerStyle.SetLineType(reader.ReadInt32());
		layerStyle.SetBrush(new BlendFunction(reader.ReadUInt32()));
		layerStyle.SetHandle(reader.ReadInt32());
		layerStyle.SetDepth(reader.ReadInt32());
		layerStyle.SetPen((AffineMatrix2)new Vector4Reader().ReadEntry(reader));
		layerStyle.SetFont((PackedColor5)new RecordReader4().ReadEntity(reader));
		layerStyle.SetTransform((DibColorUsage)reader.ReadUInt32());
		layerStyle.SetMask(reader.ReadUInt32());
		layerStyle.SetOffset(reader.ReadUInt32());
		layerStyle.SetLength(reader.ReadUInt32());
		layerStyle.SetChecksum(reader.ReadUInt32());
		layerStyle.SetVersion(reader.ReadInt32());
		layerStyle.SetRevision(reader.ReadInt32());
		// The image block needs the start, revision, mask, offset, length and checksum read above,
		// with the transform value narrowed to 16 bits.
		DibImageBlock imageBlock = new DibImageBlock(start, layerStyle.GetRevision(), layerStyle.GetMask(), layerStyle.GetOffset(), layerStyle.GetLength(), layerStyle.GetChecksum(), (ParameterMode)(ushort)layerStyle.GetTransform());
		layerStyle.SetShadow(imageBlock.ReadPayload(reader));
		frame = layerStyle;
		return true;
	}
}
