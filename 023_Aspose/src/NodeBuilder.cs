/// <summary>
/// Decodes the eXIf chunk kind. The reader is cast to ByteBuffer, so any other reader type throws.
/// TiffReader parses the result of sziFd over the given length, and the metadata is then attached
/// to a new LayoutNode through d.
/// </summary>
internal sealed class NodeBuilder : ChunkDecoder {
    public NodeBuilder() {
    }

    public override ChunkKind Kind() {
        return ChunkKind.eXIf;
    }

    protected override ChunkWriterBase BuildNode(ChunkReader reader, int length) {
        ExifMetadata metadata = TiffReader.ReadFromStream(((ByteBuffer)reader).sziFd(), length);
        LayoutNode node = new LayoutNode();
        node.d(metadata);
        return node;
    }
}
