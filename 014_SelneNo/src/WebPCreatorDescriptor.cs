/*
 * Handles WebP creation: it accepts only WebPOptions and hands out a new WebpImageCreator for each
 * request.
 */
#nullable disable
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class WebPCreatorDescriptor : IImageCreatorDescriptor
{
  public FileFormat SupportedFormat => FileFormat.Webp;

  public bool CanCreate(ImageOptionsBase options) => options is WebPOptions;

  public IImageCreator CreateInstance() => new WebpImageCreator();
}
