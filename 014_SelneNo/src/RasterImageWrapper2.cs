/*
 * Wraps a RasterImage and forwards raw-data and ARGB32 loading to it. Images loaded from a stream
 * or path are owned and disposed with the wrapper. An image passed in is owned only when the flag
 * says so, and by default it is not.
 */
using System;
using System.IO;
using SelneNo;

internal class RasterImageWrapper2 : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
  private RasterImage image;
  private bool ownsImage;

  public RasterImageWrapper2(Stream a)
  {
    this.Initialize(Image.Load(a), true);
  }

  public RasterImageWrapper2(string a)
  {
    this.Initialize(Image.Load(a), true);
  }

  public RasterImageWrapper2(RasterImage a)
    : this(a, false)
  {
  }

  public RasterImageWrapper2(RasterImage a, bool b) => this.Initialize((Image) a, b);

  public RasterImage GetInnerImage() => this.image;

  public virtual bool IsRawDataAvailable => this.image.IsRawDataAvailable;

  public RawDataSettings RawDataSettings => this.image.RawDataSettings;

  public void LoadRawData(Rectangle a, RawDataSettings b, IPartialRawDataLoader c)
  {
    this.image.LoadRawData(a, b, c);
  }

  public void LoadPartialArgb32Pixels(Rectangle a, IPartialArgb32PixelLoader b)
  {
    this.image.LoadPartialArgb32Pixels(a, b);
  }

  protected override void ReleaseManagedResources()
  {
    // Only an owned image is disposed, so a caller that passed its own image keeps it usable.
    if (this.ownsImage)
    {
      this.image.Dispose();
      this.image = (RasterImage) null;
    }
    base.ReleaseManagedResources();
  }

  private void Initialize(Image a, bool b)
  {
    // Null and non-raster images are rejected with ArgumentException. An owned image that is not
    // raster is disposed before the exception propagates.
    if (a == null)
      throw new ArgumentException(StringTable.GetString(1522905925));
    try
    {
      if (!(a is RasterImage rasterImage))
        throw new ArgumentException(StringTable.GetString(1522539912));
      this.image = rasterImage;
      this.ownsImage = b;
    }
    catch
    {
      if (b)
        a.Dispose();
      throw;
    }
  }
}
