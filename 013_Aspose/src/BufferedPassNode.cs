/// <summary>
/// Adds a transform stage in front of another block writer. The constructor clones the given
/// encoder, runs FrameEncoderSetup.Prepare on the clone and keeps only the clone, so the caller's
/// encoder object is not prepared. WriteBlocks first applies CodecDispatcher with that pipeline to
/// the fetched bytes, then forwards the same array and cursors to the next writer.
/// </summary>
internal sealed class BufferedPassNode : BlockNode, IBlockWriter
{
    private readonly IBlockWriter next;
    private readonly FrameEncoder pipeline;

    public BufferedPassNode(TiffReadContext source, TiffFieldSet rectangle, IBlockWriter decoderChain, FrameEncoder encoder)
        : base(source, rectangle, null, false)
    {
        this.next = decoderChain;
        encoder = encoder.Clone();
        FrameEncoderSetup.Prepare(encoder);
        this.pipeline = encoder;
    }

    public void WriteBlocks(TiffFieldSet dataRectangle, byte[] fetchedData, BlockCursor start, BlockCursor end)
    {
        PixelDataSource layout = GetSourceLayout();
        CodecDispatcher.For(this).Apply(layout, dataRectangle, fetchedData, pipeline, null);
        next.WriteBlocks(dataRectangle, fetchedData, start, end);
    }

    public void WriteBlocks(TiffFieldSet dataRectangle, byte[] fetchedData, BlockCursor start, BlockCursor end, WriteProgress progress) => WriteBlocks(dataRectangle, fetchedData, start, end);
}
