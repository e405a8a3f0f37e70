/// <summary>
/// Recognizes a stream by two big-endian 32-bit values in its first 8 bytes, then loads the
/// length-prefixed payload that follows into a BlockCollection. CanLoad reads from the current
/// position, while Load seeks to offset 8 itself, so Load does not depend on CanLoad running first.
/// </summary>
[Label]
internal sealed class BlockImageHandler : ImageLoaderBase {
    public BlockImageHandler() {
    }
    public bool CanLoad(SelneNo.StreamContainer stream, int options) {
        bool result = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8) {
            int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int key = BigEndianConverter.ReadBigEndianInt32(header, 4);
            result = signature == 943868237 && 1936223588 == key;
        }
        return result;
    }
    public ImageHeaderBase Load(SelneNo.StreamContainer stream, int options) {
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        long start = stream.Position;
        byte[] data = PsdStrings.ReadBytes(stream, length);
        stream.Seek(start, SelneNo.SeekOrigin.Begin);
        BlockCollection blocks = new BlockCollection(data);
        // When 100 bytes come back, the payload spans offsets 12 to 111 and this leaves the stream
        // at 112.
        stream.Seek(start + data.Length, SelneNo.SeekOrigin.Begin);
        return blocks;
    }
}
