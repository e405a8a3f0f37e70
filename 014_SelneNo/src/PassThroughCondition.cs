/// <summary>
/// A JPEG 2000 tile decoder that needs no preparation and decodes through the base TryLoadImage.
/// </summary>
internal sealed class PassThroughCondition : TileDecoderBase
{
    public override bool PrepareDecoding(CodestreamDecodingContext context, BufferedStreamReader reader)
    {
        return true;
    }

    public override bool TryDecodeImage(BufferedStreamReader reader, CodestreamDecodingContext context, ref Jpeg2000Tile tile)
    {
        return TryLoadImage(reader, context, ref tile);
    }
}
