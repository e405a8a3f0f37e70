/*
 * Layer renderer that keeps raw-data settings and a partial raw-data loader beside the layer and
 * size handed to its base.
 */
using Aspose.PSD.FileFormats.Psd.Layers;

namespace Aspose.PSD
{
  internal sealed class PartialRawDataLayer : LayerRenderer
  {
    private readonly RawDataSettings settings;
    private readonly IPartialRawDataLoader loader;

    public PartialRawDataLayer(Layer layer, Size size, RawDataSettings settings, IPartialRawDataLoader loader)
      : base(layer, size)
    {
      this.settings = settings;
      this.loader = loader;
    }
  }
}
