/// <summary>
///     Renders image tiles through the decoder's transformer.
/// </summary>
internal sealed class ImageRenderer : TileDecoder, Te
{
    private readonly SessionSender session;

    public ImageRenderer(SessionSender session, ByteSource2 source, CopyStepBase copyStep, IntRect bounds) : base(session, source, copyStep, bounds)
    {
        this.session = session;
    }

    public override void Process(IntRect region)
    {
        // Processing hands the region and this renderer to a Jt built from session fields and the
        // Output target.
        Jt duet = new Jt(((FilterParameters)this.session).ax_, this.session.u, this.session.g, Output);
        duet.d(region, this);
    }

    public int[] Compute(int count, int column, int row, IntRect region)
    {
        // The directory is reset for each region, with a flag telling whether the photometric
        // interpretation is MinIsWhite, before advancing count.
        Transformer.SetDirectory(new Kt(region, this.session.u, 0, ((FilterParameters)this.session).b.men() == Photometric.MinIsWhite));

        ((DecoderBase4)Transformer).Advance(count);
        return Transformer.d(region);
    }
}
