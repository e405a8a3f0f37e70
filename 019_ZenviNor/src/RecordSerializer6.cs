using System.IO;
using System.Linq;

internal sealed class RecordSerializer6 : RecordSerializer4
{
    /// <summary>
    /// Every record begins with a size and then a kind. The kind picks the reader, and unknown
    /// kinds go to the generic block reader.
    /// </summary>
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables) { int size = reader.ReadInt32(); int kind = reader.ReadInt32(); bool result; switch (kind) { case 0: result = RecordParser.ReadRecord(ref record, reader, size, kind); break; case 726027589: result = ObjectStreamHelper.ReadFromStream(ref record, reader, size, kind, tables); break; case 1128875079: result = ChunkReader2.ReadRecord(ref record, reader, size, kind); break; default: result = BlockReader2.Read(ref record, reader, size, kind); break; } return result; }
    /// <summary>
    /// Output is written only on success. The size counts the kind field and padding to a 4-byte
    /// boundary, so 10 data bytes give 2 padding bytes and a size of 16. A record that is not a
    /// DepthNode throws.
    /// </summary>
    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources) { var node = record as DepthNode; byte[] data; int padding = 0, kind = 0; var buffer = new MemoryStream(); var content = new BinaryWriter(buffer); try { switch (node.CreateState()) { case DepthNode.ContainerKind.TFontTable: ObjectStreamHelper.WriteToStream(record, content, resources); kind = (int)(record as ContainerObject).CreateState(); resources.ImageResource = CodecKind.Success; break; case DepthNode.ContainerKind.Viewport: resources.ImageResource = CodecKind.NotSupported; break; case DepthNode.ContainerKind.TEmbeddedFontsTable: resources.ImageResource = CodecKind.NotSupported; break; default: resources.ImageResource = CodecKind.NotSupported; break; } } finally { content.Dispose(); } if (resources.ImageResource == CodecKind.Success) { data = buffer.ToArray(); padding = data.Length % 4; if (padding != 0) padding = 4 - padding; writer.Write(data.Length + padding + 4); writer.Write(kind); writer.Write(data, 0, data.Length); if (padding != 0) writer.Write(new byte[padding]); } }
}
