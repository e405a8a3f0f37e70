/// <summary>
/// EncodeRows passes the area to a new StripWriter built from the filter parameters. EncodeTile
/// sets an EncodeContext on d, including whether photometric is MinIsWhite, and advances to the
/// index. It then reads the bounds, runs FilterParameters.d and RowPacker.PackRows on the bytes,
/// and returns c's result.
/// </summary>
internal sealed class StripEncoder : StripEncoderBase, IBlockTransform {
    public StripEncoder(SessionSender sender, ByteSource2 input, BitFormat format, ByteSink sink, IntRect bounds) : base(sender, input, format, sink, bounds) {
    }
    public override void EncodeRows(IntRect area) {
        StripWriter writer = new StripWriter(((FilterParameters)evr).ax_, evr.u, evr.g, cta, csz ?? csy, evx);
        writer.d(area, this);
    }
    public byte[] EncodeTile(int index, int x, int y, IntRect bounds) {
        this.d.SetDirectory(new EncodeContext(bounds, evr.u, 0, ((FilterParameters)evr).b.men() == Photometric.MinIsWhite));
        ((DecoderBase4)this.d).Advance(index);
        byte[] data = this.d.jvp(bounds);
        FilterParameters.d(data, 0, data.Length);
        RowPacker.PackRows(data, bounds, csy, (FilterParameters)evr);
        return this.c(data, bounds);
    }
}
