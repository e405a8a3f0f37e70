/// <summary>
/// Buffer reader over a byte array, owner set to Segment; Initialize reads one Int32 as the segment
/// size, which stays 0 until then.
/// </summary>
[Label]
internal sealed class SegmentRecord
    : BinaryBufferReader
{
    private int segmentSize;

    public SegmentRecord(byte[] stream)
            : base(stream)
    {
        this.SetOwner(BinaryRecordType.Segment);
    }

    public int GetSegmentSize()
    {
        return this.segmentSize;
    }

    public void SetSegmentSize(int value)
    {
        this.segmentSize = value;
    }

    public override void Initialize()
    {
        this.SetSegmentSize(this.ReadInt32());
    }
}
