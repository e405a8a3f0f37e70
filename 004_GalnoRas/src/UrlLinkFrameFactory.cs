/*
 * Builds a URL link frame from this frame's data decoded as ISO-8859-1 text.
 */
using GalnoRas.Metadata.Formats.Audio;

internal sealed class UrlLinkFrameFactory : Id3FrameBase
{
    #region Methods
    public override ID3V2TagFrame CreateFrame()
    {
        return new ID3V2UrlLinkFrame(Id3TextCodec.DecodeString(this.frameData, ID3V2EncodingType.Iso88591, 0));
    }
    #endregion
}
