/// <summary>
/// Serializes an element node to a binary stream in a fixed order: its header value, its kind as an
/// int, the start point, then the end point, which uses the alternate serializer instead when the
/// node says so.
/// </summary>
internal sealed class CompositeWriter2 : ValueSerializer3 {
    internal override void Write2(PacketHeader3 header, System.IO.Stream stream) {
        ElementNode5 node = (ElementNode5)(object)header;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        writer.Write(node.GetHeaderValue());
        writer.Write((int)node.GetKind());
        new Vector4Serializer().WriteTo(node.GetStart(), writer);
        if (node.UsesUqs()) {
            new UqsSerializer().WriteTo(node.GetEnd(), writer);
            return;
        }
        new Vector4Serializer().WriteTo(node.GetEnd(), writer);
    }
}
