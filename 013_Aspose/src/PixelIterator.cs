/*
 * Runs an encode or decode callback once per block over a region. Both public entry points reject
 * null arrays, then hand the work to ForEachBlock. ForEachBlock wraps the byte array in one
 * BlockBuffer that every callback call shares.
 */
using System;

internal static class PixelIterator {
  private delegate void PixelAction(BlockBuffer buffer, int x, int y, BlockRegion region, int[] pixels);

  public static void Transform(int[] pixels, byte[] data, BlockRegion region) {
    if (pixels == null) {
      throw new ArgumentNullException(StringTable.GetString(2013438429));
    }

    if (data == null) {
      throw new ArgumentNullException(StringTable.GetString(2013438400));
    }

    ForEachBlock(pixels, data, region, new PixelAction(Bc1BlockEncoder.EncodeBlock));
  }

  public static void TransformInverse(int[] pixels, byte[] data, BlockRegion region) {
    if (pixels == null) {
      throw new ArgumentNullException(StringTable.GetString(2013438391));
    }

    if (data == null) {
      throw new ArgumentNullException(StringTable.GetString(2013438394));
    }

    ForEachBlock(pixels, data, region, new PixelAction(Bc1BlockDecoder.DecodeBlock));
  }

  private static void ForEachBlock(int[] pixels, byte[] data, BlockRegion region, PixelAction action) {
    int y;
    int x;
    // The grid size comes from the region's width and height, each turned into a block count. A
    // count of zero skips the loops entirely.
    int blocksX = BlockMath.BlockCount(region.GetWidth());
    int blocksY = BlockMath.BlockCount(region.GetHeight());
    // One buffer serves every block, visited row by row with x varying fastest.
    BlockBuffer buffer = new BlockBuffer(data);
    for (y = 0; y < blocksY; y++) {
      for (x = 0; x < blocksX; x++) {
        action(buffer, x, y, region, pixels);
      }
    }
  }
}
