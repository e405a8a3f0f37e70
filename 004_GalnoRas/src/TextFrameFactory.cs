/*
 * Builds an ID3v2 text frame: the first frame byte gives the text encoding, and the string is
 * decoded with it from offset 1.
 */
using GalnoRas.Metadata.Formats.Audio;

#nullable disable
internal sealed class TextFrameFactory : Id3FrameBase
{
  public override ID3V2TagFrame CreateFrame()
  {
    ID3V2EncodingType encoding = (ID3V2EncodingType) this.frameData[0];
    string textData = Id3TextCodec.DecodeString(this.frameData, encoding, 1);
    return (ID3V2TagFrame) new ID3V2TextFrame(encoding, textData);
  }
}
