/*
 * Reads a raster chunk whose start lies eight bytes before the current stream position, and
 * replaces the caller's key with the new RasterData.
 */
using System.IO;

internal sealed class ChunkLoader : FrameReader
{
  internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
  {
    long start = stream.Position - 8L;
    BinaryReader reader = new BinaryReader(stream);
    RasterData data = new RasterData(key);
    data.SetWidth(reader.ReadUInt32());
    data.SetHeight(reader.ReadUInt32());
    if (data.GetWidth() > 0u)
    {
      // The second value read is an offset from the chunk start and the first is the color count;
      // a count of zero skips the palette.
      reader.BaseStream.Seek(start + data.GetHeight(), SeekOrigin.Begin);
      data.SetPalette(PaletteReader.ReadColors(reader, data.GetWidth()));
    }
    BinaryReadHelpers.AlignStream(stream, 4);
    data.SetFlags(reader.ReadUInt32());
    key = data;
    return true;
  }
}
