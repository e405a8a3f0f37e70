/*
 * Detects WMF by attempting a trial load, rewinding the stream before and after, so the probe
 * leaves the position at the start.
 */
#nullable disable
using SelneNo;

internal sealed class WmfLoaderDescriptor : IImageLoaderDescriptor
{
  public FileFormat SupportedFormat => FileFormat.Wmf;

  public bool CanLoad(StreamContainer stream, LoadOptions options)
  {
    stream.SeekBegin();
    bool flag = new WmfImageLoader2(stream.Stream).TryLoad(options);
    stream.SeekBegin();
    return flag;
  }

  /// <summary>
  /// Returns a new WmfImageLoader, separate from the trial instance used by CanLoad.
  /// </summary>
  public IImageLoader CreateInstance() => new WmfImageLoader();
}
