/*
 * Recognizes a chunk by a fixed signature, reads it as an ExtensionBlock, then reads one more byte
 * that enables the block only when it equals 1.
 */
using ZenviNor;

[StringValue]
internal sealed class ContainerImageLoader : PsdDecoder
{
    public override bool CanRead(StreamContainer stream)
    {
        return PsdDecoder.IsMatchAt(stream, 1651470188);
    }

    public override ContainerSegment Read(StreamContainer stream)
    {
        ExtensionBlock block = new ExtensionBlock(PsdDecoder.ReadExpectedChunk(stream, typeof(ExtensionBlock), 1651470188));
        byte[] data = PsdStreamHelper.ReadExactBytes(stream, 1L);
        block.SetEnabled(data[0] == 1);
        return block;
    }
}
