/*
 * Helpers for GIF streams: clipping rectangles relative to a frame, sizing palettes, reading and
 * writing RGB color tables, and reading and writing data as sub-blocks. Each sub-block starts with
 * a length byte of at most 255, and a zero byte ends the sequence. Palette entries are stored as
 * red, green, blue bytes and read back as opaque ARGB. Malformed or short stream data surfaces as
 * GifImageException.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[SingleUseAttribute]
internal static class GifStreamHelpers {
  /// <summary>
  /// Clips area to bounds and returns the result relative to area's origin. Area (10,10,20,20)
  /// inside bounds (0,0,25,25) intersects to (10,10,15,20), which is shifted to (0,0,15,20).
  /// </summary>
  [SingleUseAttribute]
  public static Rectangle IntersectClipped(Rectangle bounds, Rectangle area) {
    Rectangle result = area;
    result.Intersect(bounds);
    result.Offset(-area.X, -area.Y);
    return result;
  }

  [SingleUseAttribute]
  public static Rectangle IntersectClipped(RasterImage image, Rectangle area) {
    return IntersectClipped(GetFrameBounds(image), area);
  }

  /// <summary>
  /// An animation frame keeps the image size but is moved to its frame offset.
  /// </summary>
  [SingleUseAttribute]
  public static Rectangle GetFrameBounds(RasterImage image) {
    Rectangle bounds = image.Bounds;
    IAnimationFrame frame = image as IAnimationFrame;
    if (frame != null) {
      bounds.Location = new Point(frame.FrameLeft, frame.FrameTop);
    }

    return bounds;
  }

  /// <summary>
  /// Rounds the requested count with NextPowerOfTwo, and rejects results above 256. When the
  /// rounded count exceeds the current palette, whose size is capped at 256, the entries are
  /// resized and the new slots are zero.
  /// </summary>
  [SingleUseAttribute]
  public static IColorPalette ExpandPalette(IColorPalette palette, int entriesCount) {
    entriesCount = GeometryMath.NextPowerOfTwo(entriesCount);
    if (entriesCount > 256) {
      throw new ArgumentOutOfRangeException(StringTable.GetString(1522700401));
    }

    if (entriesCount > Math.Min(256, palette.EntriesCount)) {
      int[] entries = palette.Argb32Entries;
      Array.Resize(ref entries, GeometryMath.NextPowerOfTwo(entriesCount));
      palette = new ColorPalette(entries);
    }

    return palette;
  }

  public static IColorPalette ReadPalette(StreamContainer stream, int entriesCount) {
    if (stream == null) {
      throw new ArgumentNullException(StringTable.GetString(1522700410));
    }

    if (entriesCount <= 0) {
      throw new NotSupportedException(StringTable.GetString(1522700399));
    }

    int byteCount = 3 * entriesCount;
    byte[] buffer = new byte[byteCount];
    // A short read is an error only while bytes remain in the stream. At end of stream the unread
    // entries stay zero and become opaque black.
    if (byteCount != stream.Read(buffer) && stream.Position < stream.Length) {
      throw new GifImageException(StringTable.GetString(1522700381));
    }

    int[] colors = new int[entriesCount];
    for (int i = 0; i < entriesCount; i++) {
      // Every color gets alpha 0xFF, so bytes 0x12 0x34 0x56 become 0xFF123456.
      colors[i] = (int) (0xff000000U | (uint) (buffer[3 * i] << 16) | (uint) (buffer[3 * i + 1] << 8) | buffer[3 * i + 2]);
    }

    return new ColorPalette(colors);
  }

  public static void WritePalette(StreamContainer stream, IColorPalette palette) {
    if (stream == null) {
      throw new ArgumentNullException(StringTable.GetString(1522700331));
    }

    if (palette == null) {
      throw new ArgumentNullException(StringTable.GetString(1522700316));
    }

    // The buffer is sized from EntriesCount, and alpha is dropped from each entry.
    byte[] buffer = new byte[palette.EntriesCount * 3];
    int index = 0;
    foreach (int color in ColorPaletteComparer.GetArgbEntries(palette)) {
      byte red = (byte) (color >> 16);
      byte green = (byte) (color >> 8);
      byte blue = (byte) color;
      buffer[index++] = red;
      buffer[index++] = green;
      buffer[index++] = blue;
    }

    stream.Write(buffer);
  }

  public static byte[] ReadBlock(StreamContainer stream, int length) {
    if (stream == null) {
      throw new ArgumentNullException(StringTable.GetString(1522700289));
    }

    byte[] buffer = new byte[length];
    if (stream.Read(buffer) != length) {
      throw new GifImageException(StringTable.GetString(1522700298));
    }

    return buffer;
  }

  public static void WriteSubBlocks(byte[] data, StreamContainer stream) {
    WriteSubBlocks(data, stream.Stream);
  }

  /// <summary>
  /// Splits the data into blocks of up to 255 bytes, each preceded by its length, then writes the
  /// zero terminator. 600 bytes give blocks of 255, 255 and 90, and null data writes only the
  /// terminator.
  /// </summary>
  public static void WriteSubBlocks(byte[] data, Stream stream) {
    if (data != null) {
      int offset = 0;
      while (offset < data.Length) {
        int blockSize = Math.Min(255, data.Length - offset);
        stream.WriteByte((byte) blockSize);
        stream.Write(data, offset, blockSize);
        offset += blockSize;
      }
    }

    stream.WriteByte(0);
  }

  public static byte[] ReadSubBlocks(StreamContainer stream) {
    return ReadSubBlocks(stream.Stream);
  }

  /// <summary>
  /// Works in two passes. It first skips through the blocks to total their sizes, then seeks back
  /// and copies them into one array, so the stream must support seeking.
  /// </summary>
  public static byte[] ReadSubBlocks(Stream stream) {
    long start = stream.Position;
    int blockSize = stream.ReadByte();
    int totalSize = 0;
    while (blockSize != 0) {
      // A result of -1 from ReadByte means the stream ended before the terminator.
      if (blockSize == -1) {
        throw new GifImageException(StringTable.GetString(1522700467));
      }
      totalSize += blockSize;
      stream.Seek(blockSize, System.IO.SeekOrigin.Current);
      blockSize = stream.ReadByte();
    }

    byte[] result = new byte[totalSize];
    stream.Seek(start, System.IO.SeekOrigin.Begin);
    int offset = 0;
    while (offset < totalSize) {
      blockSize = stream.ReadByte();
      if (stream.Read(result, offset, blockSize) != blockSize) {
        throw new GifImageException(StringTable.GetString(1522700467));
      }

      offset += blockSize;
    }

    // After totalSize bytes are copied, the next byte must be the zero terminator.
    if (stream.ReadByte() != 0) {
      throw new GifImageException(StringTable.GetString(1523033782));
    }

    return result;
  }
}
