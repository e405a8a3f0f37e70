/*
 * Reads and writes a FrameSettings record in the same order both ways: a rectangle, a 32-bit
 * pivot, two single-precision scales, then a tag handled by TiffTagCodec. Both directions give the
 * codec the stream position 8 bytes before the body. Read replaces the caller's record and always
 * returns true.
 */
using System.IO;

internal sealed class ImageRecordSerializer3 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables) { long start = reader.BaseStream.Position - 8; FrameSettings settings = new FrameSettings(record); settings.SetBounds(RectangleIO.ReadRect(reader)); settings.SetPivot((Pen2)reader.ReadInt32()); settings.SetScaleX(reader.ReadSingle()); settings.SetScaleY(reader.ReadSingle()); settings.SetMaterial(new TiffTagCodec(start, 0x2).ReadTag(reader)); record = settings; return true; }
    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources) { FrameSettings settings = record as FrameSettings; long start = writer.BaseStream.Position - 8; RectangleIO.WriteRect(writer, settings.GetBounds()); writer.Write((int)settings.GetPivot()); writer.Write(settings.GetScaleX()); writer.Write(settings.GetScaleY()); new TiffTagCodec(start, 0x2).WriteTag(writer, settings.GetMaterial()); }
}
