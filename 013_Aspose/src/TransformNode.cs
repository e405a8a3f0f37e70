/// <summary>
/// Does for long[] blocks what BufferedPassNode does for bytes. EncodeBlocks applies
/// CodecDispatcher with options to the fetched data, then passes the same array and cursors to next
/// as an IBlockEncoder.
/// </summary>
internal sealed class TransformNode : PredictorCodec, IBlockEncoder, IPipelineNode
{
    public TransformNode(TiffReadContext source, TiffFieldSet rectangle, IBlockEncoder next, EncoderBase options)
        : base(source, rectangle, next, options)
    {
    }

    public void EncodeBlocks(TiffFieldSet dataRectangle, long[] fetchedData, BlockCursor start, BlockCursor end)
    {
        PixelDataSource layout = GetSourceLayout();
        CodecDispatcher.For(this).Apply(layout, dataRectangle, fetchedData, options, null);
        (next as IBlockEncoder).EncodeBlocks(dataRectangle, fetchedData, start, end);
    }
}
