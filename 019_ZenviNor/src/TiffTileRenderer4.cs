/*
 * Decodes a rectangular area of a strip-organized TIFF and passes the pixel values to an
 * IRegionFiller. The constructor positions one TiffStripReader2 at the strip holding the
 * rectangle's top row and builds a decoder around it. SetBounds decodes the requested rectangle
 * into an int buffer and lets TileWriter2 hand rectangles to RegionCopier, which crops each one
 * out of that buffer. The Measure methods estimate size at 16 per pixel, and GetData/SetData store
 * a CacheNode.
 */
using System;
using ZenviNor.FileFormats.Tiff.Enums;

#nullable enable
internal class TiffTileRenderer4 : IBoundsMeasurable, IBoundsAware, IDataHolder
{
  protected readonly IRegionFiller Output;
  protected readonly RectangleCodec Source;
  private readonly EntityAppearance decoderInfo;
  private CacheNode data;

  public TiffTileRenderer4(
    TiffRasterReader tagInfoClassic,
    ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader reader,
    IRegionFiller dataPerformer,
    ZenviNor.Rectangle dataRect)
  {
    Output = dataPerformer;
    // This is the rows-per-strip value, passed as the strip reader's last argument.
    int maxWidth = tagInfoClassic.GetRowsPerStrip();
    TiffStripReader2 stripSource = new TiffStripReader2(reader, tagInfoClassic.GetDirectory(), tagInfoClassic.GetImageHeight(), tagInfoClassic.GetStripOffsets(), tagInfoClassic.GetStripByteCounts(), maxWidth);
    // yOffset comes from seeking to the strip that holds dataRect.Y and is passed to the scanline
    // filler. The filler's last argument is true for every photometric interpretation other than
    // MinIsBlack.
    int yOffset = stripSource.SeekStrip(dataRect.Y);
    IBitState descriptor = (IBitState) new ScanlineFiller(dataRect, tagInfoClassic.GetImageWidth(), yOffset, tagInfoClassic.GetDirectory().GetPhotometric() != TiffPhotometrics.MinIsBlack);
    decoderInfo = tagInfoClassic.GetDecoderInfo();
    Source = DecoderFactory2.CreateDecoder(tagInfoClassic, stripSource, dataRect, descriptor);
  }

  public CacheNode GetData()
  {
    return data;
  }

  public void SetData(CacheNode value)
  {
    data = value;
  }

  public virtual void SetBounds(ZenviNor.Rectangle rect)
  {
    TiffTileRenderer4.RegionCopier copier = new TiffTileRenderer4.RegionCopier(Source.DecodeRegion(rect), Output, rect);
    TileWriter2.WriteTiles(rect, (IBoundsAware) copier, (IContentSource) decoderInfo);
  }

  public ulong MeasureWidth(ZenviNor.Rectangle r)
  {
    // Returns height times width times 16, so a 10-by-4 rectangle gives 4 * 10 * 16 = 640.
    return (ulong) ((long) r.Height * (long) MeasureHeight(r));
  }

  public ulong MeasureHeight(ZenviNor.Rectangle r)
  {
    return (ulong) ((long) r.Width * (long) MeasureArea());
  }

  public ulong MeasureArea()
  {
    return 16;
  }

  /// <summary>
  /// values is row-major with area.Width values per row. Every rectangle passed to SetBounds must
  /// lie inside area, or Array.Copy throws.
  /// </summary>
  private sealed class RegionCopier : IBoundsAware
  {
    private readonly IRegionFiller filler;
    private readonly int[] values;
    private readonly ZenviNor.Rectangle area;

    public RegionCopier(int[] values, IRegionFiller preformer, ZenviNor.Rectangle area)
    {
      filler = preformer;
      this.values = values;
      this.area = area;
    }

    public void SetBounds(ZenviNor.Rectangle x)
    {
      if (x == area)
        filler.FillRegion(x, values, x.Location, new ZenviNor.Point(x.Right, x.Bottom));
      else {
        int width = x.Width;
        int height = x.Height;
        int num1 = width * height;
        int[] srcArray = new int[num1];
        int num2 = x.Top - area.Top;
        int width1 = area.Width;
        // A rectangle that spans the full width of area is one contiguous block, starting at the
        // row offset times the width of area.
        if (x.Left == area.Left && x.Right == area.Right)
        {
          int num3 = num2 * width1;
          Array.Copy((Array) values, num3, (Array) srcArray, 0, num1);
        }
        else
        {
          // Copies row by row. With area at (0,0) and 8 wide, and x at left 2, top 3, width 4,
          // height 2, the rows start at 3*8+2 = 26 and 34 and land at 0 and 4.
          int num4 = x.Left - area.Left;
          int num5 = x.Height;
          for (int index = 0; index < num5; ++index)
          {
            int sourceIndex = num2++ * width1 + num4;
            Array.Copy((Array) values, sourceIndex, (Array) srcArray, index * width, width);
          }
        }
        filler.FillRegion(x, srcArray, x.Location, new ZenviNor.Point(x.Right, x.Bottom));
      }
    }
  }
}
