/// <summary>
/// Checks one record held in a byte buffer and returns it as a ChunkRecord only when a digest of
/// the salt, the key and the decoded payload equals the signature carried in that payload. Every
/// other outcome, an IOException included, gives null. The salt is made once per reader, from the
/// reader's current size and 32.
/// </summary>
internal sealed class EncryptedBlockReader {
    private readonly IBitSetReader reader;
    private readonly byte[] salt;
    public EncryptedBlockReader(IBitSetReader d) {
        reader = d;
        salt = RandomSource3.Generate(d.ReadCurrentSize(), 32);
    }
    public ChunkRecord ReadRecord(byte[] key, byte[] data, int offset, int count, IChecksumWriter checksumWriter) {
        try {
            int length = PacketTransport.ParseHeader(data, offset, count);
            if (length < 0) {
                return null;
            }
            // The payload length is the header length less 12. A header length of 51 gives 39, the
            // smallest accepted value, so 50 is rejected.
            int payloadLength = length - 12;
            if (payloadLength < 39) {
                return null;
            }
            int start = offset + 13;
            System.IO.MemoryStream input = PartWriter.ReadBlock(data, start, length);
            if (input == null) {
                return null;
            }
            System.IO.MemoryStream output = new System.IO.MemoryStream(payloadLength);
            EncryptedPayload payload = EncryptedPayload.Read(input, output);
            if (payload == null) {
                return null;
            }
            long recordId = ArrayHelper.ReadInt64(data, offset + 5);
            byte[] signature = payload.GetSignature();
            IByteBuffer buffer = reader.ReadEntry(3);
            // The digest is fed the salt, then the key, then the decoded output, in that order.
            buffer.Enqueue(salt, 0, salt.Length);
            buffer.Write(key, 0, key.Length);
            output.WriteTo(new ForwardingStream(buffer));
            byte[] digest = buffer.ReadAll();
            if (ByteArrayHelper.AreEqual(digest, signature)) {
                byte[] raw = ArrayHelper.CopyRange(data, start, start + length);
                return new ChunkRecord(recordId, raw, payload);
            }
            // On a mismatch the record id and the computed digest go to the checksum writer before
            // null is returned.
            PartWriter.ReportMismatch(checksumWriter, recordId, digest);
        } catch (System.IO.IOException) {
        }
        return null;
    }
}
