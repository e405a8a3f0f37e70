/*
 * Sets up strip-based reading of a TIFF image. The constructor splits the directory's StripOffsets
 * and StripByteCounts tags into one equal run per plane and builds a TiffStripReader2 for each
 * plane. It also derives rowsPerStrip and the packed byte width of one image row.
 */
using System;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;

#nullable enable
internal sealed class TiffStripReader : TiffRasterDecoder
{
  private readonly TiffDecoderBase image;
  private readonly ZenviNor.Rectangle dataRect;
  private readonly TiffStripReader2[] strips;
  private readonly int rowsPerStrip;
  private readonly int bytesPerRow;
  private int currentStrip;
  private int currentRow;
  private bool isStarted;
  private TiffTileLayout tileLayout;
  private StripDecompressor decompressor;

  public TiffStripReader(
    TiffDecoderBase image,
    ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader reader,
    RenderOptions6 header,
    IRenderOptions2 parameters,
    ZenviNor.Rectangle dataRect)
    : base(reader, header, parameters, image)
  {
    this.image = image;
    this.dataRect = dataRect;
    uint[] stripOffsets = image.GetDirectory().GetTagValues(TiffTags.StripOffsets);
    uint[] stripByteCounts = image.GetDirectory().GetTagValues(TiffTags.StripByteCounts);
    rowsPerStrip = image.GetRowsPerStrip();
    // Converts bits per row into whole bytes, rounding up: a width of 100 at 1 bit per pixel gives
    // (100 + 7) / 8 = 13.
    bytesPerRow = (this.image.GetImageWidth() * GetLayerSettings().BitsPerPixel + 7) / 8;
    int tilesAcross = GetLayerSettings().PlaneCount;
    // Entries are laid out plane after plane. With 12 offsets and 3 planes, each plane gets 4, and
    // plane i takes entries 4i to 4i+3.
    int stripInfoLength = stripOffsets.Length / tilesAcross;
    // Counts that do not split evenly across the planes raise TiffImageException before any
    // per-plane reader is built.
    if (stripOffsets.Length % tilesAcross != 0)
      throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923662801), (object) stripOffsets.Length, (object) image.GetDirectory().GetDescription()));
    if (stripByteCounts.Length % tilesAcross != 0)
      throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923662365), (object) stripByteCounts.Length, (object) image.GetDirectory().GetDescription()));
    strips = new TiffStripReader2[tilesAcross];
    for (int i = 0; i < tilesAcross; ++i)
    {
      // New arrays are created on each iteration so that each reader is given its own slice.
      stripOffsets = new uint[stripInfoLength];
      stripByteCounts = new uint[stripInfoLength];
      Array.Copy((Array) image.GetDirectory().GetTagValues(TiffTags.StripOffsets), stripInfoLength * i, (Array) stripOffsets, 0, stripInfoLength);
      Array.Copy((Array) image.GetDirectory().GetTagValues(TiffTags.StripByteCounts), stripInfoLength * i, (Array) stripByteCounts, 0, stripInfoLength);
      strips[i] = new TiffStripReader2(reader, image.GetDirectory(), image.GetImageHeight(), stripOffsets, stripByteCounts, rowsPerStrip);
    }
  }

  /// <summary>
  /// Holds the indexes used for predicate-style comparisons of a set index against Index or
  /// OtherIndex.
  /// </summary>
  private sealed class IndexMatcher
  {
    public int Index;
    public int OtherIndex;

    internal bool MatchesIndex(int setIndex)
    {
      return setIndex == Index;
    }

    internal bool DiffersFromIndex(int setIndex)
    {
      return setIndex != Index;
    }

    internal bool MatchesOtherIndex(int setIndex)
    {
      return setIndex == OtherIndex;
    }
  }
}
