/*
 * Blend function fixed to the Exclusion mode through its base constructor.
 */
using Aspose.PSD.FileFormats.Core.Blending;

namespace Aspose.PSD
{
  internal sealed class ExclusionBlendLayer : BlendFunction
  {
    public ExclusionBlendLayer()
      : base(BlendMode.Exclusion)
    {
    }
  }
}
