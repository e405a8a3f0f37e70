/*
 * Reads the body of a bKGD chunk, with the layout chosen by colorType. Type 1 gives a one-byte
 * colour index, type 2 a single 16-bit value, and type 6 three 16-bit values merged into one int
 * colour. Any other colorType throws PngImageException.
 */
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class PngChunkReader : PngChunk
{
  public PngChunkReader()
  {
  }

  public override ChunkName ChunkType()
  {
    return ChunkName.bKGD;
  }

  protected override ChecksummedBlock ReadChunk(BigEndianStream stream, int colorType)
  {
    ChecksummedBlock result;
    switch (colorType)
    {
      case 1:
        ColorIndexRecord colorIndexRecord = new ColorIndexRecord();
        colorIndexRecord.SetColorIndex(stream.ReadByte());
        result = colorIndexRecord;
        break;
      case 2:
        UShortPayloadRecord valueRecord = new UShortPayloadRecord();
        valueRecord.RecordValue(stream.ReadUInt16());
        result = valueRecord;
        break;
      case 6:
        ColorHeaderBlock colorBlock = new ColorHeaderBlock();
        int red = stream.ReadUInt16();
        int green = stream.ReadUInt16();
        int blue = stream.ReadUInt16();
        // The three values are shifted into place and combined by OR with a constant whose top
        // byte is all ones.
        int argb = unchecked((int) 4278190080u) | red << 16 | green << 8 | blue;
        colorBlock.SetColor(argb);
        result = colorBlock;
        break;
      default:
        throw new PngImageException(StringTable.GetString(1522716674));
    }

    return result;
  }
}
