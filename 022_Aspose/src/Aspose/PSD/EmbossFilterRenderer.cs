/*
 * Smart-filter renderer for EmbossSmartFilter that passes pixels straight through.
 */
using Aspose.PSD.FileFormats.Psd.Layers.SmartFilters;

namespace Aspose.PSD
{
  internal sealed class EmbossFilterRenderer : SmartFilterRendererBase<EmbossSmartFilter>
  {
    public EmbossFilterRenderer(EmbossSmartFilter filter)
      : base(filter)
    {
    }

    /// <summary>
    /// Returns the same PixelsData it receives, so callers get their input back.
    /// </summary>
    public override PixelsData Render(PixelsData pixels) => pixels;
  }
}
