/*
 * Reads and writes a bitmap record made of five 32-bit header fields followed by pixel or
 * compressed data. A record may arrive in pieces: ReadBitmap keeps a partly filled buffer in the
 * data stream manager's secondary table, keyed by its mode, and decodes it once a later call
 * completes it.
 */
using System.IO;

#nullable disable
internal static class ImageCodec2
{
  public static TextStyle5 ReadBitmap(TextStyle5 bitmap, int remainingLength, int lengthInFile, BinaryReader reader, DecoderTables3 dataStreamManager)
  {
    bool isCursor = false;
    TextStyle5 result;
    int length;
    ByteBuffer4 buffer;
    if (bitmap == null)
    {
      result = new TextStyle5();
      result.SetSpacing(reader.ReadInt32());
      result.SetWidth(reader.ReadInt32());
      result.SetStartIndex(reader.ReadInt32());
      result.SetPen((BitmapColorMode) reader.ReadInt32());
      result.SetEndIndex((BitmapDataType2) reader.ReadInt32());
      // The five header fields take 20 bytes, which are subtracted from both the bytes left in
      // this record and the payload's total size.
      length = remainingLength - 20;
      buffer = new ByteBuffer4(lengthInFile - 20);
    }
    else
    {
      result = bitmap;
      length = remainingLength;
      // A non-null bitmap continues an earlier record, so a pending buffer must already be stored
      // under the current mode.
      buffer = dataStreamManager.GetSecondaryTable()[(int) dataStreamManager.GetMode()];
      isCursor = true;
    }
    long position = reader.BaseStream.Position;
    if (buffer.Fill(length, reader))
    {
      switch (result.GetEndIndex())
      {
        case BitmapDataType2.BitmapDataTypePixel:
          result.SetFont(new BlockReader4(result).ReadBlocks(new MemoryStream(buffer.GetBuffer())));
          break;
        case BitmapDataType2.BitmapDataTypeCompressed:
          result.SetFont(ImageDataIO.CreateFromBytes(buffer.GetBuffer()));
          break;
        default:
          throw new BlockFormatException(ResourceStrings2.GetString(-923685925) + result.GetEndIndex().ToString());
      }
      // A finished continuation buffer is removed so the table holds only incomplete payloads.
      if (isCursor)
        dataStreamManager.GetSecondaryTable().Remove((int) dataStreamManager.GetMode());
    }
    else
      dataStreamManager.GetSecondaryTable()[(int) dataStreamManager.GetMode()] = buffer;
    // Each call must consume exactly length bytes, whether or not the payload is complete.
    if (position + (long) length != reader.BaseStream.Position)
      throw new BlockFormatException(ResourceStrings2.GetString(-923685958));
    return result;
  }

  public static void WriteBitmap(TextStyle5 bitmap, BinaryWriter writer, ResourceHolder7 cachedSizes)
  {
    writer.Write(bitmap.GetSpacing());
    writer.Write(bitmap.GetWidth());
    writer.Write(bitmap.GetStartIndex());
    writer.Write((int) bitmap.GetPen());
    writer.Write((int) bitmap.GetEndIndex());
    switch (bitmap.GetEndIndex())
    {
      case BitmapDataType2.BitmapDataTypePixel:
        // Pixel data writes no payload here; only the size kind is recorded in cachedSizes.
        cachedSizes.ImageResource = CodecKind.SizeOfPNG;
        break;
      case BitmapDataType2.BitmapDataTypeCompressed:
        ImageDataIO.WriteData(bitmap.GetFont() as BinaryPayload5, writer);
        break;
      default:
        throw new BlockFormatException(ResourceStrings2.GetString(-923685925) + bitmap.GetEndIndex().ToString());
    }
  }
}
