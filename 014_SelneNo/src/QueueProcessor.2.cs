/// <summary>
/// Decoder that loops while its frame is ready. When the frame is set, it starts the frame and
/// realigns the position and context to a byte boundary, then decodes the next runs.
/// </summary>
internal sealed class QueueProcessor : CcittRunDecoder
{
    public QueueProcessor(int index, TiffStripReader reader, IBitState state, SelneNo.LoadOptions options, SelneNo.Rectangle bounds)
        : base(index, reader, state, options, bounds)
    {
    }

    protected override void ProcessRegion()
    {
        while (this.GetFrame().IsReady())
        {
            if (this.GetFrame().IsSet())
            {
                this.GetFrame().Start();
                this.TryAlignPosition();
                this.Context.AlignToByte();
            }

            this.DecodeRuns();
        }
    }
}
