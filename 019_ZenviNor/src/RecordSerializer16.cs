using System.IO;

internal sealed class RecordSerializer16 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 headers, BinaryReader reader, DecoderTables3 imageOptions)
    {
        {
            var b = default(RenderState9);
            // The record header is assumed to be the 8 bytes just before the current position;
            // this offset is passed on to locate the block.
            var headerLength = reader.BaseStream.Position - 8;
            b = new RenderState9(headers);
            {
                {
                    b.SetBounds(RectangleIO.ReadRect(reader));
                    b.SetLeft(reader.ReadInt32());
                    b.SetTop(reader.ReadInt32());
                    b.SetRight(reader.ReadInt32());
                    b.SetBottom(reader.ReadInt32());
                    b.SetDepth(reader.ReadInt32());
                    b.SetFlags(reader.ReadInt32());
                    var c = 0;
                    {
                        c = reader.ReadInt32();
                    }
                    var d = 0;
                    {
                        d = reader.ReadInt32();
                    }
                    {
                        var k = reader.ReadInt32();
                        var l = reader.ReadInt32();
                        b.SetBrush((Brush2)reader.ReadInt32());
                        b.SetStride(reader.ReadInt32());
                        // The brush value doubles as the chunk flags for the block layout.
                        var gs = new BlockRecord2(headerLength, b.GetCount(), c, d, k, l, (ChunkFlags)(b.GetBrush()));
                        b.SetPalette(gs.ReadBlock(reader));
                    }
                    headers = b;
                    return true;
                }
            }
        }
    }

    public override void Write(ImageWrapper2 headers, BinaryWriter writer, ResourceHolder7 imageOptions)
    {
        {
            var b = default(RenderState9);
            {
                var a = headers as RenderState9;
                b = a;
            }
            RectangleIO.WriteRect(writer, b.GetBounds());
            writer.Write(b.GetLeft());
            writer.Write(b.GetTop());
            writer.Write(b.GetRight());
            writer.Write(b.GetBottom());
            writer.Write(b.GetDepth());
            writer.Write(b.GetFlags());
            // 24 is the six Int32 values written next (four layout values, brush and stride). The
            // offset is therefore taken at the start of the block and includes the 8-byte header,
            // mirroring Read.
            BlockRecord2.ComputeLayout(8 + (int)(writer.BaseStream.Position) + 24, b.GetPalette(), out var x, out var y, out var z, out var w);
            writer.Write(x);
            writer.Write(y);
            writer.Write(z);
            writer.Write(w);
            writer.Write((int)(b.GetBrush()));
            writer.Write(b.GetStride());

            // Must be written last, at the offset computed above.
            BlockRecord2.WriteBlock(writer, b.GetPalette(), x, z);
        }
    }
}
