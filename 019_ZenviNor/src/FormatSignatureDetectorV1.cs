/*
 * Recognizes a stream by two big-endian Int32 values in its first eight bytes. Open then reads the
 * length-prefixed block that follows and turns the first four bytes of that block into a flag set.
 */
using ZenviNor;

[StringValue]
internal sealed class FormatSignatureDetectorV1 : IStreamProbe {
    public bool Probe(StreamContainer stream, int size) {
        int type;
        bool result;
        byte[] header = new byte[8];
        // If fewer than eight bytes are read, the probe fails without comparing anything.
        result = stream.Read(header) == 8;
        if (result) {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int key = BigEndianConverter.ReadInt32BigEndian(header, 4);
            type = key;
            result = signature == 943868237 && 1819504742 == type;
        }
        return result;
    }

    public ChunkDescriptor Open(StreamContainer stream, int size) {
        byte[] data;
        BitFlagSet flags;
        // The seek is absolute, so Open does not depend on where Probe left the stream.
        stream.Seek(8L, SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        data = PsdStreamHelper.ReadExactBytes(stream, length);
        flags = new BitFlagSet();
        {
            // Only the first four bytes of the block feed the flags; any remaining bytes are not
            // read into the result.
            int value = BigEndianConverter.ReadInt32BigEndian(data, 0);
            flags.SetFlags((FlagValues)value);
        }
        return flags;
    }
}
