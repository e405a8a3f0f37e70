/*
 * Adapts a region processor to IPartialArgb32PixelLoader. Process hands incoming ARGB regions to
 * ProcessRegion, and WriteRegion passes processed regions on to the inner loader with the region's
 * start and end points. Both setup and release go through nzs on the shared script engine with the
 * same string-table entry. Both pass this instance; setup also passes the image, rectangle, loader
 * and options.
 */
using SelneNo;

internal class PartialPixelLoaderWrapper : RasterRegionProcessor<int[]>, IPartialArgb32PixelLoader, IScaler
{
  private IPartialArgb32PixelLoader loader;

  public PartialPixelLoaderWrapper(
    RasterImage a,
    Rectangle b,
    IPartialArgb32PixelLoader c,
    ImageOptionsBase g,
    bool l = false,
    int n = 0)
    : base(a, b, g, l, n)
  {
    this.Initialize(a, b, c, g);
  }

  /// <summary>
  /// The start and end points are not used; the rectangle alone drives processing.
  /// </summary>
  public void Process(Rectangle a, int[] b, Point c, Point g) => this.ProcessRegion(a, b);

  public long Scale(long a)
  {
    // Returns 0 when the inner loader does not implement IScaler.
    return this.loader is IScaler scaler ? scaler.Scale(a) : 0L;
  }

  protected override void ReleaseManagedResources()
  {
    object[] args = new object[1]{ (object) this };
    ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1521727971), args);
  }

  private void Initialize(
    RasterImage a,
    Rectangle b,
    IPartialArgb32PixelLoader c,
    ImageOptionsBase g)
  {
    object[] args = new object[5]
    {
      (object) this,
      (object) a,
      (object) b,
      (object) c,
      (object) g
    };
    ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1521727971), args);
  }

  protected override void WriteRegion(Rectangle a, int[] b) => this.loader.Process(a, b, a.Location, a.GetEndPoint());

  /// <summary>
  /// Allocates one int per pixel; for example, a 4×3 region gives 12.
  /// </summary>
  protected override int[] AllocateBuffer(Rectangle a) => new int[a.Width * a.Height];
}
