/*
 * Recognises a chunk by a fixed signature and decodes it into a RawDataRecord3. The chunk holds a
 * versioned header, a big-endian 32-bit length, and then that many raw bytes.
 */
namespace SelneNo
{
    [Label]
    internal sealed class DataBlockReader : ChunkReaderBase
    {
        public DataBlockReader()
        {
        }

        public override bool CanDecode(StreamContainer stream)
        {
            return MatchSignature(stream, 0x74647461);
        }

        public override WmfObjectBase Decode(StreamContainer stream)
        {
            // The same signature constant is checked in CanDecode and passed to the header reader
            // here.
            RawDataRecord3 record = new RawDataRecord3(ChunkReaderBase.ReadVersionedHeader(stream, typeof(RawDataRecord3), 0x74647461));
            int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
            record.SetData(PsdStrings.ReadBytes(stream, length));
            return record;
        }
    }
}
