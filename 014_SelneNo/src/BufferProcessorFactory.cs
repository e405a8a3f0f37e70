/*
 * Wraps the processor it is given in a nested processor, built with the inherited Options, whose
 * FinishRow hands the row finish to its Encoder.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class BufferProcessorFactory : TiffPixelDecoder
{
    protected override IAdvancedBufferProcessor __ncc4be7760251cabebc85c7f7(IAdvancedBufferProcessor advancedBufferProcessor)
    {
        return new RowFinishingProcessor(advancedBufferProcessor, Options);
    }

    [JsonObject(MemberSerialization.OptIn)]
    private sealed partial class RowFinishingProcessor : StripWriter<IAdvancedBufferProcessor>
    {
        /// <summary>
        /// Forwards the end of a row to Encoder and does nothing else here.
        /// </summary>
        public override void FinishRow()
        {
            Encoder.FinishRow();
        }
    }
}
