/*
 * Reads and writes palettes and length-prefixed data sub-blocks on a stream. Palettes take 3 bytes
 * per entry in red, green, blue order, so alpha is dropped on write and forced opaque on read.
 * Sub-block data is split into chunks of at most 255 bytes, each preceded by its length byte and
 * ended by a zero byte; the StreamContainer overloads forward to the underlying Stream.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using System;
using System.IO;

internal sealed class GifBlockIO
{
  public GifBlockIO()
  {
  }

  public static IColorPalette ReadPalette(StreamContainer stream, int count)
  {
    if (stream == null)
      throw new ArgumentNullException("stream");
    if (count <= 0)
      throw new NotSupportedException("Not supported count");
    // All count * 3 bytes must arrive in one Read; fewer throws GifImageException.
    int length = 3 * count;
    int[] colors = new int[count];
    byte[] buffer = new byte[length];
    if (length != stream.Read(buffer))
      throw new GifImageException("Cannot read color palette colors");
    for (int index = 0; index < count; ++index)
      colors[index] = -16777216 | buffer[3 * index] << 16 | buffer[3 * index + 1] << 8 | buffer[3 * index + 2];
    return new ColorPalette(colors);
  }

  public static void WritePalette(StreamContainer stream, IColorPalette palette)
  {
    if (stream == null)
      throw new ArgumentNullException(nameof (stream));
    if (palette == null)
      throw new ArgumentNullException(nameof (palette));
    int[] argb32Entries = palette.Argb32Entries;
    byte[] buffer = new byte[argb32Entries.Length * 3];
    int index = 0;
    for (int length = argb32Entries.Length; index < length; ++index)
    {
      int argb = argb32Entries[index];
      byte red = (byte) (argb >> 16);
      byte green = (byte) (argb >> 8);
      byte blue = (byte) argb;
      buffer[index * 3] = red;
      buffer[index * 3 + 1] = green;
      buffer[index * 3 + 2] = blue;
    }
    stream.Write(buffer);
  }

  public static byte[] ReadBytes(StreamContainer stream, int count)
  {
    if (stream == null)
      throw new ArgumentNullException(nameof (stream));
    byte[] buffer = new byte[count];
    if (stream.Read(buffer) != count)
      throw new GifImageException("Cannot read extenstion block");
    return buffer;
  }

  public static void WriteBlocks(byte[] data, StreamContainer stream) => GifBlockIO.WriteBlocks(data, stream.Stream);

  /// <summary>
  /// Example: 600 bytes are written as 255 plus 255 bytes, 255 plus 255 bytes, 90 plus 90 bytes,
  /// then 0; null or empty data writes just the terminating 0.
  /// </summary>
  public static void WriteBlocks(byte[] data, Stream stream)
  {
    if (data != null)
    {
      int offset = 0;
      for (int length = data.Length; offset < length; offset += 255)
      {
        int blockSize = Math.Min(255, data.Length - offset);
        stream.WriteByte((byte) blockSize);
        stream.Write(data, offset, blockSize);
      }
    }
    stream.WriteByte((byte) 0);
  }

  public static byte[] ReadBlocks(StreamContainer stream) => GifBlockIO.ReadBlocks(stream.Stream);

  public static byte[] ReadBlocks(Stream stream)
  {
    // First pass sums the block sizes by seeking over each block's data, so the stream must
    // support seeking and Position.
    long position = stream.Position;
    int blockSize = stream.ReadByte();
    int totalLength = 0;
    while (blockSize != 0)
    {
      totalLength += blockSize;
      stream.Seek(blockSize, SeekOrigin.Current);
      blockSize = stream.ReadByte();
      // If the stream ends before the terminator, the data is truncated.
      if (blockSize == -1)
        throw new GifImageException("lack of data");
    }
    byte[] data = new byte[totalLength];
    // Second pass rewinds to the first length byte and copies each block into its place; the loop
    // step uses the size just read.
    stream.Seek(position, SeekOrigin.Begin);
    for (int offset = 0; offset < totalLength; offset += blockSize)
    {
      blockSize = stream.ReadByte();
      if (stream.Read(data, offset, blockSize) != blockSize)
        throw new GifImageException("lack of data");
    }
    // After the last block the next byte must again be the 0 terminator.
    int terminator = stream.ReadByte();
    if (terminator != 0)
      throw new GifImageException("0 was expected, but another value was found.");
    return data;
  }
}
