/*
 * Declares JPEG support. A stream qualifies only when it is detected as JPEG and also contains
 * scan data, and each CreateInstance call returns a new JpegImageLoader2.
 */
using SelneNo;

internal sealed class JpegLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
  public FileFormat SupportedFormat => FileFormat.Jpeg;

  public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
  {
    return JpegImageLoader2.IsJpegStream(streamContainer) && JpegImageLoader2.ContainsScanData(streamContainer);
  }

  public IImageLoader CreateInstance()
  {
    return (IImageLoader) new JpegImageLoader2();
  }
}
