/// <summary>
/// Casts the header to FillRegionKey through object, which throws InvalidCastException for any
/// other header type, and writes the value of its GetKey to the stream through a new BinaryWriter.
/// </summary>
internal sealed class BinaryValueWriter2 : ValueSerializer3 {
    internal override void Write2(PacketHeader3 header, System.IO.Stream stream) {
        FillRegionKey key = (FillRegionKey)(object)header;
        new System.IO.BinaryWriter(stream).Write(key.GetKey());
    }
}
