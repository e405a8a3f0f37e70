/// <summary>
/// Parses frameData as one encoding byte, then a description decoded with that encoding from offset
/// 1, then a URL decoded as ISO-8859-1 from where the description ends.
/// </summary>
internal sealed class UserUrlLinkFrameFactory : Id3FrameBase {
    public override GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame __nda7df8387145e0ffeec7b0c8() {
        var encodingType = (GalnoRas.Metadata.Formats.Audio.ID3V2EncodingType)frameData[0];
        var description = Id3TextCodec.DecodeStringWithLength(frameData, encodingType, 1, out var position);
        var url = Id3TextCodec.DecodeString(frameData, GalnoRas.Metadata.Formats.Audio.ID3V2EncodingType.Iso88591, position);
        return new GalnoRas.Metadata.Formats.Audio.ID3V2UserDefinedUrlLinkFrame(encodingType, description, url);
    }
}
