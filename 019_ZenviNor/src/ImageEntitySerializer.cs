/*
 * Serializes a LayerRecord2 as an index, a layer value, four layout integers and then a block
 * payload. BlockRecord2 both computes and consumes that payload. Read wraps the incoming object in
 * a new record and replaces the caller's reference with it.
 */
using System.IO;

internal sealed class ImageEntitySerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 dxfObject, BinaryReader streamReader, DecoderTables3 offsetCtx)
    {
        // The record's start is taken as the 8 bytes immediately before the current stream
        // position.
        long position = streamReader.BaseStream.Position - 8;

        LayerRecord2 record = new LayerRecord2(dxfObject);
        record.SetIndex(streamReader.ReadInt32());
        record.SetLayer((Brush2)streamReader.ReadInt32());
        int first = streamReader.ReadInt32();
        int second = streamReader.ReadInt32();
        int third = streamReader.ReadInt32();
        int fourth = streamReader.ReadInt32();
        // The count comes from the record built around dxfObject, and the layer value is
        // reinterpreted as ChunkFlags for the block reader.
        BlockRecord2 block = new BlockRecord2(position, record.GetCount(), first, second, third, fourth, (ChunkFlags)record.GetLayer());
        record.SetStyle(block.ReadBlock(streamReader));
        dxfObject = record;
        return true;
    }

    public override void Write(ImageWrapper2 dxfObject, BinaryWriter writer, ResourceHolder7 copyCtx)
    {
        LayerRecord2 record = dxfObject as LayerRecord2;
        writer.Write(record.GetIndex());
        writer.Write((int)record.GetLayer());
        int first, second, third, fourth;
        // The offset passed is 8 plus the current writer position plus the 16 bytes of the four
        // layout integers written next.
        BlockRecord2.ComputeLayout(8 + (int)writer.BaseStream.Position + 16, record.GetStyle(), out first, out second, out third, out fourth);
        writer.Write(first);
        writer.Write(second);
        writer.Write(third);
        writer.Write(fourth);
        BlockRecord2.WriteBlock(writer, record.GetStyle(), first, third);
    }
}
