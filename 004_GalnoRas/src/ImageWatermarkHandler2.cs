/*
 * Applies an image watermark to an image frame by handing it to ScanWatermark on the frame's
 * image.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Watermarks;

internal sealed class ImageWatermarkHandler2 : IWatermarkApplier2<ImageWatermark, ImageFrame>, IWatermarkApplierBase
{
  public void __nb20b65e63aa5abcc5397e30f(ImageWatermark watermark, ImageFrame frame, SettingsCollection settings)
  {
    frame.GetImage().ScanWatermark((Watermark) watermark);
  }

  /// <summary>
  /// The general watermark and content part are cast to the concrete types, so a mismatched type
  /// throws InvalidCastException.
  /// </summary>
  public void ApplyTo(Watermark watermark, ContentPart part, SettingsCollection settings)
  {
    this.__nb20b65e63aa5abcc5397e30f((ImageWatermark) watermark, (ImageFrame) part, settings);
  }
}
