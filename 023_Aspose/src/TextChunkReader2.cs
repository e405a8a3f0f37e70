/*
 * Reads the whole chunk body into memory and compares its first 17-unit string with a resource
 * string. On a match it reads two single-byte fields into a TextChunk, skipping the bytes around
 * them. The rest becomes the text, and any other body yields an UnknownChunk.
 */
using System.IO;
using System.Text;

internal sealed class TextChunkReader2 : PngChunk
{
    public TextChunkReader2()
    {
    }

    public override NodeKind2 GetChunkType()
    {
        return NodeKind2.iTXt;
    }

    protected override ChunkData CreateReaderWithLength(BigEndianReader2 d, int v)
    {
        StreamCodec br = new StreamCodec(Encoding.UTF8);
        byte[] dr = new byte[v];
        d.KziFd(dr, 0, dr.Length);
        MemoryStream h = new MemoryStream(dr);
        ChunkData er;
        try
        {
            if (br.ReadString(h, 17) == ResourceStrings.GetString(-1405873078))
            {
                TextChunk ir = new TextChunk();
                br.ReadBytes(h, 1);
                ir.d(br.ReadBytes(h, 1)[0]);
                ir.v(br.ReadBytes(h, 1)[0]);
                br.ReadBytes(h, 2);
                // The count assumes 17 bytes of prefix and then 5 single bytes were consumed, so a
                // 30-byte body leaves 8 bytes of text.
                int gr = dr.Length - 17 - 5;
                ir.d(br.ReadString(h, gr));
                er = ir;
            }
            else
            {
                er = new UnknownChunk();
            }
        }
        finally
        {
            // The finally block disposes the stream even when a read throws.
            h.Dispose();
        }
        return er;
    }
}
