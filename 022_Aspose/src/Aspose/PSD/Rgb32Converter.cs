/*
 * Channel loader fixed to RGB mode at 32 bits, using the caller's compression handler.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

namespace Aspose.PSD
{
  internal sealed class Rgb32Converter : ChannelLoaderBase
  {
    public Rgb32Converter(ICompressionHandler factory)
      : base(ColorModes.Rgb, 32, factory)
    {
    }
  }
}
