/// <summary>
/// Wraps another IProcessor. Each Process call first passes the region, the data and the stored
/// CallContext to a scan result created by ScanFactory, then forwards the region, data and extents
/// to the wrapped processor.
/// </summary>
internal sealed class ProxyInvoker : LayerBase, IProcessor
{
  private readonly CallContext context;
  private readonly IProcessor inner;

  public ProxyInvoker(ImageSource2 source, ImageRegion region, CallContext context, IProcessor inner) : base(source, region)
  {
    this.context = context;
    this.inner = inner;
  }

  public void Process(ImageRegion region, byte[] data, Extent sourceExtent, Extent targetExtent)
  {
    this.Process(region, data, sourceExtent, targetExtent, (DecodeOptions) null);
  }

  public void Process(ImageRegion region, byte[] data, Extent sourceExtent, Extent targetExtent, DecodeOptions options)
  {
    int key = this.d().GetHashCode() ^ ScanFactory.SyncRoot.GetHashCode();
    ScanFactory.CreateScanResult((IPriorityHolder) this.d(), key).d(this.jFiFd(), data, region, this.context);
    // The options argument is not forwarded; the inner processor always receives null.
    this.inner.Process(region, data, sourceExtent, targetExtent, (DecodeOptions) null);
  }
}
