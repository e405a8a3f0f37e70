/// <summary>
/// On Close, serializes a collection's items into a memory buffer and compresses the buffer with
/// LzEncoder. It stores the compressed and uncompressed lengths on the collection's table, then
/// writes the compressed bytes to the output stream. Each item becomes two 4-byte integers, and
/// VersionTriplet items add three more.
/// </summary>
internal sealed class ObjectDataWriter2 : CadDwgStreamReader {
    System.IO.Stream output;
    ObjectCollection3 collection;
    public ObjectDataWriter2(System.IO.Stream stream, ObjectCollection3 chunk) {
        this.output = stream;
        this.collection = chunk;
    }
    public override void Close() {
        byte[] buffer = BuildPayload();
        byte[] data = Compress(buffer);
        // Both sizes are set on the table before the bytes reach the stream.
        this.collection.GetTable().SetCompressedSize(data.Length);
        this.collection.GetTable().SetUncompressedSize(buffer.Length);
        this.output.Write(data, 0, data.Length);
    }
    private byte[] Compress(byte[] buffer) {
        LzEncoder compress = new LzEncoder(buffer);
        return compress.Compress();
    }
    private byte[] BuildPayload() {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
            foreach (IndexTriple2 data in this.collection.GetItems()) {
                stream.Seek(0, System.IO.SeekOrigin.Current);
                ByteConverter.WriteInteger(stream, data.GetFirst(), 4);
                ByteConverter.WriteInteger(stream, data.GetSecond(), 4);
                // Example: two plain items and one VersionTriplet give 8 + 8 + 20 = 36 bytes,
                // which is stored as the uncompressed size.
                if (data is VersionTriplet)
                {
                    VersionTriplet pack = (VersionTriplet) data;
                    ByteConverter.WriteInteger(stream, pack.GetMajor(), 4);
                    ByteConverter.WriteInteger(stream, pack.GetMinor(), 4);
                    ByteConverter.WriteInteger(stream, pack.GetPatch(), 4);
                }

            }

            return stream.ToArray();

        }
    }
}
