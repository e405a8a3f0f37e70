/*
 * Converts between a StreamBundle's split parts and a whole bitmap file image. LoadPixelData reads
 * the bundle's memory stream as a BMP and splits it into an info record, an optional payload of
 * bit masks or palette entries, and the remaining bytes. BuildBitmapBytes joins those parts again
 * behind a new 14-byte file header, unless the bundle still holds its memory stream, which is
 * returned as is. Both methods use the info record's GetIndex value as the byte length of the info
 * block, so the parts line up in both directions.
 */
using ZenviNor.FileFormats.Bmp;

static class BitmapWriter
{
 public static byte[] BuildBitmapBytes(StreamBundle bundle)
 {
  // A bundle that still has its memory stream takes precedence over the split parts, and its full
  // contents are returned unchanged.
  if (bundle.GetMemory() != null)
  {
   return bundle.GetMemory().ToArray();
  }

  int payloadLength = (bundle.GetPayloadBytes() != null ? bundle.GetPayloadBytes().Length : 0);
  // The size is 14 header bytes, plus the info block (GetIndex bytes), plus the payload, plus the
  // trailing bytes. For example, index 40, 256 palette entries (1024 bytes) and 5000 trailing
  // bytes give 6078.
  byte[] result = new byte[14 + bundle.GetSourceInfo().GetIndex() + payloadLength + bundle.GetHeaderBytes().Length];
  System.IO.MemoryStream stream = new System.IO.MemoryStream(result);

  using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream))
  {
   HeaderRecord7 header = new HeaderRecord7();
   header.SetCount(result.Length);
   // The offset marks where the trailing bytes begin, right after the header, info block and
   // payload; with the numbers above it is 1078.
   header.SetOffset((14 + bundle.GetSourceInfo().GetIndex()) + payloadLength);
   header.WriteTo(writer);
   bundle.GetSourceInfo().WriteBody(writer);
   if (payloadLength > 0)
   {
    writer.Write(bundle.GetPayloadBytes());
   }

   writer.Write(bundle.GetHeaderBytes());
  }

  // On Mono, an image that carries a payload is re-encoded as PNG from the assembled bytes instead
  // of being returned raw.
  if (RuntimeHelper.GetPlatform() == PlatformKind.Mono
   && payloadLength > 0)
  {
   return ConvertToPng(new System.IO.MemoryStream(result));
  }

  return result;
 }

 /// <summary>
 /// Loads the assembled bytes as an image, renders it to a PNG byte array and disposes the image
 /// afterwards.
 /// </summary>
 static byte[] ConvertToPng(System.IO.Stream stream)
 {
  using (CadRasterImage2 image = CadRasterImage2.Load(stream))
  {
   var pngBytes = ImageStreamHelper.RenderToStream((RasterCanvas)image, image.__n18bb25ccec122b23cebc0db1(), ImageFormatId.GetPng()).ToArray();

   return pngBytes;
  }
 }

 public static void LoadPixelData(StreamBundle bundle)
 {
  // Rewinds first so that loading reads from the start, wherever earlier reads left the position.
  System.IO.Stream stream = bundle.GetMemory();
  stream.Seek(0L, System.IO.SeekOrigin.Begin);

  int extraLength = 0;

  using (BmpImage image = (BmpImage)CadRasterImage2.Load(stream))
  {
   bundle.SetSourceInfo(BuildHeader(image));

   // Both bitfields compressions keep their masks as the payload. Other images keep their palette,
   // if any, with the fourth byte of each entry zeroed. When neither applies, the payload is not
   // set and extraLength stays 0.
   if (image.Compression() == BitmapCompression.Bitfields || image.Compression() == BitmapCompression.AlphaBitfields)
   {
    bundle.SetPayloadBytes(ToByteArray(image.GetSourceImage().bejv(), false));
    extraLength += bundle.GetPayloadBytes().Length;
   }
   else if (image.GetPalette() != null)
   {
    bundle.SetPayloadBytes(ToByteArray(image.GetPalette().Argb32Entries, true));
    extraLength += bundle.GetPayloadBytes().Length;
   }
  }

  // Skips the file header, info block and payload, so only the bytes after them are kept as the
  // bundle's header bytes.
  stream.Seek(14 + bundle.GetSourceInfo().GetIndex() + extraLength, System.IO.SeekOrigin.Begin);
  byte[] rest = new byte[stream.Length - stream.Position];
  stream.Read(rest, 0, rest.Length);

  bundle.SetHeaderBytes(rest);
 }

 /// <summary>
 /// Copies values from the loaded image's source into a new record, with the version fixed at 1.
 /// Its index value is the info block length that the other methods rely on.
 /// </summary>
 static TableRecord4 BuildHeader(BmpImage image)
 {
  TableRecord4 record = new TableRecord4();

  record.SetOwner(GetBitsPerPixelFormat(image.GetSourceImage().arxk()));
  record.SetLeftIndex((int)image.GetSourceImage().bejt());
  record.SetRightIndex((int)image.GetSourceImage().bejr());
  record.SetOwnerHandle((suf)image.GetSourceImage().bejj());
  record.SetFlagBits(image.GetDpiY());
  record.SetSizeValue(image.GetDpiX());
  record.SetCountValue((int)image.GetSourceImage().bejl());
  record.SetVersion(1);
  record.SetIndex((int)image.GetSourceImage().arxc());
  record.SetExtraValueA(image.GetSourceImage().bejn());
  record.SetExtraValueB(image.GetSourceImage().bejp());

  return record;
 }

 /// <summary>
 /// Writes each int as four little-endian bytes; when opaque is true, the fourth byte is 0 instead
 /// of the top byte. For example, 0x11223344 becomes 44 33 22 11, or 44 33 22 00 with opaque.
 /// </summary>
 static byte[] ToByteArray(int[] entries, bool opaque)
 {
  byte[] result = new byte[entries.Length * 4];
  int index = 0;

  for (int i = 0; i < entries.Length; i++)
  {
   result[index++] = (byte)entries[i];
   result[index++] = (byte)((entries[i] >> 8));
   result[index++] = (byte)((entries[i] >> 16));
   result[index++] = (byte)(opaque ? 0 : ((entries[i] >> 24) & 0xff));
  }

  return result;
 }

 /// <summary>
 /// Maps a bit count to a BitDepth: 24, 16, 1, 4 and 8 each have their own value, and any other
 /// count, such as 32 or 2, falls to cbzw.
 /// </summary>
 public static BitDepth GetBitsPerPixelFormat(int bitsPerPixel)
 {
  switch (bitsPerPixel)
  {
   case 24:
    return BitDepth.cbzz;

   case 16:
    return BitDepth.cbzy;

   default:
    if (bitsPerPixel > 8)
    {
     return BitDepth.cbzw;
    }

    if (bitsPerPixel == 1)
    {
     return BitDepth.cbzu;
    }

    if (bitsPerPixel == 4)
    {
     return BitDepth.cbzs;
    }

    if (bitsPerPixel == 8)
    {
     return BitDepth.cbzv;
    }

    return BitDepth.cbzw;
  }
 }
}
