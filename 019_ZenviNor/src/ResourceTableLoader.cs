/*
 * Reads a raster layer's resource table: an area rectangle, a count of tile records, then each
 * tile's bytes from offsets relative to eight bytes before the reader's starting position.
 */
using System.IO;

internal sealed class ResourceTableLoader
  {
    public static RasterLayerData ReadResource(
      ImageWrapper2 a,
      BinaryReader b,
      DepthNode.ContainerKind c,
      LoadOptions2 g)
    {
      // Tile offsets count from eight bytes before the current position, e.g. position 100 and
      // tile level 40 give offset 132.
      long position = b.BaseStream.Position - 8L;
      RasterLayerData layerData = new RasterLayerData(a);
      layerData.ApplyState(c);
      layerData.SetSettings(g);
      RasterLayerData layerData1 = layerData;
      layerData1.SetArea(RectangleIO.ReadRect(b));
      int count = b.ReadInt32();
      // Counts below zero or larger than the bytes left are rejected before any array is
      // allocated.
      if (count < 0 || (long) count > b.BaseStream.Length - b.BaseStream.Position)
        throw new InvalidDataException();
      EntityState[] tiles = new EntityState[count];
      for (int index = 0; index < count; ++index)
        tiles[index] = RecordCodec4.ReadRecord(b);
      Stream baseStream = b.BaseStream;
      byte[][] numArray = new byte[count][];
      for (int index = 0; index < count; ++index)
      {
        long offset = position + tiles[index].GetLevel();
        int length = tiles[index].GetCount();
        if (offset < 0L || length < 0 || offset > baseStream.Length - (long) length)
          throw new InvalidDataException();
        baseStream.Seek(offset, SeekOrigin.Begin);
        numArray[index] = b.ReadBytes(length);
      }
      layerData1.SetTiles(tiles);
      layerData1.SetTileData(numArray);
      return layerData1;
    }
  }
