/*
 * Recognises a chunk by its signature and decodes it into a FillStyleRecord: first a versioned
 * header, then one byte that sets the record's flag.
 */
using SelneNo;

[Label]
internal sealed class CoreVersionReader : ChunkReaderBase
{
    public override bool CanDecode(StreamContainer container)
    {
        return ChunkReaderBase.MatchSignature(container, 1651470188);
    }

    public override WmfObjectBase Decode(StreamContainer streamContainer)
    {
        FillStyleRecord record = new FillStyleRecord(ChunkReaderBase.ReadVersionedHeader(streamContainer, typeof(FillStyleRecord), 1651470188));
        byte[] buffer = PsdStrings.ReadBytes(streamContainer, 1L);
        // Only a byte of exactly 1 makes the flag true; 0 or 2 gives false.
        record.SetFlag(buffer[0] == 1);
        return record;
    }
}
