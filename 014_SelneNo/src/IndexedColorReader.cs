/*
 * Reads a segment length as one byte, where 255 escapes to a following Int16: byte 20 gives 20,
 * and 255 followed by 300 gives 300.
 */
using SelneNo;

[Label]
internal sealed class IndexedColorReader : BinaryPropertyReader
{
    public IndexedColorReader(StreamContainer input, ChannelSettings headerInfo) : base(input, headerInfo)
    {
    }

    protected override void ReadLength()
    {
        this.segmentLength = this.ReadByteChecked();
        if (this.segmentLength == 255)
        {
            this.segmentLength = this.ReadInt16();
        }
    }
}
