/// <summary>
/// Decodes fax encoded rows of a strip, resetting the reference line where required.
/// </summary>
internal sealed class RowProcessor : RectangleCodec
{
    private readonly FaxGroup4Decoder decoder;
    private readonly int width;

    public RowProcessor(int width, TiffStripReader2 reader, IBitState state, EntityAppearance options, ZenviNor.Rectangle bounds)
        : base(reader, state, options, bounds)
    {
        this.decoder = new FaxGroup4Decoder(state, width, reader, options);
        // The starting reference line is { width, 0 }, the same value that Bind and the flag
        // branch restore.
        this.decoder.SetReferenceLine(new int[] { width, 0 });
        this.width = width;
    }

    /// <summary>
    /// Rebinding to a new state also resets the decoder's reference line.
    /// </summary>
    public override void Bind(IBitState state)
    {
        base.Bind(state);
        this.decoder.Bind(state);
        this.decoder.SetReferenceLine(new int[] { this.width, 0 });
    }

    /// <summary>
    /// Decodes lines while the bit state is filled. Whenever the state is closed, its counts become
    /// the reference line for the next line. If TryConsumeFlag succeeds instead, the reference line
    /// goes back to { width, 0 }.
    /// </summary>
    protected override void FinishRead()
    {
        while (this.GetBitState().IsFilled())
        {
            if (this.GetBitState().IsClosed())
            {
                int[] counts = this.GetBitState().Counts();
                this.GetBitState().Reset();
                if (this.TryConsumeFlag())
                {
                    counts = new int[] { this.width, 0 };
                }

                this.decoder.SetReferenceLine(counts);
            }

            this.decoder.DecodeLine();
        }
    }
}
