/// <summary>
/// Style-source contract that adds a Decode producing a ChannelLoader from a stream position, a
/// PsdHeader and an IColorPalette.
/// </summary>
internal interface IDecoderSource : IStyleSource
{
    ChannelLoader Decode(SelneNo.StreamContainer stream, long position, PsdHeader header, SelneNo.IColorPalette palette);
}
