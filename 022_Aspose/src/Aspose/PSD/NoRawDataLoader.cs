/*
 * Image loader that passes every argument to its base and reports raw data as never available.
 */
using Aspose.PSD.FileFormats.Psd.Layers;

namespace Aspose.PSD
{
  internal sealed class NoRawDataLoader : ImageLoaderBase
  {
    public NoRawDataLoader(ImageContext layerResource, StreamContainer baseStream, IColorPalette colorPalette, LoadOptions loadOptions)
      : base(layerResource, baseStream, colorPalette, loadOptions)
    {
    }

    public override bool IsRawDataAvailable => false;
  }
}
