/// <summary>
/// A tile decoder whose block step always succeeds without reading, and whose packet step passes
/// straight to TryDecodeImage.
/// </summary>
internal sealed class DefaultMatchRule : Jpeg2000TileDecoder2
{
    public DefaultMatchRule(int value) : base(value)
    {
    }

    public override bool TryReadBlock(ImageState state, BufferedStreamState stream)
    {
        return true;
    }

    public override bool TryReadPacket(BufferedStreamState stream, ImageState state, ref Jpeg2000Tile tile)
    {
        return TryDecodeImage(stream, state, ref tile);
    }
}
