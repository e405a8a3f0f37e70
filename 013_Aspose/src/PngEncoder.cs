/*
 * Reports the PNG format, delegates CanEncode to PngDecoder.CanDecode without using config, and
 * creates a new PngDecoder on each call.
 */
using System.Runtime.CompilerServices;

internal sealed class PngEncoder : FormatDetectorBase, IResultProvider {
  public PngEncoder() {
  }

  [SpecialName]
  public ImageFormat2 GetResult() {
    return ImageFormat2.Png;
  }

  public bool CanEncode(DataSource source, ConfigBase config) {
    return PngDecoder.CanDecode(source);
  }

  public IDecoder CreateDecoder() {
    return new PngDecoder();
  }
}
