/*
 * Recognises CMX input by probing the stream with CmxPageReader and supplies a new CmxImageLoader.
 */
using SelneNo;

internal sealed class CmxImageDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
  public FileFormat SupportedFormat => FileFormat.Cmx;

  public bool CanLoad(StreamContainer a, LoadOptions b)
  {
    return CmxPageReader.CanRead(a.Stream);
  }

  public IImageLoader CreateInstance() => new CmxImageLoader();
}
