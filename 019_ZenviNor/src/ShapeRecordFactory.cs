/// <summary>
/// SignedValueCodec whose CreateElement returns a new SpaceByteProvider on each call.
/// </summary>
internal sealed class ShapeRecordFactory : SignedValueCodec
{
    internal override StyledElement CreateElement()
    {
        return new SpaceByteProvider();
    }
}
